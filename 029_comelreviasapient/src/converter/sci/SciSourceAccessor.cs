/*
 * Adapts a parsed source model of Sci objects to the Apt object tree. Each Apt wrapper's queries
 * for name, qualified name, scope, position, comment, signature, language and body are answered by
 * reading its underlying Sci object, and any referenced Sci object is handed to the converter to
 * get its Apt counterpart. Variable initializers, constructor initializers and method bodies are
 * converted on demand, with variables, methods and labels pushed and popped on the converter's
 * context around each conversion. Sci expressions and code blocks touched during conversion are
 * kept in a set, weakly, strongly or not at all, according to the hold mode given to the
 * constructor. Per-unit comment arrays, the shared line cache and the lazily built package set
 * persist across calls; cleanup drops the package set and the held objects.
 */
using System;
using System.Collections;

using com.elrevia.sapient.internals.apt;
using apt = com.elrevia.sapient.apt;

using com.elrevia.sapient.util;

namespace com.elrevia.sapient.converter.sci
{
	using AptPackage = com.elrevia.sapient.apt.AptPackage;
	using AptExpressionImpl = com.elrevia.sapient.internals.apt.AptExpressionImpl;
	using AptLiteralExpressionImpl = com.elrevia.sapient.internals.apt.AptLiteralExpressionImpl;
	using AptObjectImpl = com.elrevia.sapient.internals.apt.AptObjectImpl;
	using AptSourceAccessor = com.elrevia.sapient.internals.apt.AptSourceAccessor;
	using AptTypeImpl = com.elrevia.sapient.internals.apt.AptTypeImpl;
	using AptVariableReference = com.elrevia.sapient.internals.apt.AptVariableReference;
	using ProcessMonitor = com.elrevia.sapient.core.JobControl;
	using StaticAnalyzer = com.elrevia.sapient.internals.core.StaticAnalyzer;
	using com.elrevia.sapient.internals.core;

	using Elrevia.Together.InternalAPI.Util;

	using SciObject = Elrevia.SCI.SciObject;
	using SciProject = Elrevia.SCI.SciProject;
	using SciClass = Elrevia.SCI.SciClass;
	using SciModel = Elrevia.SCI.SciModel;
	using SciVariable = Elrevia.SCI.SciVariable;
	using SciElementKind = Elrevia.SCI.SciElementKind;
	using SciMember = Elrevia.SCI.SciMember;
	using SciMemberDefinition = Elrevia.SCI.SciMemberDefinition;
	using SciMethod = Elrevia.SCI.SciMethod;
	using SciExpression = Elrevia.SCI.SciExpression;
	using SciType = Elrevia.SCI.SciType;
	using SciDelphiHelper = Elrevia.SCI.SciDelphiHelper;
	using SciElement = Elrevia.SCI.SciElement;
	using SciFile = Elrevia.SCI.SciFile;
	using SciInheritance = Elrevia.SCI.SciInheritance;
	using SciNamespace = Elrevia.SCI.SciNamespace;
	using SciReference = Elrevia.SCI.SciReference;
	using SciTextPositions = Elrevia.SCI.SciTextPositions;
	using SciComment = Elrevia.SCI.SciComment;
	using SciCommentKind = Elrevia.SCI.SciCommentKind;
	using SciCppHelper = Elrevia.SCI.SciCppHelper;
	using SciTemplateInstantiation = Elrevia.SCI.SciTemplateInstantiation;
	using SciTemplate = Elrevia.SCI.SciTemplate;
	using SciTemplateNonSpecializedParameterList = Elrevia.SCI.SciTemplateNonSpecializedParameterList;
	using SciFunction = Elrevia.SCI.SciFunction;
	using SciParameterList = Elrevia.SCI.SciParameterList;
	using SciAccessor = Elrevia.SCI.SciAccessor;
	using SciParameter = Elrevia.SCI.SciParameter;
	using SciTemplateNonSpecializedParameter = Elrevia.SCI.SciTemplateNonSpecializedParameter;
	using SciCompoundMember = Elrevia.SCI.SciCompoundMember;
	using SciClassPart = Elrevia.SCI.SciClassPart;
	using SciNamespaceDeclaration = Elrevia.SCI.SciNamespaceDeclaration;
	using SciScope = Elrevia.SCI.SciScope;
	using SciProjectKind = Elrevia.SCI.SciProjectKind;
	using SciExpressionList = Elrevia.SCI.SciExpressionList;
	using SciCodeBlock = Elrevia.SCI.SciCodeBlock;
	using SciLanguageHelper = Elrevia.SCI.SciLanguageHelper;
	using SciInitializer = Elrevia.SCI.SciInitializer;
	using SciModelAccess = Elrevia.SCI.SciModelAccess;
	using SciRoutine = Elrevia.SCI.SciRoutine;

	using apt = com.elrevia.sapient.apt;

	/// <summary>
	/// Each public member takes an Apt wrapper or name and works through the wrapper's underlying
	/// Sci object, so it expects that object to be of the Sci kind its casts name.
	/// </summary>
	public class SciSourceAccessor : AptSourceAccessor
	{
		/// <summary>
		/// The converter does all Sci-to-Apt conversion, error reporting and context bookkeeping
		/// for this accessor.
		/// </summary>
		private IConverter converter;
		private SciModel sciModel;
		/// <summary>
		/// Hold mode for lockSciDeepObject: soft mode keeps weak references, hard mode keeps the
		/// objects themselves, and any other value keeps nothing.
		/// </summary>
		private int myHoldDeep;

		/// <summary>
		/// Sets the default hold mode; the constructor calls this first and then overwrites the
		/// mode with its argument.
		/// </summary>
		private void InitBlock()
		{
			myHoldDeep = IConverterConstants.DontHoldDeep;
		}
		public virtual apt.AptPackage[] Packages
		{
			get
			{
				// Built once and reused until cleanup sets the set back to null.
				if (myPackages == null)
				{
					myPackages = new Elrevia.Together.InternalAPI.Util.Hashset();
					Hashtable map = this.converter.Context.GlobalDeclarationMap;
					// Only entries keyed by a namespace from a project of Source kind contribute;
					// the value stored for that key is what gets collected.
					foreach (DictionaryEntry entry in map)
					{
						object key = entry.Key;
						object val = entry.Value;
						if (key is SciNamespace)
						{
							var ns = (SciNamespace) key;
							if (ns.Project.Kind == SciProjectKind.Source)
							{
								// The Hashset drops duplicate values, so a package mapped from
								// several keys appears once in the result.
								myPackages.Add(val);
							}
						}
					}
				}
				// Each collected value must be an AptPackage for this typed copy to succeed.
				return (apt.AptPackage[]) myPackages.ToArray(typeof(apt.AptPackage));
			}
		}

		public virtual AptVariableImpl VariableInitializer
		{
			set
			{
				// For an enum constant, every constant of the declaring enum is processed, because
				// each implicit value depends on the value before it.
				if (value.DeclaringClass is apt.AptEnum)
				{
					processEnumConstant((apt.AptEnum) value.DeclaringClass);
				}
				else
				{
					VariableInitializerInternal = value;
				}
			}
		}

