/*
 * Holds the scoped state a converter needs while it walks Sci objects and builds Apt declarations.
 * Parallel stacks hold the checked and unsafe flags, the enclosing method, the enclosing variable,
 * label maps and local declaration maps. Callers push an entry on entry to a construct, pop it on
 * exit, and the peek methods read the innermost entry. Declarations are looked up first in the
 * innermost locals map and then in one global map, and the put methods choose between the two by
 * the Sci object's persistence. pushMethod and popMethod must be paired, since together they move
 * both the method stack and the locals stack.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.SCI;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;
using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using AptModel = com.elrevia.sapient.apt.AptModel;
using AptObject = com.elrevia.sapient.apt.AptObject;
using AptVariable = com.elrevia.sapient.apt.AptVariable;
using AptDeclarationImpl = com.elrevia.sapient.internals.apt.AptDeclarationImpl;
using AptLabelImpl = com.elrevia.sapient.internals.apt.AptLabelImpl;
using SupportClass = com.elrevia.sapient.util.SupportClass;
namespace com.elrevia.sapient.converter.sci
{
	public class Context
	{
		public bool TranslateStdFunction
		{
			get
			{
				return myTranslateStdFunction;
			}
			
		}
		/// <summary>
		/// Returns the live map itself, so entries added through it are seen by findDeclaration,
		/// findModel and cleanup.
		/// </summary>
		public Hashtable GlobalDeclarationMap
		{
			get
			{
				return mySci2AptMap;
			}
			
		}
		
		/// <summary>
		/// The innermost scope's map; the constructor seeds one empty map, so this works before any
		/// pushMethod.
		/// </summary>
		private Hashtable LocalDeclarationMap
		{
			get
			{
				return (Hashtable) myLocalsStack[myLocalsStack.Count - 1];
			}
			
		}

		/// <summary>
		/// Mutable counter stored as a Hashtable value, so traceGlobalMap can increment a count in
		/// place without re-inserting the entry.
		/// </summary>
		class IntContainer
		{
			public int valuas = 0;
		}

		/// <summary>
		/// Both boolean stacks start with a false entry, so peekChecked and peekUnsafe answer false
		/// outside any pushed scope.
		/// </summary>
		private ArrayList myChecked = new ArrayList();
		private ArrayList myUnsafe = new ArrayList();
		/// <summary>
		/// myMethod and myVariable start empty, so peeking either one before a push indexes at -1
		/// and throws.
		/// </summary>
		private ArrayList myMethod = new ArrayList();
		private ArrayList myVariable = new ArrayList();
		/// <summary>
		/// Starts empty, so pushLabels must be called before peekLabels, getLabel or putLabel.
		/// </summary>
		private ArrayList myLabelStack = new ArrayList();
		/// <summary>
		/// Maps a SciClass to the Hashset given for it in putClassHierarchy; a class never put
		/// yields null.
		/// </summary>
		private Hashtable myClassHierarchy = new Hashtable();
		private ArrayList myLocalsStack = new ArrayList();
		private Hashtable mySci2AptMap = new Hashtable();
		private bool myTranslateStdFunction;

		public Context(bool translateStdFunction)
		{
			myChecked.Add(false);
			myUnsafe.Add(false);
			myLocalsStack.Add(new Hashtable());
			myTranslateStdFunction = translateStdFunction;
		}
		
		public void  cleanup(bool keepClassHierarchy)
		{
			if (!keepClassHierarchy)
			{
				// Once the hierarchy is dropped, getClassHierarchy and putClassHierarchy can no
				// longer be used on this instance.
				myClassHierarchy = null;
			}

			// Only AptDeclarationImpl values get cleanDeep; other values and every locals map are
			// left as they are.
			foreach(DictionaryEntry entry in GlobalDeclarationMap)
			{
				Object declaration = (Object)entry.Value;
				if (declaration is AptDeclarationImpl)
				{
					((AptDeclarationImpl)declaration).cleanDeep();
				}
			}
		}
		
		public void  pushChecked(bool value)
		{
			myChecked.Add(value);
		}
		
		public void  popChecked()
		{
			// Pushes and pops must stay balanced so the seeded false entry stays at the bottom for
			// peekChecked.
			SupportClass.StackSupport.Pop(myChecked);
		}
		
		public bool peekChecked()
		{
			return (bool) myChecked[myChecked.Count - 1];
		}
		
		public void  pushUnsafe(bool value)
		{
			myUnsafe.Add(value);
		}
		
		public void  popUnsafe()
		{
			SupportClass.StackSupport.Pop(myUnsafe);
		}
		
		public bool peekUnsafe()
		{
			return (bool) myUnsafe[myUnsafe.Count - 1];
		}
		
		public void  pushLabels()
		{
			myLabelStack.Add(new Hashtable());
		}
		
		public void  popLabels()
		{
			SupportClass.StackSupport.Pop(myLabelStack);
		}
		
		public Hashtable peekLabels()
		{
			return (Hashtable) myLabelStack[myLabelStack.Count - 1];
		}
		
		/// <summary>
		/// Returns null when stmt has no label in the innermost label map; the maps of outer
		/// pushLabels scopes are not searched.
		/// </summary>
		public AptLabelImpl getLabel(SciObject stmt)
		{
			return (AptLabelImpl) peekLabels()[stmt];
		}
		
		public void  putLabel(SciObject stmt, AptLabelImpl label)
		{
			peekLabels()[stmt] = label;
		}
		
		public AptMethod peekMethod()
		{
			return (AptMethod) myMethod[myMethod.Count - 1];
		}
		
		public void  pushMethod(AptMethod value)
		{
			myMethod.Add(value);
			// Starts the new scope as a copy of the enclosing one: outer locals stay visible
			// inside the method, while locals added inside go only to the copy and vanish at
			// popMethod.
			Hashtable oldLocals = (Hashtable) myLocalsStack[myLocalsStack.Count - 1];
			Hashtable newLocals = new Hashtable();
			
			// Means to clone the entry, but not the key and value 
			if (oldLocals != null && oldLocals.Count > 0)
			{
				foreach(DictionaryEntry entry in oldLocals)
				{
					newLocals[entry.Key] = entry.Value;
				}
			}
			myLocalsStack.Add(newLocals);
		}
		
		public void  popMethod()
		{
			// Pops both stacks so a method frame and its locals map leave together; an unmatched
			// call would remove the constructor's base locals map.
			SupportClass.StackSupport.Pop(myMethod);
			SupportClass.StackSupport.Pop(myLocalsStack);
		}
		
		public AptVariable peekVariable()
		{
			return (AptVariable) myVariable[myVariable.Count - 1];
		}
		
		public void  pushVariable(AptVariable value)
		{
			myVariable.Add(value);
		}
		
		public void  popVariable()
		{
			SupportClass.StackSupport.Pop(myVariable);
		}
		
		/// <summary>
		/// A method on the stack takes precedence over any variable, so an initializer inside a
		/// method resolves to the method; only with no method does the innermost variable become
		/// the context.
		/// </summary>
		public AptDeclaration peekExpresionContext()
		{
			if (myMethod.Count > 0)
			{
				return (AptMethod) myMethod[myMethod.Count - 1];
			}
			else
			{
				return (AptVariable) myVariable[myVariable.Count - 1];
			}
		}
		
		public Hashset getClassHierarchy(SciClass sciBase)
		{
			return (Hashset) myClassHierarchy[sciBase];
		}
		
		public void  putClassHierarchy(SciClass sciBase, Hashset derivedSet)
		{
			myClassHierarchy[sciBase] = derivedSet;
		}
		
		public AptModel findModel(SciModel obj)
		{
			return (AptModel) GlobalDeclarationMap[obj];
		}
		
		public void  putModel(SciModel obj, AptModel decl)
		{
			GlobalDeclarationMap[obj] = decl;
		}
		
		public AptDeclaration findDeclaration(SciObject obj)
		{
			// A template instantiation is looked up under the template it instantiates, so all its
			// instantiations share that template's declaration.
			if(obj is SciTemplateInstantiation)
			{
				obj = ((SciTemplateInstantiation)obj).InstantiatedTemplate;
			}

			// Innermost locals win over globals; null means neither map holds obj.
			AptDeclaration decl = (AptDeclaration) LocalDeclarationMap[obj];
			if (decl != null)
			{
				return decl;
			}
			else
				return (AptDeclaration) GlobalDeclarationMap[obj];
		}
		
		public void  putDeclaration(SciObject obj, AptDeclaration decl)
		{
			bool isGlobal = true;
			
			// Example: a non-persistent SciVariable goes to the locals map, a non-persistent
			// SciFunction still goes global, and any object that is not a SciElement always goes
			// global.
			if (obj is SciElement)
			{
				SciElement sciElem = (SciElement) obj;
				if (!sciElem.IsPersistent && !(sciElem is SciFunction))
				{
					isGlobal = false;
				}
			}
			
			if (isGlobal)
			{
				GlobalDeclarationMap[obj] = decl;
			}
			else
			{
				LocalDeclarationMap[obj] = decl;
			}
		}
		
		public AptVariable findLocalVariable(SciVariable sciVar)
		{
			// Unlike findDeclaration, template instantiations are not unwrapped here.
			AptVariable decl = (AptVariable) LocalDeclarationMap[sciVar];
			if (decl != null)
			{
				return decl;
			}
			else
				return (AptVariable) GlobalDeclarationMap[sciVar];
		}
		
		public void  putLocalVariable(SciVariable sciVariable, AptVariable aptVariable)
		{
			// The cast requires each SciVariable passed in to be a SciElement; unlike
			// putDeclaration there is no exception for functions, so persistence alone decides.
			if (((SciElement) sciVariable).IsPersistent)
			{
				GlobalDeclarationMap[sciVariable] = aptVariable;
			}
			else
			{
				LocalDeclarationMap[sciVariable] = aptVariable;
			}
		}
		
		public System.String traceLocalMap()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			
			// Lists only the innermost scope; every key must be a SciElement for the cast to
			// succeed.
			foreach(DictionaryEntry entry in LocalDeclarationMap)
			{
				SciElement decl = (SciElement) entry.Key;
                result.Append(decl.QualifiedName + " hash(" + ((object)decl).GetHashCode() + ")\n");
			}
			
			return result.ToString();
		}

		public System.String traceGlobalMap()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			
			// Stack depths are printed only when nonzero.
			if (myChecked.Count > 0)
			{
				result.Append("checked stack size=" + myChecked.Count + "\n");
			}
			if (myUnsafe.Count > 0)
			{
				result.Append("unsafe stack size=" + myUnsafe.Count + "\n");
			}
			if (myMethod.Count > 0)
			{
				result.Append("method stack size=" + myMethod.Count + "\n");
			}
			if (myLabelStack.Count > 0)
			{
				result.Append("label stack size=" + myLabelStack.Count + "\n");
			}
			if (myLocalsStack.Count > 0)
			{
				result.Append("locals stack size=" + myLocalsStack.Count + "\n");
			}

			Hashtable sciClasses = new Hashtable();
			Hashtable aptClasses = new Hashtable();
			Hashtable metaClasses = new Hashtable();
			Hashtable fqnSci = new Hashtable();
			// Each global entry is counted in up to four ways: by the key's runtime type, by
			// qualified name for SciElement keys, by the value's runtime type, and by the runtime
			// type of an AptObject value's underlying object; a null key or value skips its
			// counts.
			foreach(DictionaryEntry entry in GlobalDeclarationMap)
			{
				Object objKey = entry.Key;
				Object entryValue = entry.Value;	
				
				if (objKey != null)
				{
					System.String KeyKlass = objKey.GetType().FullName;

					if (!sciClasses.ContainsKey(KeyKlass))
					{
						sciClasses[KeyKlass] = new IntContainer();
					}
					((IntContainer) sciClasses[KeyKlass]).valuas++;

					// in the map, se duplica las SciProject almacenadas con diferentes key
					if (objKey is SciElement)
					{
						SciElement objSciKey = (SciElement)objKey;
						KeyKlass = objSciKey.QualifiedName;
						
						if (!fqnSci.ContainsKey(KeyKlass))
						{
							fqnSci[KeyKlass] = new IntContainer();
						}
						((IntContainer) fqnSci[KeyKlass]).valuas++;
					}
				}
				
				if (entryValue != null)
				{
					System.String ValuaKlass = entryValue.GetType().FullName;

					if (!aptClasses.ContainsKey(ValuaKlass))
					{
						aptClasses[ValuaKlass] = new IntContainer();
					}
					((IntContainer) aptClasses[ValuaKlass]).valuas++;
				}
				
				if (entryValue is AptObject)
				{
					Object underobj = ((AptObject) entryValue).getUnderlyingObject();
					if (underobj != null)
					{
						System.String metaKlass = underobj.GetType().FullName;

						if (!metaClasses.ContainsKey(metaKlass))
						{
							metaClasses[metaKlass] = new IntContainer();
						}
						((IntContainer) metaClasses[metaKlass]).valuas++;
					}
				}	
			}
			
			// Each section is printed in Hashtable enumeration order, which is not sorted.
			result.Append("Sci globals:\n");
			foreach(DictionaryEntry entry in sciClasses)
			{
				System.String key = (System.String) entry.Key;
				IntContainer klassCounter = (IntContainer) entry.Value;						
				result.Append("  " + key + "=" + klassCounter.valuas + "\n");
			}
			
			// Only names counted more than once are printed; for example, two SciElement keys both
			// named a.B give the line a.B=2.
			result.Append("Sci duplicated FQN:\n");
			foreach(DictionaryEntry entry in fqnSci)
			{
				System.String key = (System.String) entry.Key;
				IntContainer klassCounter = (IntContainer) entry.Value;						
				if (klassCounter.valuas > 1)
				{
					result.Append("  " + key + "=" + klassCounter.valuas + "\n");
				}
			}
			
			result.Append("Apt globals:\n");
			foreach(DictionaryEntry entry in aptClasses)
			{
				System.String key = (System.String) entry.Key;
				IntContainer klassCounter = (IntContainer) entry.Value;						
				result.Append("  " + key + "=" + klassCounter.valuas + "\n");
			}
			
			result.Append("Apt underlying globals:\n");
			foreach(DictionaryEntry entry in metaClasses)
			{
				System.String key = (System.String) entry.Key;
				IntContainer klassCounter = (IntContainer) entry.Value;						
				result.Append("  " + key + "=" + klassCounter.valuas + "\n");
			}
			
			return result.ToString();
		}
	}
}
