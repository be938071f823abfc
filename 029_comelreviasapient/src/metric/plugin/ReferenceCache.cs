/*
 * Builds, on the first query, a class-level dependency graph and per-declaration reference data
 * for the metrics. The first call to any query runs init, which visits every declaration given at
 * construction with RecursiveVisitor. For every dependency it records an import coupling, and for
 * tight ones (object creation, member access, ancestors) it also records an export coupling, plus
 * the position of each member access. Separately, collectInfo visits a single declaration on
 * demand with AnonymousClassAptVisitor and sorts the members it references into field, simple,
 * method, property and default-constructor sets, which are cached per declaration.
 */
using System;
using System.Collections;
using System.Resources;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;
using com.elrevia.sapient.util;
using com.elrevia.sapient.metric.impl;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;
using Logger = com.elrevia.sapient.util.ErrorLog;

namespace com.elrevia.sapient.metric.plugin
{
	public class ReferenceCache:IReferenceCache
	{
		/// <summary>
		/// Maps each declaration to its DeclarationInfo; init fills the selfRefs of these entries
		/// and collectInfo fills their other sets.
		/// </summary>
		private Hashtable declarations = new Hashtable();
		/// <summary>
		/// Maps each client class to every class it depends on, tight or loose.
		/// </summary>
		private Hashtable importCouplings = new Hashtable();
		/// <summary>
		/// Maps each server class to the clients that depend on it tightly; casts, variable and
		/// return types, and exceptions never reach this map.
		/// </summary>
		private Hashtable exportCouplings = new Hashtable();

		private AptDeclaration[] myDeclarations;
		private JobControl myJobControl;

		/// <summary>
		/// Set before the traversal starts, so a traversal that fails or is canceled is not run
		/// again.
		/// </summary>
		private bool isIinited = false;
		/// <summary>
		/// Shared enumerator over an empty list, returned for classes without couplings.
		/// </summary>
		private static readonly IEnumerator emptyIterator = new ArrayList().GetEnumerator();
		
		public ReferenceCache(AptDeclaration[] declarations, JobControl jobControl)
		{
			this.myDeclarations = declarations;
			this.myJobControl = jobControl;
		}
		
		public virtual IEnumerator getExportCouplings(AptClass cls)
		{
			init();
			Hashset couplings = (Hashset) exportCouplings[cls];
			return (couplings != null) ? couplings.GetEnumerator() : emptyIterator;
		}
		
		public virtual int numExportCouplings(AptClass cls)
		{
			init();
			Hashset couplings = (Hashset) exportCouplings[cls];
			return (couplings != null) ? couplings.Count : 0;
		}
		
		public virtual IEnumerator getImportCouplings(AptClass cls)
		{
			init();
			Hashset couplings = (Hashset) importCouplings[cls];
			return (couplings != null) ? couplings.GetEnumerator() : emptyIterator;
		}
		
		public virtual int numImportCouplings(AptClass cls)
		{
			init();
			Hashset couplings = (Hashset) importCouplings[cls];
			return (couplings != null) ? couplings.Count : 0;
		}
		
		/// <summary>
		/// A null declaration yields null rather than an empty set; any other declaration gets the
		/// set that collectInfo builds on the first request and reuses after that.
		/// </summary>
		public virtual Hashset getFieldReferences(AptDeclaration decl)
		{
			if (decl == null)
				return null;
			init();
			return collectInfo(decl).fieldRefs;
		}
		
		public virtual Hashset getSimpleReferences(AptDeclaration decl)
		{
			if (decl == null)
				return null;
			init();
			return collectInfo(decl).simpleRefs;
		}
		
		public virtual Hashset getMethodReferences(AptDeclaration decl)
		{
			if (decl == null)
				return null;
			init();
			return collectInfo(decl).methodRefs;
		}
		
		public virtual Hashset getPropertyReferences(AptDeclaration decl)
		{
			if (decl == null)
				return null;
			init();
			return collectInfo(decl).propertyRefs;
		}
		
		public virtual Hashset getDefaultConstructorReferences(AptDeclaration decl)
		{
			if (decl == null)
				return null;
			init();
			return collectInfo(decl).defaultConstructorRefs;
		}
		
		/// <summary>
		/// Unites the field, simple and method reference sets; property and default constructor
		/// references are left out. A null decl gives an empty set.
		/// </summary>
		public virtual Hashset getUsedMembers(AptDeclaration decl)
		{
			Hashset ret = new Hashset();
			if (decl != null)
			{
				init();
				ret.AddRange(getFieldReferences(decl));
				ret.AddRange(getSimpleReferences(decl));
				ret.AddRange(getMethodReferences(decl));
			}
			return ret;
		}
		