		/// <summary>
		/// Converts one variable's initial value into a load expression (the value) and a store
		/// expression (the assignment) and attaches both to the variable.
		/// </summary>
		private AptVariableImpl VariableInitializerInternal
		{
			set
			{
				// A variable not backed by a SciVariable is left exactly as it was.
				var v = value.getUnderlyingObject() as SciVariable;
				if (v == null)
				{
					return;
				}
				int kind = value.Kind;
				apt.AptType type = value.getType();
				AptExpressionImpl load = null, store = null;
				SciExpression init = null;
				try
				{
					// hasVariableInitializer has already cleared the initializer when it returns
					// false.
					if (!hasVariableInitializer(value))
					{
						value.setInitializer(null, null);
						return;
					}
					init = v.InitialValue;
					// C++ members declared without a value may carry it on their separate
					// definition; enum constants never take this fallback.
					if (init == null && kind != apt.AptConstants_Fields.ENUM_CONSTANT)
					{
						SciVariable def = getDefinition(v);
						if (def != null)
						{
							init = def.InitialValue;
						}
					}
				}
				catch (Exception sciEx)
				{
					// A lookup failure is logged and conversion continues with whatever init
					// holds, which clears the initializer if it is still null.
					this.converter.error("Cannot convert init value of variable " + v.QualifiedName + ".");
					this.converter.error(Util.wrapException(sciEx));
				}

				if (init != null)
				{
					// Keeps the Sci expression alive, per hold mode, while its Apt form may still
					// refer to it.
					lockSciDeepObject(init);
					// The variable is pushed so expression conversion can see which variable is
					// being initialized; the pop below runs even when conversion throws, because
					// the catch swallows the exception.
					this.converter.Context.pushVariable(value);
					try
					{
						load = (AptExpressionImpl) this.converter.convertExpression(init);
					}
					catch (Exception sciEx)
					{
						this.converter.error("Cannot convert init value of variable " + v.QualifiedName + ".");
						this.converter.error(Util.wrapException(sciEx));
					}
					this.converter.Context.popVariable();

					if (load != null)
					{
						// The initializer's type replaces an unusable declared type, e.g. a
						// variable typed Bad whose value converts to Long becomes Long, and the
						// store below is built with Long.
						if ((type == AptTypeImpl.Bad || type == AptTypeImpl.Void) && load.Type != AptTypeImpl.Bad && load.Type != AptTypeImpl.Void)
						{
							type = load.Type;
							value.setType(type);
						}
						if (kind != apt.AptConstants_Fields.ENUM_CONSTANT)
						{
							// Ordinary variables get a store assignment; enum constants get only a
							// load, cast to the constant's type and parented under it.
							store = generateInitializer(kind, v, value, type, load);
						}
						else
						{
							load = (AptExpressionImpl) this.converter.implicitCast(type, load);
							load.setParent(value);
							load.buildTree();
						}
					}
					value.setInitializer(load, store);
				}
				else
				{
					value.setInitializer(null, null);
				}
			}
		}

		/// <summary>
		/// Only a C++ constructor yields anything: its member initializer list is converted into
		/// arguments. The invocation part is passed as null, and for any other function both parts
		/// are null.
		/// </summary>
		public virtual AptMethodImpl ConstructorInitializer
		{
			set
			{
				// The underlying object must be a SciFunction or this cast throws.
				var meth = (SciFunction) value.getUnderlyingObject();
				apt.AptConstructorInvocationExpression cons = null;
				apt.AptExpression[] args = null;
				if (meth.Kind == SciElementKind.Constructor)
				{
					// The constructor is the current method on the context while its initializer
					// operands are converted; the finally block keeps push and pop paired.
					this.converter.Context.pushMethod(value);
					try
					{

					SciLanguageHelper langHelper = meth.Project.GetLanguageHelper();
					if (langHelper is SciCppHelper)
					{
						SciCppHelper helper = (SciCppHelper) langHelper;
						SciExpressionList l = helper.GetConstructorInitializerList((SciMethod) meth);
						if (l != null)
						{
							args = this.converter.convertOperands(l.Expressions.GetEnumerator());
							if (args != null && args.Length > 0)
							{
								// Only the Sci object behind the first converted argument is held.
								lockSciDeepObject((SciObject) args[0].getUnderlyingObject());
							}
						}
					}
					}
					finally
					{
						this.converter.Context.popMethod();
					}
				}
				value.setInitializer(cons, args);
			}
		}

		/// <summary>
		/// Shared empty result for classes with no recorded hierarchy.
		/// </summary>
		private static readonly apt.AptClass[] EMPTY_CLASS_SET = new apt.AptClass[0];

		/// <summary>
		/// The same line cache is handed to every position this accessor creates; commentCache maps
		/// a compilation unit to its converted comment array.
		/// </summary>
		private Hashtable linesCache = new Hashtable();
		private Hashtable commentCache = new Hashtable();
		
		private Hashtable methodBodies = new Hashtable();

		/// <summary>
		/// Holds MyReference wrappers in soft mode or the Sci objects themselves in hard mode.
		/// </summary>
		private Hashset mySciDeepObject = new Hashset();

		/// <summary>
		/// Null means the package set has not been built since construction or the last cleanup.
		/// </summary>
		private Hashset myPackages = null;

		/// <summary>
		/// Lazily resolved root classes for GetObjectClass; a failed lookup stays null and is
		/// retried on the next call.
		/// </summary>
		private SciClass SYSTEM_T_OBJECT = null;
		private SciClass SYSTEM_OBJECT = null;

		public SciSourceAccessor(IConverter converter, SciModel sciModel, int holdDeep)
		{
			InitBlock();
			this.converter = converter;
			this.sciModel = sciModel;
			this.myHoldDeep = holdDeep;
		}

		/// <summary>
		/// The platform object is the Apt wrapper itself, not its underlying Sci object.
		/// </summary>
		public virtual object getPlatformObject(AptObjectImpl obj)
		{
			return obj;
		}

		/// <summary>
		/// C# and VB.NET are .NET languages; Delphi counts only when its project is Delphi .NET;
		/// every other language returns false.
		/// </summary>
		public virtual bool IsDotNetLanguage(apt.AptObject aptObj)
		{
			switch (aptObj.Language)
			{
				case apt.AptConstants_Fields.CSHARP:
				case apt.AptConstants_Fields.VBNET:
					return true;
				case apt.AptConstants_Fields.DELPHI:
					// The underlying object must be a SciObject for the Delphi check.
					return IsDelphiDotNet((SciObject)aptObj.getUnderlyingObject());
			}
			return false;
		}

		/// <summary>
		/// False unless the project's language helper is a Delphi helper reporting the project as
		/// .NET.
		/// </summary>
		public virtual bool IsDelphiDotNet(SciObject sciElement)
		{
			var proj = sciElement.Project;
			var h = proj.GetLanguageHelper();
			if (h != null && h is SciDelphiHelper)
			{
				return ((SciDelphiHelper) h).IsDelphiDotNet(proj);
			}
			return false;
		}