		/// <summary>
		/// Strips at most two array or pointer layers to reach the element type, so an array of
		/// arrays resolves to its element class.
		/// </summary>
		private static AptClass getTypeClass(AptType type)
		{
			for (int i = 0; i < 2; ++i)
			{
				if (type.Array || type.Pointer)
					type = type.ElementType;
				else
					break;
			}
			return type.ReferencedClass;
		}
		
		private void  init()
		{
			if (isIinited == true)
				return ;
			
			// ts stays 0 when timing is off, and the finally block reads it only under the same
			// flag.
			long ts = 0L;
			if (ErrorLog.timering)
			{
				ts = Util.nanoTime();
			}
			
			isIinited = true;
			try
			{
				for (int i = 0; i < myDeclarations.Length; ++i)
				{
                    String task = MetricPlugin.ResourceBundle.getString("task.ReferenceCache");
					myJobControl.subTask(task + " " + myDeclarations[i].Name);
					try
					{
						// A fresh visitor for each declaration starts with no current class.
						myDeclarations[i].visit(new RecursiveVisitor(this));
					}
					catch (CancelTraverseException)
					{
						// A cancellation raised by the visitor skips all remaining declarations.
						break;
					}
					catch (System.Exception ex)
					{
						// Any other failure skips only this declaration and is logged only in
						// debug mode; dependencies gathered before the failure stay in the maps.
						System.Exception x = Util.wrapException(ex);
						if (ErrorLog.debug)
						{
							ErrorLog.log(Logger.WARNING, x);
						}
						continue;
					}
				}
			}
			finally
			{
				if (ErrorLog.timering)
				{
					long te = Util.nanoTime();
					ErrorLog.log(Logger.TIMERING, Util.nanoToString(te - ts) + "\tInit ReferenceCache");
				}
			}
		}
		
		/// <summary> 
		/// add client --> (1) --> each server
		/// </summary>
		private void  addDependency(AptClass client, AptClass[] servers, bool isTight)
		{
			for (int i = 0; i < servers.Length; ++i)
			{
				addDependency(client, servers[i], isTight);
			}
		}
		
		/// <summary>
		/// add client --> (1) --> server
		/// </summary>
		private void  addDependency(AptClass client, AptClass server, bool isTight)
		{
			// No edge is recorded when either end is null, as getTypeClass may return, when the
			// server's Object flag is set, or when a class would depend on itself.
			if (client == null || server == null || server.Object || client.Equals(server))
				return ;
			
			Hashset c = (Hashset) importCouplings[client];
			if (c == null)
			{
				c = new Hashset();
				importCouplings[client] = c;
			}
			c.Add(server);
			
			// Loose dependencies enter only importCouplings, so a class can import more classes
			// than list it among their export clients.
			if (isTight)
			{
				Hashset s = (Hashset) exportCouplings[server];
				if (s == null)
				{
					s = new Hashset();
					exportCouplings[server] = s;
				}
				s.Add(client);
			}
		}
		
		/// <summary>
		/// Entries created here while init runs have only selfRefs; their other sets stay null
		/// until collectInfo runs.
		/// </summary>
		private DeclarationInfo getInfo(AptDeclaration decl)
		{
			DeclarationInfo info = (DeclarationInfo) declarations[decl];
			if (info == null)
			{
				info = new DeclarationInfo();
				declarations[decl] = info;
			}
			return info;
		}
		
		private DeclarationInfo collectInfo(AptDeclaration decl)
		{
			DeclarationInfo info = getInfo(decl);
			// A null simpleRefs marks an info whose reference sets were never collected; all five
			// sets are created together before the visit.
			if (info.simpleRefs == null)
			{
				info.simpleRefs = new Hashset();
				info.fieldRefs = new Hashset();
				info.methodRefs = new Hashset();
				info.propertyRefs = new Hashset();
				info.defaultConstructorRefs = new Hashset();
				decl.visit(new AptRecursiveVisitor(new AnonymousClassAptVisitor(info, this)));
			}
			return info;
		}
		
		/// <summary>
		/// Unlike the query methods, an undeclared or never-accessed declaration gets an empty set
		/// here, because getInfo creates its entry.
		/// </summary>
		private Hashset auxGetSelfReferences(AptDeclaration decl)
		{
			if (decl == null)
				return null;
			init();
			DeclarationInfo info = getInfo(decl);
			return info.selfRefs;
		}
		
		public virtual IEnumerator getSelfReferences(AptDeclaration decl)
		{
			Hashset refs = auxGetSelfReferences(decl);
			if (refs == null)
				return null;
			return refs.GetEnumerator();
		}
		