		/// <summary>
		/// Returns the root class for the element's language: System.TObject for native Delphi, the
		/// class found under "object" for C#, VB.NET and Delphi .NET, and null for any other
		/// language.
		/// </summary>
		public virtual SciClass GetObjectClass(SciObject sciElement)
		{
			String l = sciElement.Language;
			if ("delphi".Equals(l) && !IsDelphiDotNet(sciElement))
			{
				if (SYSTEM_T_OBJECT == null)
				{
					SYSTEM_T_OBJECT = findKnownClass("System.TObject");
				}
				return SYSTEM_T_OBJECT;
			}
			else if ("csharp".Equals(l) || "vbnet".Equals(l) || "delphi".Equals(l))
			{
				if (SYSTEM_OBJECT == null)
				{
					SYSTEM_OBJECT = findKnownClass("object");
				}
				return SYSTEM_OBJECT;
			}
			return null;
		}
		
		/// <summary>
		/// Searches each project and then that project's dependencies, returning the first class
		/// found; when nothing matches the result is null.
		/// </summary>
		public virtual SciClass findKnownClass(String fqn)
		{
			SciClass c = null;
			// find in any project
			foreach (SciProject p in sciModel.Projects())
			{
				c = p.FindKnownClass(fqn);
				if (c != null)
				{
					return c;
				}
				// find in dependent projects
				foreach (SciProject dp in sciModel.GetDependencies(p))
				{
					// A null dependency ends the dependency scan for this project only; the outer
					// loop moves on to the next project.
					if (dp == null)
					{
						break;
					}
					c = dp.FindKnownClass(fqn);
					if (c != null)
					{
						return c;
					}
				}
			}
			return c;
		}