		/// <summary>
		/// Returns the distinct methods that contain an access to decl; positions without a
		/// declaring method are dropped.
		/// </summary>
		public virtual IEnumerator getSelfReferencesDeclaringMethod(AptDeclaration decl)
		{
			Hashset refs = auxGetSelfReferences(decl);
			if (refs == null)
				return null;
			Hashset mths = new Hashset();
			IEnumerator it = refs.GetEnumerator();
			while (it.MoveNext())
			{
				AptPosition p = (AptPosition) it.Current;
				AptMethod m = p.DeclaringMethod;
				if (m != null)
					mths.Add(m);
			}
			return mths.GetEnumerator();
		}
		
		/// <summary>
		/// Returns the distinct scopes that contain an access to decl; positions without a scope
		/// are dropped.
		/// </summary>
		public virtual IEnumerator getSelfReferencesScope(AptDeclaration decl)
		{
			Hashset refs = auxGetSelfReferences(decl);
			if (refs == null)
				return null;
			Hashset scopes = new Hashset();
			IEnumerator it = refs.GetEnumerator();
			while (it.MoveNext())
			{
				AptPosition p = (AptPosition) it.Current;
				AptDeclaration scope = p.Scope;
				if (scope != null)
					scopes.Add(scope);
			}
			return scopes.GetEnumerator();
		}
		
		/// <summary>
		/// Sorts the references found in one declaration into the sets of a single DeclarationInfo.
		/// </summary>
		private class AnonymousClassAptVisitor:AptVisitor
		{
			public AnonymousClassAptVisitor(DeclarationInfo info, ReferenceCache enclosingInstance)
			{
				this.info = info;
				this.enclosingInstance = enclosingInstance;
			}

			private DeclarationInfo info;
			private ReferenceCache enclosingInstance;

			public override void  visitObjectCreationExpression(AptObjectCreationExpression expr)
			{
				// An object creation that resolves to no declaration is stored as the expression
				// itself; resolved ones go on to the base visitor.
				AptDeclaration decl = expr.ReferencedDeclaration;
				if (decl != null)
				{
					base.visitObjectCreationExpression(expr);
				}
				else
				{
					info.defaultConstructorRefs.Add(expr);
				}
			}
			
			public override void  visitAccessExpression(AptAccessExpression expr)
			{
				AptDeclaration decl = expr.ReferencedDeclaration;
				if (decl != null)
				{
					switch (decl.Kind)
					{
						
						case AptKind.FIELD: 
							// Fields accessed as a self variable go to simpleRefs, and all other
							// field accesses go to fieldRefs.
							if (expr is AptVariableAccessExpression && ((AptVariableAccessExpression) expr).SelfVariable)
							{
								info.simpleRefs.Add(decl);
							}
							else
							{
								info.fieldRefs.Add(decl);
							}
							break;
						
						case AptKind.METHOD:
						case AptKind.CONSTRUCTOR:
						case AptKind.DESTRUCTOR: 
							// Method-kind declarations reached through a property access are
							// recorded as the property, not as the method; declarations of any
							// other kind are ignored.
							if (expr.Kind == AptKind.PROPERTY_ACCESS || expr.Kind == AptKind.SELF_PROPERTY_ACCESS)
							{
								AptProperty p = ((AptPropertyAccessExpression) expr).Property;
								info.propertyRefs.Add(p);
							}
							else
							{
								info.methodRefs.Add(decl);
							}
							break;
					}
				}
			}
		}
		
		/// <summary>
		/// Walks declarations for init, keeping in currentClass the class whose code is being
		/// visited, so that each type or member found becomes a dependency of that class. While
		/// currentClass is null, addDependency records nothing.
		/// </summary>
		private class RecursiveVisitor:AptRecursiveVisitor
		{
			private AptClass currentClass;
			
			private bool insideLocalClass;
			
			private ReferenceCache refCache;
			
			public RecursiveVisitor(ReferenceCache enclosingInstance)
			{
				refCache = enclosingInstance;
			}

            public override void visitExpression(AptExpression expr)
			{
                if (expr is AptObjectCreationExpression)
				{
					refCache.addDependency(currentClass, ((AptObjectCreationExpression) expr).ObjectClass, true);
				}
				else if (expr is AptAccessExpression)
				{
                    var decl = expr.ReferencedDeclaration;
                    if (decl != null)
                    {
					    // A template reference is replaced by the declaration
					    // getReferencedTemplate returns, when that is not null, so positions and
					    // dependencies land on that declaration.
					    if (decl is AptTemplate)
                        {
                          AptDeclaration realDecl = ((AptTemplate) decl).getReferencedTemplate();
                          if (null != realDecl)
                            {
                              decl = realDecl;
                            }
                        }
					    switch (decl.Kind)
					    {
						    case AptKind.FIELD:
						    case AptKind.METHOD:
						    case AptKind.PROPERTY:
						    case AptKind.CONSTRUCTOR:
						    case AptKind.DESTRUCTOR:
							    // The wrapper keeps only the scope and the declaring method of the
							    // access position.
							    refCache.getInfo(decl).selfRefs.Add(new AptPositionWrapper(expr.Position));
                                refCache.addDependency(currentClass, decl.DeclaringClass, true);
							    break;

					    }
                    }
				}
				else if (expr is AptCastExpression)
				{
					// Casts are loose dependencies and add no export coupling.
					refCache.addDependency(currentClass, getTypeClass(expr.Type), false);
				}
				this.visit(expr);
			}
			