		/// <summary>
		/// True for a pointer to a class type, or for a type whose name is System.TObject,
		/// System.Object or object in any letter case.
		/// </summary>
		public virtual bool isObjectType(apt.AptObject type)
		{
			if (type is apt.AptType)
			{
				apt.AptType t = (apt.AptType) type;
				// For a pointer, the element type is expected to be present.
				if (t.Pointer && t.ElementType.Kind == apt.AptConstants_Fields.CLASS_TYPE)
				{
					return true;
				}
			}
			String name = getClassName(type.getUnderlyingObject());
			if (name != null)
			{
				name = name.ToLower();
				if ("system.tobject".Equals(name) || "system.object".Equals(name) || "object".Equals(name))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True for pointers to character, byte or unsigned byte, or for a type whose name, in any
		/// letter case, is System.String, string or std::string.
		/// </summary>
		public virtual bool isStringType(apt.AptObject type)
		{
			if (type is apt.AptType)
			{
				apt.AptType t = (apt.AptType) type;
				if (t.Pointer && (t.ElementType.Kind == apt.AptConstants_Fields.CHARACTER_TYPE || t.ElementType.Kind == apt.AptConstants_Fields.BYTE_TYPE || t.ElementType.Kind == apt.AptConstants_Fields.UBYTE_TYPE))
				{
					return true;
				}
			}
			String name = getClassName(type.getUnderlyingObject());
			if (name != null)
			{
				name = name.ToLower();
				if ("system.string".Equals(name) || "string".Equals(name) || "std::string".Equals(name))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Types are named by their canonical text and elements by their qualified name; anything
		/// else gives null, which the two callers treat as no match.
		/// </summary>
		static private String getClassName(object underlying)
		{
			if (underlying is SciType)
			{
				return ((SciType) underlying).GetCanonicalText();
			}
			else if (underlying is SciElement)
			{
				return ((SciElement) underlying).QualifiedName;
			}
			return null;
		}

		/// <summary>
		/// Gathers the direct subclasses of the class from the context's hierarchy set. A candidate
		/// qualifies if one of its bases resolves, through its true declaration, to this class or
		/// to a template instantiation of this class.
		/// </summary>
		public virtual apt.AptClass[] getSubclasses(AptClassImpl aptClass)
		{
			var sciClass = (SciClass) aptClass.getUnderlyingObject();
			Hashset classList = this.converter.Context.getClassHierarchy(sciClass);

			// With no hierarchy recorded, the shared empty array is returned.
			if (classList == null)
			{
				return EMPTY_CLASS_SET;
			}
			
			int n = 0;
			// Sized for the worst case where every candidate qualifies; it is trimmed below.
			apt.AptClass[] subclasses = new apt.AptClass[classList.Count];
			
			foreach (SciClass sciSubclass in classList)
			{
				foreach (SciInheritance inh in sciSubclass.Inheritances)
				{
					SciElement t = this.converter.getTrueDeclaration(inh.ReferencedElement);
					if (t == null || !(t is SciClass))
					{
						continue;
					}
					var xcls = (SciClass) t;
					if (xcls.Equals(sciClass))
					{
						subclasses[n++] = this.converter.convertClass(sciSubclass);
						// Leaving the inner loop after the first match adds each subclass only
						// once.
						break;
					}
					else if (xcls is SciTemplateInstantiation)
					{
						SciTemplate inst = ((SciTemplateInstantiation) xcls).InstantiatedTemplate;
						if (inst is SciClass)
						{
							if (inst.Equals(sciClass))
							{
								subclasses[n++] = this.converter.convertClass(sciSubclass);
								break;
							}
						}
					}
				}
			}
			// With 5 candidates and 3 matches, the first 3 slots are copied into a 3-element
			// array.
			if (n < subclasses.Length)
			{
				apt.AptClass[] s2 = new apt.AptClass[n];
				Array.Copy(subclasses, 0, s2, 0, n);
				subclasses = s2;
			}
			return subclasses;
		}

		/// <summary>
		/// Uses the plain text of the type, while signatures use canonical text.
		/// </summary>
		public virtual String getTypeName(AptTypeImpl type)
		{
			return ((SciType) type.getUnderlyingObject()).GetText();
		}

		/// <summary>
		/// Gives the simple name: accessors become prefix_member (an event Click's add accessor
		/// gives "add_Click"), namespaces give their qualified name, other elements and files give
		/// their own name, and anything else gives null.
		/// </summary>
		public virtual String getName(AptDeclarationImpl aptObj)
		{
			object underlying = aptObj.getUnderlyingObject();
			if (underlying is SciAccessor)
			{
				var accessor = (SciAccessor) underlying;
				SciMember m = accessor.ContainingMember;
				// When the converter finds a property member for a get or set accessor, that
				// member's name is used instead of the generated one.
				SciMember p = this.converter.getPropertyMember(accessor);
				if (m != null)
				{
					switch (accessor.Kind)
					{
						case SciElementKind.EventAddAccessor:
							return getAccessorName(m, "Add");
						case SciElementKind.EventRemoveAccessor:
							return getAccessorName(m, "Remove");
						case SciElementKind.PropertyGetAccessor:
							return p != null?p.Name:getAccessorName(m, "Get");
						case SciElementKind.PropertySetAccessor:
							return p != null?p.Name:getAccessorName(m, "Set");
						case SciElementKind.PropertyLetAccessor:
							return getAccessorName(m, "Let");
					}
				}
				// Accessors with no containing member, or of a kind not listed, keep their own
				// name.
				return accessor.Name;
			}
			else if (underlying is SciNamespace)
			{
				var scoped = (SciNamespace) underlying;
				return scoped.QualifiedName;
			}
			else if (underlying is SciElement)
			{
				return ((SciElement) underlying).Name;
			}
			else if (underlying is SciFile)
			{
				return ((SciFile) underlying).Name;
			}
			return null;
		}

		/// <summary>
		/// The prefix is lower-cased and an indexer named "this" becomes "Item", so a get accessor
		/// of an indexer without a property member gives "get_Item".
		/// </summary>
		private static String getAccessorName(SciMember m, String prefix)
		{
			String fqn = m.Name;
			if ("this".Equals(fqn))
			{
				fqn = "Item";
			}
			return prefix.ToLower() + "_" + fqn;
		}

		/// <summary>
		/// Inserts the lower-cased prefix before the member's simple name inside its qualified
		/// name. "N.C.Click" with prefix Add gives "N.C.add_Click", and "N.C.Item[int]" with prefix
		/// Get gives "N.C.get_Item[int]".
		/// </summary>
		private static String getAccessorFQN(SciMember m, String prefix)
		{
			String fqn = m.QualifiedName;
			String sname = m.Name;
			if (fqn.EndsWith(sname))
			{
				return fqn.Substring(0, fqn.Length - sname.Length) + prefix.ToLower() + "_" + sname;
			}
			else
			{
				// Math.Max picks whichever of the two forms is found; IndexOf gives -1 for a
				// missing one, so i is negative only when neither occurs.
				int i = System.Math.Max(fqn.IndexOf(sname + "["), fqn.IndexOf(sname + "("));
				if (i >= 0)
				{
					return fqn.Substring(0, i) + prefix.ToLower() + "_" + fqn.Substring(i);
				}
				else
				{
					// With no match the prefix is appended unchanged in case after a dot.
					return fqn + "." + prefix;
				}
			}
		}

		/// <summary>
		/// Only Sci elements have a qualified name here; any other underlying object gives null.
		/// </summary>
		public virtual String getQualifiedName(AptDeclarationImpl aptObj)
		{
			object underlying = aptObj.getUnderlyingObject();
			if (underlying is SciElement)
			{
				return getQualifiedName((SciElement) aptObj.getUnderlyingObject());
			}
			return null;
		}

		/// <summary>
		/// Accessors are named as in getName but fully qualified, and namespaces use their own
		/// qualified name. Everything else is built by recursing into the enclosing scope's
		/// qualified name, then adding a dot, the name and any template parameter text.
		/// </summary>
		public virtual String getQualifiedName(SciElement sciObj)
		{
			if (sciObj is SciAccessor)
			{
				var accessor = (SciAccessor) sciObj;
				SciMember m = accessor.ContainingMember;
				SciMember p = this.converter.getPropertyMember(accessor);
				if (m != null)
				{
					switch (accessor.Kind)
					{
						case SciElementKind.EventAddAccessor:
							return getAccessorFQN(m, "Add");
						case SciElementKind.EventRemoveAccessor:
							return getAccessorFQN(m, "Remove");
						case SciElementKind.PropertyGetAccessor:
							return p != null?p.QualifiedName:getAccessorFQN(m, "Get");
						case SciElementKind.PropertySetAccessor:
							return p != null?p.QualifiedName:getAccessorFQN(m, "Set");
						case SciElementKind.PropertyLetAccessor:
							return getAccessorFQN(m, "Let");
					}
				}
				return accessor.QualifiedName;
			}
			else if (sciObj is SciNamespace)
			{
				var scoped = (SciNamespace) sciObj;
				return scoped.QualifiedName;
			}
			else
			{
				var sb = new System.Text.StringBuilder();
				SciScope sciScope = sciObj.ContainingScope;
				if (sciScope != null)
				{
					SciElement t = null;
					// A class part stands for its class and a namespace declaration for its
					// namespace, so split and repeated declarations produce one shared prefix.
					if (sciScope is SciClassPart)
					{
						t = ((SciClassPart) sciScope).CorrespondingClass;
					}
					else if (sciScope is SciNamespaceDeclaration)
					{
						t = ((SciNamespaceDeclaration) sciScope).Namespace;
					}
					else if (sciScope is SciElement)
					{
						t = (SciElement) sciScope;
					}
					if (t != null)
					{
						String qualifiedName = getQualifiedName(t);
						// A scope whose qualified name is null or empty adds no prefix and no
						// leading dot.
						if (qualifiedName != null && qualifiedName.Length > 0)
						{
							sb.Append(qualifiedName).Append(".");
						}
					}
				}
				sb.Append(sciObj.Name);
				if (sciObj is SciTemplate)
				{
					SciTemplateNonSpecializedParameterList tp = ((SciTemplate) sciObj).TemplateParameterList;
					if (tp != null)
					{
						String tparam = tp.Text;
						if (tparam != null && tparam.Length > 0)
						{
							// Template parameter text is wrapped in angle brackets; a template Vec
							// in namespace N with parameter text "T" gives "N.Vec<T>".
							sb.Append("<").Append(tparam).Append(">");
						}
					}
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Returns the Apt declaration that encloses the object. The order of the type tests
		/// matters: methods, accessors and initializers are matched before the general member case,
		/// and any member is matched before the free function and variable case.
		/// </summary>
		public virtual apt.AptDeclaration getScope(AptDeclarationImpl aptObj)
		{
			var sciObj = (SciObject) aptObj.getUnderlyingObject();
			if (sciObj is SciClass)
			{
				var cls = (SciClass) sciObj;
				if (cls.ContainingClass != null)
				{
					return this.converter.convertClass(cls.ContainingClass);
				}
				SciNamespace pkg = cls.ContainingNamespace;
				if (pkg != null)
				{
					return this.converter.convertPackage(pkg);
				}
				// A class with neither an enclosing class nor a namespace is reported and placed
				// under the model.
				this.converter.error("Class " + cls.QualifiedName + " has null Namespace.");
				return this.converter.convertModel();
			}
			else if (sciObj is SciNamespace)
			{
				return this.converter.convertModel();
			}
			else if (sciObj is SciParameter)
			{
				return this.converter.convertDeclaration(((SciParameter) sciObj).Owner);
			}
			else if (sciObj is SciTemplateNonSpecializedParameter)
			{
				return this.converter.convertDeclaration((SciObject) ((SciTemplateNonSpecializedParameter) sciObj).Owner);
			}
			else if (sciObj is SciMethod)
			{
				return this.converter.convertDeclaration((SciObject) ((SciMember)(SciMethod)sciObj).ContainingClass);
			}
			else if (sciObj is SciAccessor)
			{
				return this.converter.convertDeclaration((SciObject) ((SciAccessor) sciObj).ContainingMember);
			}
			else if (sciObj is SciInitializer)
			{
				return this.converter.convertDeclaration((SciObject) ((SciInitializer) sciObj).ContainingClass);
			}
			else if (sciObj is SciMember)
			{
				return this.converter.convertDeclaration((SciObject) ((SciMember) sciObj).ContainingClass);
			}
			else if (sciObj is SciNamespaceDeclaration)
			{
				return this.converter.convertDeclaration((SciObject) ((SciNamespaceDeclaration) sciObj).Namespace);
			}
			else
			{
				// Only non-member functions and variables reach here. At file level they belong to
				// the project's root namespace, and inside a namespace declaration they belong to
				// its namespace.
				if (sciObj is SciFunction || sciObj is SciVariable)
				{
					SciScope sciScope = sciObj.ContainingScope;
					if (sciScope is SciNamespaceDeclaration)
					{
						return this.converter.convertDeclaration((SciObject) ((SciNamespaceDeclaration) sciScope).Namespace);
					}
					if (sciScope is SciFile)
					{
						return this.converter.convertDeclaration((SciObject) sciObj.Project.RootNamespace);
					}
				}
				// A null underlying object fails every type test above and ends here with null.
				if (sciObj != null)
				{
					return this.converter.convertDeclaration((SciObject) sciObj.ContainingScope);
				}
				return null;
			}
		}

		/// <summary>
		/// True only for objects from projects of Source kind.
		/// </summary>
		public virtual bool hasSources(AptObjectImpl obj)
		{
			var sciObj = (SciObject) obj.getUnderlyingObject();
			return sciObj.Project.Kind == SciProjectKind.Source;
		}

		/// <summary>
		/// A file is its own compilation unit; other objects use their containing file, and null is
		/// returned when there is none.
		/// </summary>
		public virtual apt.AptCompilationUnit getCompilationUnit(AptObjectImpl obj)
		{
			var sciObj = (SciObject) obj.getUnderlyingObject();
			SciFile f = null;
			if (sciObj is SciFile)
			{
				f = (SciFile) sciObj;
			}
			else if (sciObj != null)
			{
				f = sciObj.ContainingFile;
			}
			return f != null?this.converter.convertCompilationUnit(f):null;
		}

		/// <summary>
		/// Searches all projects, each followed by its dependencies, depth first; the first class
		/// found is converted.
		/// </summary>
		public virtual apt.AptClass findClass(String name)
		{
			SciClass c = findClass(sciModel.Projects(), name);
			return c != null?this.converter.convertClass(c):null;
		}

		public virtual apt.AptMethod findMethod(apt.AptClass aptScope, String signature, bool searchInherited)
		{
			SciMethod m = findSciMethod((SciClass) aptScope.getUnderlyingObject(), signature, searchInherited);
			return m != null?(apt.AptMethod) this.converter.convertDeclaration(m):null;
		}

		/// <summary>
		/// Looks up "ClassQualifiedName.signature" in the class's own project. If that fails and
		/// searchInherited is set, base classes are searched depth first in declaration order, and
		/// the first hit wins.
		/// </summary>
		public virtual SciMethod findSciMethod(SciClass scope, String signature, bool searchInherited)
		{
			String fqn = scope.QualifiedName + "." + signature;
			var m = scope.Project.FindMember(fqn) as SciMethod;
			if (m == null && searchInherited)
			{
				foreach (SciInheritance inh in scope.Inheritances)
				{
					// Base references that do not resolve directly to a SciClass are skipped.
					var c = inh.ReferencedElement as SciClass;
					if (c != null)
					{
						if ((m = findSciMethod(c, signature, true)) != null)
						{
							break;
						}
					}
				}
			}
			return m;
		}

		/// <summary>
		/// Tries each project, then recursively its dependencies, and returns the first match; null
		/// if no project or dependency has the class.
		/// </summary>
		internal virtual SciClass findClass(System.Collections.IEnumerable projects, String name)
		{
			SciClass result = null;
			foreach (SciProject p in projects)
			{
				result = p.FindClass(name);
				if (result == null)
				{
					result = findClass(sciModel.GetDependencies(p), name);
				}
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}

		public virtual apt.AptPackage findPackage(String name)
		{
			SciNamespace p = findPackage(sciModel.Projects(), name);
			return p != null?this.converter.convertPackage(p):null;
		}

		/// <summary>
		/// Same depth-first project and dependency search as findClass, looking for a namespace.
		/// </summary>
		private SciNamespace findPackage(System.Collections.IEnumerable projects, String name)
		{
			SciNamespace result = null;
			foreach (SciProject p in projects)
			{
				result = p.FindNamespace(name);
				if (result == null)
				{
					result = findPackage(sciModel.GetDependencies(p), name);
				}
				if (result != null)
				{
					return result;
				}
			}
			return null;
		}

		/// <summary>
		/// Methods supply their own signature. Accessors and free functions get a name followed by
		/// comma-separated canonical parameter types, with no spaces; other objects give null.
		/// </summary>
		public virtual String getMethodSignature(AptMethodImpl method)
		{
			object underlying = method.getUnderlyingObject();
			if (underlying is SciMethod)
			{
				return ((SciMethod) underlying).Signature;
			}
			else if (underlying is SciAccessor)
			{
				var a = (SciAccessor) underlying;
				String result = getName(method) + "(";
				SciCompoundMember property = a.ContainingMember;
				bool first = true;

				// A setter takes the property's value type as its first parameter; if getName
				// gives "set_Item", the type is int and the indexer parameter is string, the
				// result is "set_Item(int,string)".
				if (a.Kind == SciElementKind.PropertySetAccessor)
				{
					String type = property.Type.GetCanonicalText();
					result += type;
					first = false;
				}

				// Indexer parameters are added only when the containing member is itself a
				// SciFunction.
				if (property is SciFunction)
				{
					var cm = (SciFunction) property;
					SciParameterList pl = cm.ParameterList;
					if (pl != null)
					{
						foreach (object p in pl.Parameters)
						{
							var param = (SciParameter) p;
							if (first)
							{
								first = false;
							}
							else
							{
								result += ",";
							}
							result += param.Type.GetCanonicalText();
						}
					}
				}
				result += ")";
				return result;
			}
			else if (underlying is SciFunction)
			{
				// A free function f taking int and char gives "f(int,char)"; a null parameter list
				// gives "f()".
				var fn = (SciFunction) underlying;
				var result = fn.Name;
				SciParameterList pl = fn.ParameterList;
				result += "(";
				if (pl != null)
				{
					bool first = true;
					foreach (object o in pl.Parameters)
					{
						var param = (SciParameter) o;
						if (first)
						{
							first = false;
						}
						else
						{
							result += ",";
						}
						result += param.Type.GetCanonicalText();
					}
				}
				result += ")";
				return result;
			}
			return null;
		}

		public virtual String getText(AptObjectImpl obj)
		{
			object underlying = obj.getUnderlyingObject();
			if (underlying is SciObject)
			{
				return ((SciObject) underlying).GetText();
			}
			return null;
		}

		/// <summary>
		/// C++ comments are located by position among all comments of the file; other languages ask
		/// the language helper for the object's comment.
		/// </summary>
		public virtual apt.AptComment getComment(AptObjectImpl aptObj, bool before)
		{
			if (aptObj.Language == apt.AptConstants_Fields.CPP)
			{
				return extractCppComment(aptObj, before);
			}
			else
			{
				return extractComment((SciObject) aptObj.getUnderlyingObject(), before);
			}
		}

		/// <summary>
		/// For C++ the search uses the given position inside the scope's compilation unit; for
		/// other languages the position is ignored and the scope object's own comment is returned.
		/// </summary>
		public virtual apt.AptComment getComment(apt.AptPosition pos, bool before)
		{
			apt.AptObject scope = pos.Scope;
			if (scope is AptObjectImpl)
			{
				AptObjectImpl aptObj = (AptObjectImpl) scope;
				if (scope.Language == apt.AptConstants_Fields.CPP)
				{
					apt.AptCompilationUnit f = getCompilationUnit(aptObj);
					return extractCppComment(f, pos, before);
				}
				else
				{
					return extractComment((SciObject) aptObj.getUnderlyingObject(), before);
				}
			}
			return null;
		}

		/// <summary>
		/// A comment never has a comment of its own, and objects not backed by AptObjectImpl give
		/// null.
		/// </summary>
		private apt.AptComment extractCppComment(apt.AptObject obj, bool before)
		{
			if (obj is apt.AptComment)
			{
				return null;
			}
			else if (!(obj is AptObjectImpl))
			{
				return null;
			}
			else
			{
				apt.AptCompilationUnit unit = getCompilationUnit((AptObjectImpl) obj);
				apt.AptPosition pos = obj.Position;
				return extractCppComment(unit, pos, before);
			}
		}

		/// <summary>
		/// Binary search for the first comment starting at or after the element's start offset,
		/// which relies on allComments being ordered by start offset.
		/// </summary>
		private apt.AptComment extractCppComment(apt.AptCompilationUnit file, apt.AptPosition pos, bool before)
		{
			if (file != null)
			{
				apt.AptComment[] allComments = getAllComments(file);
				if (allComments.Length > 0)
				{
					int start = pos.StartOffset;
					int low = 0;
					int len = allComments.Length;
					int high = len;
					while (low < high)
					{
						int mid = (low + high) >> 1;
						apt.AptComment c = allComments[mid];
						if (c.Position.StartOffset < start)
						{
							low = mid + 1;
						}
						else
						{
							high = mid;
						}
					}
					if (before)
					{
						if (--low >= 0)
						{
							apt.AptComment c = allComments[low];
							int lineInReferencedToken = pos.StartLine;
							int lineInSomeComment = c.Position.StartLine;
							// The comment must be immediately above the referenced element or on the same line.
							if (lineInSomeComment == lineInReferencedToken || lineInSomeComment == lineInReferencedToken - 1)
							{
								return c;
							}
						}
					}
					else
					{
						while (low < len)
						{
							apt.AptComment c = allComments[low++];
							if (c.Position.StartOffset >= start)
							{
								int lineInReferencedToken = pos.EndLine;
								int lineInCommentToken = c.Position.StartLine;
								if (c.Position.StartOffset <= pos.EndOffset || lineInReferencedToken == lineInCommentToken || lineInReferencedToken == lineInCommentToken - 1)
								{
									return c;
								}
								break;
							}
						}
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Uses the global model's helper for the object's language: a preceding comment when
		/// before is set, otherwise the trailing line comment; null when there is no helper or no
		/// comment.
		/// </summary>
		private AptCommentImpl extractComment(SciObject sciObj, bool before)
		{
			SciModel model = SciModelAccess.Model;
			SciLanguageHelper helper = model.GetLanguageHelper(sciObj.Language);
			if (helper != null)
			{
				SciComment comment = null;
				if (before)
				{
					comment = helper.GetComment(sciObj, before);
				}
				else
				{
					comment = helper.GetLineComment(sciObj);
				}
				if (comment != null)
				{
					// The flag records whether the comment is a line comment rather than a block
					// comment.
					return new AptCommentImpl(comment, comment.Contents, comment.Kind == SciCommentKind.LineComment);
				}
			}
			return null;
		}

		public virtual apt.AptComment[] getAllComments(apt.AptCompilationUnit unit)
		{
			if (unit != null)
			{
				// Comments are converted once per compilation unit and then served from the cache.
				apt.AptComment[] comments = (apt.AptComment[]) commentCache[unit];
				if (comments == null)
				{
					var sf = (SciObject) unit.getUnderlyingObject();
					// A unit not backed by a SciFile gets a new empty array on each call, and
					// nothing is cached for it.
					if (sf is SciFile)
					{
						SciComment[] commentss = getAllComments((SciFile) sf);
						comments = new apt.AptComment[commentss.Length];
						for (int i = 0; i < comments.Length; i++)
						{
							comments[i] = new AptCommentImpl(commentss[i], commentss[i].Contents, commentss[i].Kind == SciCommentKind.LineComment);
						}
						commentCache[unit] = comments;
						return comments;
					}
				}
				else
				{
					return comments;
				}
			}
			return new apt.AptComment[0];
		}

		/// <summary>
		/// Collects the file's comments in the helper's enumeration order, keeping only the first
		/// comment seen at each start offset; null entries are skipped.
		/// </summary>
		private static SciComment[] getAllComments(SciFile sciObj)
		{
			if (sciObj != null)
			{
				SciModel model = SciModelAccess.Model;
				SciLanguageHelper helper = model.GetLanguageHelper(sciObj.Language);
				if (helper != null)
				{
					var lst = new SafeArrayList();
					Hashset offsetSets = new Hashset();
					System.Collections.IEnumerable all = helper.GetAllComent(sciObj);

					if (all != null)
					{
						foreach (SciComment s in all)
						{
							if (s != null)
							{
								SciTextPositions pos = s.Positions;
								int start = pos.StartOffset;
								int off = start;
								if (!offsetSets.Contains(off))
								{
									lst.add(s);
									offsetSets.Add(off);
								}
							}
						}
					}
					// A file with no helper, or a helper that returns null, gives an empty array.
					return (SciComment[]) lst.toArray(new SciComment[lst.size()]);
				}
			}
			return new SciComment[0];
		}

		/// <summary>
		/// Any project kind except Library counts as source here, while hasSources requires Source
		/// kind.
		/// </summary>
		private static bool isSource(SciFile file)
		{
			return (!SciProjectKind.Library.Equals(file.Project.Kind));
		}

		/// <summary>
		/// Returns the sole declaration of a namespace declared exactly once; with zero or several
		/// declarations the namespace itself is returned.
		/// </summary>
		private SciObject getSingleNamespaceDeclaration(SciNamespace sciObj)
		{
			var it = sciObj.NamespaceDeclarations.GetEnumerator();
			if (it.MoveNext())
			{
				var decl = (SciNamespaceDeclaration) it.Current;
				if (!it.MoveNext())
					return decl;
			}
			return sciObj;
		}

		public virtual apt.AptPosition getPosition(AptObjectImpl aptObj)
		{
			var sciObj = (SciObject) aptObj.getUnderlyingObject();
			if (aptObj is apt.AptClass)
			{
				var c = (apt.AptClass) aptObj;
				// A class with class parts takes its position from the first part, so the part
				// array is expected to be non-empty.
				if (c.getClassParts() != null)
				{
					sciObj = (SciObject) c.getClassParts()[0].getUnderlyingObject();
				}
			}
			if ((aptObj is apt.AptPackage) && (sciObj is SciNamespace))
			{
				sciObj = getSingleNamespaceDeclaration((SciNamespace) sciObj);
			}
			// A missing underlying object is reported only for wrappers whose Kind is non-zero.
			if (sciObj == null)
			{
				if (aptObj.Kind != 0)
				{
					this.converter.error("Object '" + aptObj.GetType().FullName + "' doesn't have UnderlyingObject.");
				}
				return null;
			}
			SciTextPositions pos = sciObj.Positions;
			if (pos.Equals(SciTextPositions.NULL))
			{
				// A parameter without its own positions borrows its owner's.
				if (sciObj is SciParameter)
				{
					SciObject owner = ((SciParameter) sciObj).Owner;
					pos = owner.Positions;
				}
				if (pos.Equals(SciTextPositions.NULL))
				{
					// Namespaces commonly lack positions, so they are not reported.
					if (!(sciObj is SciNamespace))
					{
						this.converter.error("Cannot get object positions:'" + this.converter.sciObjectToString(sciObj) + "'");
					}
				}
			}
			SciFile file = null;
			String lang = sciObj.Language;
			// MSIL objects and objects whose file comes from a Library project get no file.
			if (!"msil".Equals(lang))
			{
				if (sciObj is SciFile)
				{
					file = (SciFile) sciObj;
				}
				else
				{
					file = sciObj.ContainingFile;
				}
				if (file != null)
				{
					if (!isSource(file))
					{
						file = null;
					}
				}
			}
			// Missing positions are reported here only for objects in a source file.
			if (pos.Equals(SciTextPositions.NULL) && file != null)
			{
				errorPositionsMessage(aptObj, sciObj, "Null");
			}
			// The nearest declaration scope is preferred; the file's compilation unit is used only
			// when there is none.
			apt.AptDeclaration scope = getTopScope(aptObj);
			if (scope == null && file != null)
			{
				scope = (apt.AptCompilationUnit) this.converter.Context.findDeclaration(file);
			}
			if (!pos.Equals(SciTextPositions.NULL))
			{
				return new AptPositionImpl(scope, file, pos.StartOffset, pos.EndOffset, linesCache);
			}
			else
			{
				// Objects still without positions get an empty 0-0 range.
				return new AptPositionImpl(scope, file, 0, 0, linesCache);
			}
		}

		/// <summary>
		/// The derived position shares the same line cache.
		/// </summary>
		public virtual apt.AptPosition createPosition(apt.AptPosition pos, int startOffset, int endOffset)
		{
			return new AptPositionImpl(pos, startOffset, endOffset, linesCache);
		}

		/// <summary>
		/// Describes the object in an error by its text; when the text is null, empty or the
		/// placeholder, the description falls back to the object and its parent, then to the Apt
		/// kind alone.
		/// </summary>
		private void errorPositionsMessage(AptObjectImpl aptObj, SciObject sciObj, String prefix)
		{
			String textRepresentation = sciObj.GetText();
			if (textRepresentation != null && textRepresentation.Length > 0 && !textRepresentation.Equals("<<no text available>>"))
			{
				this.converter.error(prefix + " object positions:'" + textRepresentation + "'");
			}
			else
			{
				apt.AptObject parent = aptObj.getParent();
				if (parent != null)
				{
					SciObject parentSci = (SciObject) parent.getUnderlyingObject();
					this.converter.error(prefix + " object positions: '" + this.converter.sciObjectToString(sciObj) + "' with parent: '" + this.converter.sciObjectToString(parentSci) + "'");
				}
				else
				{
					this.converter.error(prefix + " object positions AptKind=" + this.converter.kingToString(aptObj));
				}
			}
		}

		/// <summary>
		/// Walks up the parents and remembers the innermost declaration in the current unbroken run
		/// of declaration kinds; any other kind clears it. For statement, method, class,
		/// compilation unit the result is the method. With no declaration in the last run the unit
		/// or package itself is returned.
		/// </summary>
		private static apt.AptDeclaration getTopScope(apt.AptObject aptObj)
		{
			apt.AptDeclaration scope = null;
			for (apt.AptObject ancestor = aptObj; ancestor != null; ancestor = ancestor.getParent())
			{
				switch (ancestor.Kind)
				{
					case apt.AptObject_Fields.COMPILATION_UNIT:
					case apt.AptObject_Fields.PACKAGE_DECLARATION:
					case apt.AptObject_Fields.MODULE_DECLARATION:
						if (scope == null)
						{
							return (apt.AptDeclaration) ancestor;
						}
						return scope;
					case apt.AptObject_Fields.CLASS_DECLARATION:
					case apt.AptObject_Fields.INTERFACE_DECLARATION:
					case apt.AptObject_Fields.STRUCT_DECLARATION:
					case apt.AptObject_Fields.FIELD_DECLARATION:
					case apt.AptObject_Fields.ENUM_DECLARATION:
					case apt.AptObject_Fields.EVENT_DECLARATION:
					case apt.AptObject_Fields.METHOD_DECLARATION:
					case apt.AptObject_Fields.PROPERTY_DECLARATION:
					case apt.AptObject_Fields.CONSTRUCTOR_DECLARATION:
					case apt.AptObject_Fields.DESTRUCTOR_DECLARATION:
					case apt.AptObject_Fields.DELEGATE_DECLARATION:
					case apt.AptObject_Fields.CLASS_INITIALIZER_DECLARATION:
					case apt.AptObject_Fields.CLASS_PART_DECLARATION:
						if (scope == null)
						{
							scope = (apt.AptDeclaration) ancestor;
						}
						break;
					default:
						scope = null;
						break;
				}
			}
			// If no unit, package or module ancestor is reached, the result is whatever the final
			// run left, possibly null.
			return scope;
		}

		/// <summary>
		/// Maps the Sci language name to an Apt language constant: -1 when there is no underlying
		/// object or language, 0 for a name not listed.
		/// </summary>
		public virtual int getLanguage(AptObjectImpl aptObj)
		{
			var sciObj = (SciObject) aptObj.getUnderlyingObject();
			if (sciObj == null)
			{
				return - 1;
			}
			String l = sciObj.Language;
			if (l == null)
			{
				return - 1;
			}
			else if ("java".Equals(l))
			{
				return apt.AptConstants_Fields.JAVA;
			}
			else if ("csharp".Equals(l))
			{
				return apt.AptConstants_Fields.CSHARP;
			}
			else if ("msil".Equals(l))
			{
				return apt.AptConstants_Fields.MSIL;
			}
			else if ("vbnet".Equals(l))
			{
				return apt.AptConstants_Fields.VBNET;
			}
			else if ("delphi".Equals(l))
			{
				return apt.AptConstants_Fields.DELPHI;
			}
			else if ("cpp".Equals(l))
			{
				return apt.AptConstants_Fields.CPP;
			}
			return 0;
		}

		/// <summary>
		/// The method stays current on the context for the whole body conversion, and the finally
		/// block keeps push and pop paired even on failure.
		/// </summary>
		public virtual apt.AptCompoundStatement getMethodBody(AptMethodImpl method)
		{
			this.converter.Context.pushMethod(method);
			try
			{
				return getSafeMethodBody(method);
			}
			finally
			{
				this.converter.Context.popMethod();
			}
		}

		private apt.AptCompoundStatement getSafeMethodBody(AptMethodImpl method)
		{
			ProcessMonitor p = StaticAnalyzer.Instance.JobControl;
			if (p != null)
			{
				// Reports progress and gives up with null once the job has been cancelled.
				p.update(0.0);
				if (p.Canceled)
				{
					return null;
				}
			}
			var meth = (SciObject) method.getUnderlyingObject();
			// Only routines have bodies; anything else, or a routine without one, gives null.
			SciCodeBlock block = meth is SciRoutine?((SciRoutine) meth).Body:null;
			if (block == null)
			{
				return null;
			}
			lockSciDeepObject(block);
			// Labels are scoped to this body: pushed before conversion and popped in the finally
			// block.
			this.converter.Context.pushLabels();
			if (IConverter_Fields.TRACE_BODY)
				this.converter.debug("Convert body " + method.QualifiedName);
			try
			{
				// The converted body is attached under its method and its tree is built before it
				// is returned.
				apt.AptCompoundStatement s = this.converter.convertMethodBody(block);
				((AptObjectImpl) s).setParent(method);
				((AptObjectImpl) s).buildTree();
				return s;
			}
			finally
			{
				if (IConverter_Fields.TRACE_BODY)
					this.converter.debug("DONE");
				this.converter.Context.popLabels();
			}
		}

		public virtual bool needCache()
		{
			// Always false for this accessor.
			return false;
		}

		/// <summary>
		/// Returns false, after clearing the initializer, only for a C++ variable under a C++
		/// helper whose initial value exists but yields null text; every other variable returns
		/// true.
		/// </summary>
		public static bool hasVariableInitializer(apt.AptVariable aptVariable)
		{
			var sciVariable = (SciVariable) aptVariable.getUnderlyingObject();
			if ("cpp".Equals(sciVariable.Language))
			{
				SciLanguageHelper h = sciVariable.Project.GetLanguageHelper();
				if (h is SciCppHelper)
				{
					// workaround for cbuilder5 string
					if (sciVariable.InitialValue != null && sciVariable.InitialValue.GetText() == null)
					{
						// for string	cb_name("-")      { };
						// set Init null
						((AptVariableImpl) aptVariable).setInitializer(null, null);
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Gives every enum constant an integer literal of type Long. A constant with an
		/// initializer that evaluates uses that value, and any other constant takes the previous
		/// value plus one, starting from -1. For constants A, B = 10, C the values are 0, 10 and
		/// 11.
		/// </summary>
		private void processEnumConstant(apt.AptEnum en)
		{
			apt.AptVariable[] vars = en.Constants;
			long varValue = - 1;
			for (int i = 0; i < vars.Length; i++)
			{
				var var = (AptVariableImpl) vars[i];
				// Converts the constant's own initializer first so there is an expression to
				// evaluate.
				VariableInitializerInternal = var;
				apt.AptExpression initv = var.InitValue;
				if (initv != null)
				{
					try
					{
						varValue = AptRangeTypeImpl.evaluateExpression(initv);
					}
					catch (Exception x)
					{
						if (ErrorLog.debug)
						{
							if (ErrorLog.debug)
							{
								this.converter.error("Init value of enum field " + var.QualifiedName + " cannot be evalueted '" + this.converter.sciObjectToString((SciObject) initv.getUnderlyingObject()) + "'");
								ErrorLog.log(ErrorLog.WARN, x);
							}
							ErrorLog.log(ErrorLog.WARN, x);
						}
						// When evaluation throws, varValue still holds the previous value, so the
						// constant gets previous plus one.
						varValue++;
					}
				}
				else
				{
					varValue++;
				}
				// The literal replaces the converted initializer and keeps the variable's text and
				// underlying object.
				AptExpressionImpl e = new AptLiteralExpressionImpl(apt.AptConstants_Fields.INTEGER_LITERAL, var.getUnderlyingObject(), AptTypeImpl.Long, varValue, var.Text);
				var.setInitializer(e, null);
				e.setParent(var);
				e.buildTree();
			}
		}

		/// <summary>
		/// Returns a C++ member variable's separate definition when that definition is itself a
		/// variable; otherwise, or when reading it throws (which is logged), returns null.
		/// </summary>
		private SciVariable getDefinition(SciVariable sciVariable)
		{
			// The definition is only looked up for C++ source code.
			if (sciVariable is SciMember && "cpp".Equals(sciVariable.Language))
			{
				SciMemberDefinition def = null;
				try
				{
					SciLanguageHelper h = sciVariable.Project.GetLanguageHelper();
					def = ((SciMember) sciVariable).Definition;
				}
				catch (Exception sciEx)
				{
					this.converter.error(Util.wrapException(sciEx));
					return null;
				}
				if (def is SciVariable)
				{
					return (SciVariable) def;
				}
			}
			return null;
		}

		/// <summary>
		/// Builds the assignment "variable = implicitly cast initial value". Fields use field
		/// access and other variables use variable access, and the result is parented under the
		/// variable.
		/// </summary>
		private AptExpressionImpl generateInitializer(int kind, SciVariable sciVariable, apt.AptVariable aptVariable, apt.AptType aptVarType, apt.AptExpression aptInitValue)
		{
			int k = kind == apt.AptConstants_Fields.FIELD?com.elrevia.sapient.apt.AptConstants_Fields.FIELD_ACCESS:com.elrevia.sapient.apt.AptConstants_Fields.VARIABLE_ACCESS;
			// The reference is created unbound and then pointed at the Apt variable once the
			// access expression exists.
			AptVariableReference varref = this.converter.ReferenceFactory.localVariableReferenceFactory(null);
			AptExpressionImpl store = new AptAssignmentExpressionImpl(apt.AptConstants_Fields.ASSIGN_EXPRESSION, sciVariable, aptVarType, new AptVariableAccessExpressionImpl(k, sciVariable, aptVarType, null, varref), this.converter.implicitCast(aptVarType, aptInitValue), false);
			((ReferenceFactory.AptLocalVariableReferenceImpl) varref).var = aptVariable;
			store.setParent(aptVariable);
			store.buildTree();
			return store;
		}

		/// <summary>
		/// Keeps a deep Sci object reachable according to the hold mode: weakly through MyReference
		/// in soft mode, strongly in hard mode, and not at all otherwise.
		/// </summary>
		private void lockSciDeepObject(SciObject deepObject)
		{
			if (myHoldDeep == IConverterConstants.HoldSoftDeep)
			{
				mySciDeepObject.Add(new MyReference(deepObject));
			}
			else if (myHoldDeep == IConverterConstants.HoldHardDeep)
			{
				mySciDeepObject.Add(deepObject);
			}
		}

		/// <summary>
		/// Delegates to the converter context's cleanup with true; this accessor's own sets and
		/// caches are left untouched.
		/// </summary>
		public virtual void cleanDeep()
		{
			this.converter.Context.cleanup(true);
		}

		/// <summary>
		/// Drops held deep objects and method bodies, and resets the package set so Packages
		/// rebuilds it on next use.
		/// </summary>
		public virtual void cleanup()
		{
			methodBodies.Clear();
			mySciDeepObject.Clear();
			myPackages = null;
		}

        
		/// <summary>
		/// Weak reference that records its referent's hash at creation, so its hash stays the same
		/// after the referent is collected.
		/// </summary>
		private class MyReference : WeakReference 
		{
            public int hashCode_Renamed_Field;
			
			public MyReference(object referent) : base(referent)
			{
				hashCode_Renamed_Field = referent.GetHashCode();
			}
			
			/// <summary>
			/// Two references are equal when their targets are equal, or when both targets have
			/// been collected.
			/// </summary>
			public bool equals(object obj)
			{
				if (!(obj is MyReference))
					return false;
				object o1 = Target;
				object o2 = ((MyReference) obj).Target;
				if (o1 == null)
					return o2 == null;
				return o1.Equals(o2);
			}
			
			public int hashCode()
			{
				return hashCode_Renamed_Field;
			}
			
			public String toString()
			{
				object o1 = Target;
				if (o1 == null)
					return "[hashCode=" + hashCode_Renamed_Field + "] <referent was garbage collected>";
				return "[hashCode=" + hashCode_Renamed_Field + "] " + o1.ToString();
			}
		}
	}
}