			public override void  visitDeclaration(AptDeclaration decl)
			{
				if (decl is AptMethod)
				{
					AptMethod m = (AptMethod) decl;
					// Exception types and return types of method signatures, and the types of
					// variables, are loose dependencies.
					refCache.addDependency(currentClass, m.Exceptions, false);
					refCache.addDependency(currentClass, getTypeClass(m.ReturnType), false);
				}
				else if (decl is AptVariable)
				{
					AptVariable v = (AptVariable) decl;
					refCache.addDependency(currentClass, getTypeClass(v.getType()), false);
				}
				else if (decl is AptClass)
				{
					AptClass cls = (AptClass) decl;
					// A class whose parent is a declaration becomes the current class, its
					// ancestors become tight dependencies, and the previous class is restored
					// after its children. Classes with any other parent, and everything nested in
					// them, are attributed to the enclosing current class.
					if (!insideLocalClass && (cls.getParent() is AptDeclaration))
					{
						AptClass old = currentClass;
						currentClass = cls;
						refCache.addDependency(cls, cls.getAncestors(), true);
						cls.visitChildren(this);
						currentClass = old;
						
						// After each such class, progress is reported, and a cancel request
						// unwinds the whole traversal to init.
						refCache.myJobControl.update(0.0);
						if (refCache.myJobControl.Canceled)
						{
							throw new CancelTraverseException();
						}
					}
					else
					{
						bool old = insideLocalClass;
						insideLocalClass = true;
						cls.visitChildren(this);
						insideLocalClass = old;
					}
					// Returns without calling visit, because visitChildren has already walked the
					// class.
					return ;
				}
				this.visit(decl);
			}
		}
		
		[Serializable]
		private class CancelTraverseException:SystemException
		{
		}
		
		/// <summary>
		/// selfRefs is created eagerly because init adds to it for any accessed member; collectInfo
		/// creates the other sets.
		/// </summary>
		private class DeclarationInfo
		{
			internal Hashset selfRefs = new Hashset();
			internal Hashset fieldRefs;
			internal Hashset simpleRefs;
			internal Hashset methodRefs;
			internal Hashset propertyRefs;
			internal Hashset defaultConstructorRefs;
		}
		
		/// <summary>
		/// Copies only the scope and the declaring method from a position; other location data
		/// reads as null, 0 or false, and CompareTo returns 0 for any object.
		/// </summary>
		private class AptPositionWrapper:AptPosition, System.IComparable
		{
			private AptDeclaration myScope;
			private AptMethod myDeclaringMethod;

			
			virtual public AptDeclaration Scope
			{
				get
				{
					return myScope;
				}
			}
			
			virtual public string ScopeName
			{
				get
				{
					return myScope.Name;
				}
			}
			
			virtual public AptMethod DeclaringMethod
			{
				get
				{
					return myDeclaringMethod;
				}
			}
			
			virtual public string Comment
			{
				get
				{
					return null;
				}
			}
			
			virtual public AptClass DeclaringClass
			{
				get
				{
					return null;
				}
			}
			
			virtual public int EndColumn
			{
				get
				{
					return 0;
				}
			}
			
			virtual public int EndLine
			{
				get
				{
					return 0;
				}
			}
			
			virtual public int EndOffset
			{
				get
				{
					return 0;
				}
			}
			
			virtual public System.String FilePath
			{
				get
				{
					return null;
				}
			}
			
			virtual public int StartColumn
			{
				get
				{
					return 0;
				}
			}
			
			virtual public int StartLine
			{
				get
				{
					return 0;
				}
			}
			
			virtual public int StartOffset
			{
				get
				{
					return 0;
				}
			}
			
			virtual public bool SourcePosition
			{
				get
				{
					return false;
				}
			}
			
			internal AptPositionWrapper(AptPosition aptPosition)
			{
				myScope = aptPosition.Scope;
				myDeclaringMethod = aptPosition.DeclaringMethod;
			}

			
			public AptPosition getSubposition(int offs, int length)
			{
				return null;
			}

			public int CompareTo(object o)
			{
				return 0;
			}
		}
	}
}
