/*
 * Converts a parsed SCI source model into the APT object model: models, compilation units,
 * classes, enums, methods, properties, events, delegates, variables, packages and imports. Most
 * conversions first look the SCI object up in the shared Context and return the APT object stored
 * there; otherwise they build one and register it, so repeated requests for the same SCI object
 * return the same APT object. Statement, expression and type conversion go to helper converters
 * that are given this instance so they can call back into it. Class conversion runs inside a
 * guarded runner, so a failure yields null. convertModel should run before member conversions
 * because it fills the exception list that methods and accessors receive.
 */
using com.elrevia.sapient.core.misc;
using com.elrevia.sapient.internals.apt;
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.converter.sci
{
	using AptAttribute = com.elrevia.sapient.apt.AptAttribute;
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptClassPart = com.elrevia.sapient.apt.AptClassPart;
	using AptCompilationUnit = com.elrevia.sapient.apt.AptCompilationUnit;
	using AptCompoundStatement = com.elrevia.sapient.apt.AptCompoundStatement;
	using AptConstructorInvocationExpression = com.elrevia.sapient.apt.AptConstructorInvocationExpression;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptEnum = com.elrevia.sapient.apt.AptEnum;
	using AptEvent = com.elrevia.sapient.apt.AptEvent;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptImport = com.elrevia.sapient.apt.AptImport;
	using AptInheritance = com.elrevia.sapient.apt.AptInheritance;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptModel = com.elrevia.sapient.apt.AptModel;
	using AptPackage = com.elrevia.sapient.apt.AptPackage;
	using AptProperty = com.elrevia.sapient.apt.AptProperty;
	using AptRangeExpression = com.elrevia.sapient.apt.AptRangeExpression;
	using AptStatement = com.elrevia.sapient.apt.AptStatement;
	using AptTemplate = com.elrevia.sapient.apt.AptTemplate;
	using AptTemplateParameter = com.elrevia.sapient.apt.AptTemplateParameter;
	using AptTemplateParameterConstraint = com.elrevia.sapient.apt.AptTemplateParameterConstraint;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using ErrorLog = com.elrevia.sapient.util.ErrorLog;
	using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;
	using SafeArrayList = com.elrevia.sapient.util.SafeArrayList;
	using Util = com.elrevia.sapient.util.Util;

	/// <summary> A class that does the work for converting SCI to APT.
	/// 
	/// </summary>

	public class SciToApt : Support, IConverter
	{
		/// <returns> myContext </returns>
		public Context Context
		{
			get
			{
				return myContext;
			}

		}
		/// <returns> myReferenceFactory </returns>
		public ReferenceFactory ReferenceFactory
		{
			get
			{
				return myReferenceFactory;
			}

		}
		/// <summary>
		/// Shared zero-length arrays given to every APT object built with no attributes, parameters
		/// or arguments. getAttributes and convertOperands return these same instances rather than
		/// allocating new ones.
		/// </summary>
		private static readonly AptAttribute[] EMPTY_ATTRIBUTE_SET = new AptAttribute[0];
		private static readonly AptVariable[] EMPTY_PARAMS_SET = new AptVariable[0];
		private static readonly AptExpression[] EMPTY_ARGS_SET = new AptExpression[0];
		private SciSourceAccessor sourceAccessor;
		private TypeConverter myTypeConverter;
		private SciModel sciModel;
		/// <summary>
		/// Projects already searched for the current using or uses directive. addImports replaces
		/// it with a fresh set before each directive, and resolveDirective adds each project it
		/// visits, so it does not visit a project twice when dependencies loop.
		/// </summary>
		private Hashset processedProjects;

		private Context myContext;
		private ReferenceFactory myReferenceFactory;
		private ExpressionConverter myExpressionConverter;
		private StatementConverter myStatementConverter;
		/// <summary>
		/// Throw list given to every method, delegate, initializer and accessor built here.
		/// convertModel sets it to either an empty array or a one-element array referring to
		/// System.Exception.
		/// </summary>
		private AptClassReference[] anyExceptionSet;

		/// <summary>
		/// Builds the context first, then the source accessor, the reference factory and the three
		/// helper converters, each of which is given this instance. translateStdFunction reaches
		/// only the Context and holdDeep only the source accessor. The reference factory's language
		/// is taken from the given project.
		/// </summary>
		public SciToApt(SciModel model, SciProject project, bool translateStdFunction, int holdDeep)
		{
			sciModel = model;
			myContext = new Context(translateStdFunction);
			sourceAccessor = new SciSourceAccessor(this, sciModel, holdDeep);
			myReferenceFactory = new ReferenceFactory(this, LanguageConverter.getAptLanguage(project.Language));
			myExpressionConverter = new ExpressionConverter(this, sourceAccessor);
			myStatementConverter = new StatementConverter(this, sourceAccessor);
			myTypeConverter = new TypeConverter(this, sourceAccessor);
		}

		/// <summary>
		/// Releases state in a fixed order: the source accessor first, then the context and the
		/// processed-project set, and the reference factory's singleton last.
		/// </summary>
		public void cleanup()
		{
			sourceAccessor.cleanup();
			Context.cleanup(false);
			myContext = null;
			processedProjects = null;
			if (IConverter_Fields.TRACE_CLEAN)
				debug("After Clean\n" + Context.traceGlobalMap());
			myReferenceFactory.DisposeSingleton();
		}

		/// <summary>
		/// Lookup by fully qualified name goes to the source accessor.
		/// </summary>
		public SciClass findKnownClass(System.String fqn)
		{
			return sourceAccessor.findKnownClass(fqn);
		}

		//** model related **::

		public AptModel convertModel()
		{
			// A model is converted once per SciModel. A second call returns the cached model and
			// does not recompute the exception list.
			AptModel existedModel = Context.findModel(sciModel);
			if (existedModel != null)
				return existedModel;

			AptModel aptModel = new AptModelImpl(sourceAccessor);
			Context.putModel(sciModel, aptModel);

			// Find System.Exception if presented in sci model
			SciClass exception = null;
			// Only the first project whose language is msil is searched. The loop breaks after
			// that project whether or not System.Exception was found, so a later msil project is
			// never consulted.
			foreach (SciProject p in sciModel.Projects())
			{
				if ("msil".Equals(p.Language))
				{
					exception = p.FindClass("System.Exception");
					break;
				}
			}
			// With a match, anyExceptionSet becomes a single class reference. With no msil project
			// or no match it becomes a zero-length array, so throw lists are never null once this
			// has run.
			anyExceptionSet = null == exception ? new AptClassReference[]{} : new AptClassReference[]{ReferenceFactory.classReferenceFactory(exception)};
		    return aptModel;
		}

		//** file related **::

		public AptCompilationUnit convertCompilationUnit(SciFile sciFile)
		{
			// Compilation units are cached in Context, keyed by the SciFile. The cast assumes that
			// whatever is stored for a file is a compilation unit.
			AptCompilationUnit existedFile = (AptCompilationUnit) Context.findDeclaration(sciFile);
			if (existedFile != null)
				return existedFile;

			if (IConverter_Fields.TRACE_FILE)
				debug("Convert file " + sciFile.QualifiedName + " class= hash=" + sciFile.GetHashCode());
			try
			{
				// Imports are gathered before members. v2 holds the imports and v holds the
				// top-level declarations. Each file gets a fresh duplicate-tracking set, so a
				// class met through several parts in this file is added only once.
				SafeArrayList v2 = new SafeArrayList();
				addImports(v2, sciFile);
				SafeArrayList v = new SafeArrayList();
				getDeclarationsFromScope(sciFile, v, new Hashset());
				AptDeclaration[] memberss = (AptDeclaration[]) v.toArray(new AptDeclaration[v.size()]);
				AptImport[] imports = (AptImport[]) v2.toArray(new AptImport[v2.size()]);
				// The unit is built only after imports and members are ready. Its members are
				// attached after construction through setMembers, and then the unit is registered.
				existedFile = new AptCompilationUnitImpl(sciFile, getAttributes(sciFile), imports, true);
				((AptCompilationUnitImpl)existedFile).setMembers(memberss);
				Context.putDeclaration(sciFile, existedFile);
			}
			finally
			{
				if (IConverter_Fields.TRACE_FILE)
					debug("DONE");
			}
			return existedFile;
		}

		//** class related **::

		public AptClass convertClass(SciClass sciClass)
		{
			// Null input returns null. A class already in the Context is returned directly,
			// including a class registered partway through its own conversion.
			if (sciClass == null)
				return null;

			AptClassImpl existedClass = (AptClassImpl) Context.findDeclaration(sciClass);
			// We've already been here and done the work
			if (null != existedClass)
				return existedClass;

			// The work runs inside Util.safeRun through ClassLauncher, so an exception thrown
			// anywhere in class conversion is caught. The caller then gets null, and the error is
			// logged only when ErrorLog.debug is set.
			SciToApt.ClassLauncher launcher = new SciToApt.ClassLauncher(this, sciClass);
			System.Exception exc = Util.safeRun(launcher);
			if (null != exc)
			{
				if (ErrorLog.debug)
				{
					ErrorLog.log(1, "Error in class convertion", exc);
				}
				return null;
			}
			else
				return launcher.Result;
		}

		/// <summary>
		/// Adapter that lets Util.safeRun execute safeConvertClass. Run stores the converted class
		/// and Result reads it back afterwards. If Run throws, Result stays null.
		/// </summary>
		private class ClassLauncher : com.elrevia.sapient.util.IThreadRunnable
		{
			public AptClass Result
			{
				get
				{
					return aptClass;
				}

			}
			private SciToApt myConverter;
			private SciClass sciClass;
			private AptClass aptClass;

			internal ClassLauncher(SciToApt converter, SciClass sciClass)
			{
				myConverter = converter;
				this.sciClass = sciClass;
			}

			public void Run()
			{
				aptClass = myConverter.safeConvertClass(sciClass);
			}
		}

		private AptClass safeConvertClass(SciClass sciClass)
		{
			// The numeric kind passed to AptClassImpl is chosen from the SCI element kind.
			// Interfaces, structures, unions, classes, modules and the two header kinds map to
			// fixed values, and a Delphi structure gets a different value from other structures.
			// Enumeration headers yield null without an error, and any other kind logs an error
			// and yields null.
			int kind;
			// Determine kind of AptClass
			switch (sciClass.Kind)
			{
				case SciElementKind.INTERFACE:
					kind = 302;
					break;
				case SciElementKind.STRUCTURE:
					// DELPHI RECORD AS CLASS IN CPP
					if ("delphi".Equals(sciClass.Language))
					{
						kind = 303;
					}
					else
					{
						kind = 301;
					}
					break;
				case SciElementKind.UNION:
					kind = 301;
					break;
				case SciElementKind.CLASS:
				case SciElementKind.MODULE:
					kind = 301;
					break;
				case SciElementKind.STRUCTUREHEADER:
					kind = 315;
					break;
				case SciElementKind.UNIONHEADER:
					kind = 315;
					break;
				case SciElementKind.ENUMERATIONHEADER:
					return null;   // These don't exist in any language we care about at the moment
				default:
					error("Unsupported SCI class kind: " + sciObjectToString(sciClass));
					return null;
			}

			if (IConverter_Fields.TRACE_CLASS)
				debug("Convert class " + sciClass.QualifiedName + " class= hash=" + sciClass.GetHashCode());
			try
			{
				// v collects class references to every resolved base, plus any implicit base added
				// below. For C++, each resolved base also becomes an AptInheritance with its own
				// modifiers in inheritanceList. For other languages, the last non-interface base
				// seen becomes superSci, so with two class bases the later one wins.
				SafeArrayList v = new SafeArrayList();
				SafeArrayList inheritanceList = null;
				SciClass superSci = null;
				// Process the list of base classes and base interfaces
				foreach (SciInheritance sciInheritance in sciClass.Inheritances)
				{
					// Typedef aliases are followed to the real declaration first. An unresolved
					// reference, or one that is not a class, logs an error and skips that base,
					// which leaves it out of every list.
					SciElement found = getTrueDeclaration(sciInheritance.ReferencedElement);
					if (found == null)
					{
						error("SciInheritance cannot gets referenced element: " + sciInheritance.ReferenceText);
						continue;
					}
					if (!(found is SciClass))
					{
						error("SciInheritance gets non SciClass as element:" + found.QualifiedName);
						continue;
					}

					SciClass sciClassFound = (SciClass)found;
					if ("cpp".Equals(sciClass.Language))
					{
						// Put in different lists
						if (inheritanceList == null)
						{
							inheritanceList = new SafeArrayList();
						}
						inheritanceList.add(new AptInheritanceImpl(sciInheritance, getModifiers(sciInheritance), ReferenceFactory.classReferenceFactory(sciClassFound)));
					}
					else
					{
						if (!(sciClassFound.Kind == SciElementKind.INTERFACE))
						{
							superSci = sciClassFound;
						}
					}
					// Put into the hierarchy
					Hashset hierarchySet = Context.getClassHierarchy(sciClassFound);
					if (hierarchySet == null)
					{
						hierarchySet = new Hashset();
						Context.putClassHierarchy(sciClassFound, hierarchySet);
					}
					hierarchySet.Add(sciClass);
					// In case of template instantiation
					if (sciClassFound is SciTemplateInstantiation)
					{
						SciTemplate instTempl = ((SciTemplateInstantiation) sciClassFound).InstantiatedTemplate;
						if (instTempl is SciClass)
						{
							hierarchySet = Context.getClassHierarchy((SciClass)instTempl);
							if (hierarchySet == null)
							{
								hierarchySet = new Hashset();
								Context.putClassHierarchy((SciClass)instTempl, hierarchySet);
							}
							hierarchySet.Add(sciClass);
						}
					}
					v.add(ReferenceFactory.classReferenceFactory(sciClassFound));
				}
				// When no class base was found and the class is neither an interface nor a union
				// header, the source accessor's object class becomes the implicit base, unless it
				// is this class itself. C++ classes always reach this check, because only other
				// languages set superSci in the loop above.
				if (!(sciClass.Kind == SciElementKind.INTERFACE || sciClass.Kind == SciElementKind.UNIONHEADER || superSci != null))
				{
					SciClass knownSuper = sourceAccessor.GetObjectClass(sciClass);
					if (knownSuper != null && !knownSuper.Equals(sciClass))
						superSci = knownSuper;
					if (superSci != null)
					{
						Hashset hierarchySet = Context.getClassHierarchy(superSci);
						if (hierarchySet == null)
						{
							hierarchySet = new Hashset();
							Context.putClassHierarchy(superSci, hierarchySet);
						}
						hierarchySet.Add(sciClass);

						// In case of template instantiation
						if (superSci is SciTemplateInstantiation)
						{
							SciTemplate instTempl = ((SciTemplateInstantiation) superSci).InstantiatedTemplate;
							if (instTempl is SciClass)
							{
								hierarchySet = Context.getClassHierarchy((SciClass)instTempl);
								if (hierarchySet == null)
								{
									hierarchySet = new Hashset();
									Context.putClassHierarchy((SciClass)instTempl, hierarchySet);
								}
								hierarchySet.Add(sciClass);
							}
						}
						// The implicit base goes into the same reference list as the explicit
						// bases.
						v.add(ReferenceFactory.classReferenceFactory(superSci));
					}
				}
				AptClassReference[] inheritances = (AptClassReference[]) v.toArray(new AptClassReference[v.size()]);
				AptClassImpl aptClass;
				// A C++ class with at least one resolved base uses the constructor that takes
				// AptInheritance entries. All other classes pass the single superclass reference,
				// or null when there is none.
				if (inheritanceList != null)
				{
					aptClass = new AptClassImpl(kind, sciClass, getAttributes(sciClass), getModifiers(sciClass), (AptInheritance[])inheritanceList.toArray(new AptInheritance[inheritanceList.size()]), inheritances);
				}
				else
				{
					aptClass = new AptClassImpl(kind, sciClass, getAttributes(sciClass), getModifiers(sciClass), (superSci != null ? ReferenceFactory.classReferenceFactory(superSci) : null), inheritances);
				}
				// The class is registered before its members, templates, friends and class parts
				// are filled in. Any conversion reached from these steps that asks for this same
				// SCI class therefore gets this object instead of converting the class again.
				Context.putDeclaration(sciClass, aptClass);
				aptClass.setMembers(ReferenceFactory.membersReferenceFactory(sciClass));
				if (sciClass is SciTemplate)
					convertTemplate(aptClass, (SciTemplate) sciClass);
				if (sciClass is SciTemplateInstantiation)
					convertTemplateInstantiation(aptClass, (SciTemplateInstantiation) sciClass);

				// Cpp friend class list
				if ("cpp".Equals(sciClass.Language))
				{
					// C++ friend classes come from the C++ language helper and are stored as class
					// references. The friend list is set even when it is empty.
					SciCppHelper cppHelper = (SciCppHelper)sciModel.GetLanguageHelper(sciClass.Language);
					SafeArrayList v2 = new SafeArrayList();
					foreach (SciClass cppFriendClass in cppHelper.friendClasses(sciClass))
					{
						v2.add(ReferenceFactory.classReferenceFactory(cppFriendClass));
					}
					aptClass.setFriends((AptClassReference[]) v2.toArray(new AptClassReference[v2.size()]));
				}

				//Handle ClassParts
				AptClassPart[] aptClassParts = getClassParts(sciClass);
				// More than one part means the class is split, and all parts are kept. Exactly one
				// part is the class itself, so only its attributes are copied. A null part list
				// leaves the class unchanged.
				if (aptClassParts != null)
				{
					//if only 1 class part then its just the class itself
					if (aptClassParts.Length > 1)
						aptClass.setClassParts(aptClassParts);
					else if (aptClassParts.Length == 1)
						aptClass.setAttributes(aptClassParts[0].getAttributes());
				}

				// A Delphi class helper converts the class it extends and attaches its own members
				// to that class as HelperMembers. The helper is still converted as a class in its
				// own right.
				if ("delphi".Equals(sciClass.Language) && sciClass.SciProperties[SciProperty.CLASSHELPER])
				{
					SciDelphiHelper helper = (SciDelphiHelper)sciModel.GetLanguageHelper("delphi");
					SciClass sciBaseClass = helper.GetBaseClassForHelper(sciClass);
					AptClassImpl baseClass = (AptClassImpl)convertClass(sciBaseClass);
					baseClass.HelperMembers = ReferenceFactory.membersReferenceFactory(sciClass);
				}
				// Delphi classes from library projects are flagged. convertEnum flags enums the
				// same way.
				if ("delphi".Equals(sciClass.Language) && sciClass.Project.Kind == SciProjectKind.LIBRARY)
				{
					aptClass.IsLibrary = true;
				}
				return aptClass;
			}
			finally
			{
				if (IConverter_Fields.TRACE_CLASS)
					debug("DONE");
			}
		}

		/// <summary>
		/// Wraps each SCI class part in a class-part declaration with index 0. It returns null when
		/// the class has no part list and an empty array when the list is empty.
		/// </summary>
		private AptClassPart[] getClassParts(SciClass cls)
		{
			System.Collections.Generic.List<SciClassPart> parts = cls.Parts;
			if (parts != null)
			{
				SafeArrayList partList = new SafeArrayList();
				foreach (SciClassPart part in parts)
				{
					partList.add(new AptClassPartImpl(com.elrevia.sapient.apt.AptObject_Fields.CLASS_PART_DECLARATION, part, getAttributes(part), 0));
				}

				return (AptClassPart[])partList.toArray(new AptClassPart[partList.size()]);
			}
			return null;
		}

		//** template and template parameter and template constraint related **::

		public AptTemplateParameter convertTemplateParameter(int kind, SciTemplateNonSpecializedParameter parameter, AptTemplateParameterConstraint[] constraints)
		{
			// Template parameters are cached. On a later call for a parameter that is already
			// converted, the constraints passed in are ignored and the first result is returned.
			AptTemplateParameter templRes = (AptTemplateParameter) myContext.findDeclaration(parameter);
			if (templRes == null)
			{
				templRes = new AptTemplateParameterImpl(kind, parameter, constraints);
				myContext.putDeclaration(parameter, templRes);
			}
			return templRes;
		}

		/// <summary>
		/// Returns the first constraint whose parameter equals the given one or has the same name,
		/// so a constraint held on a different parameter object with the same name still matches.
		/// It returns null when the template has no constraint list or nothing matches.
		/// </summary>
		private static SciTemplateParameterConstraint findConstraint(SciTemplate template, SciTemplateNonSpecializedParameter parameter)
		{
			SciTemplateParameterConstraintsList parsList = template.Constraints;
			if (parsList != null)
			{
				System.Collections.IEnumerator en = parsList.Constraints.GetEnumerator();
				while (en.MoveNext())
				{
					SciTemplateParameterConstraint constraint = (SciTemplateParameterConstraint) en.Current;
					SciTemplateNonSpecializedParameter templPar = constraint.TemplateParameter;

					if (parameter.Equals(templPar) || parameter.Name.Equals(templPar.Name))
					{
						return constraint;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Each constraint item becomes one APT constraint, with its kind constant chosen from the
		/// item kind as the switch maps it. Only expression items carry a reference to the
		/// referenced element; the others pass null. Items of other kinds are skipped. With no
		/// constraint or no items, a new empty array is returned.
		/// </summary>
		private AptTemplateParameterConstraint[] convertConstraint(SciTemplate template, SciTemplateNonSpecializedParameter parameter)
		{
			SciTemplateParameterConstraint constraint = findConstraint(template, parameter);
			if (constraint != null)
			{
				System.Collections.IEnumerable items = constraint.ConstraintItems;
				if (items != null)
				{
					SafeArrayList list = null;
					System.Collections.IEnumerator en = items.GetEnumerator();
					while (en.MoveNext())
					{
						SciTemplateConstraintItem item = (SciTemplateConstraintItem) en.Current;
						if (list == null)
						{
							list = new SafeArrayList();
						}
						switch (item.Kind)
						{
							case SciTemplateConstraintItemKind.EXTENDS:
								list.add(new AptTemplateParameterConstraintImpl(com.elrevia.sapient.apt.AptObject_Fields.NEW_CONSTRAINT, item, null));
								break;
							case SciTemplateConstraintItemKind.IMPLEMENTS:
								list.add(new AptTemplateParameterConstraintImpl(com.elrevia.sapient.apt.AptObject_Fields.STRUCT_CONSTRAINT, item, null));
								break;
							case SciTemplateConstraintItemKind.SUPER:
								list.add(new AptTemplateParameterConstraintImpl(com.elrevia.sapient.apt.AptObject_Fields.CLASS_CONSTRAINT, item, null));
								break;
							case SciTemplateConstraintItemKind.EXPRESSION:
								SciElement declaration = ((SciReference) item).ReferencedElement;

								list.add(new AptTemplateParameterConstraintImpl(com.elrevia.sapient.apt.AptObject_Fields.REFERENCE_CONSTRAINT, item, ReferenceFactory.elementReferenceFactory(declaration)));
								break;
						}
					}
					if (list != null)
					{
						return (AptTemplateParameterConstraint[]) list.toArray(new AptTemplateParameterConstraint[list.size()]);
					}
				}
			}
			return new AptTemplateParameterConstraint[0];
		}

		/// <summary>
		/// Converts the template's parameters in order, each with its own constraints, and stores
		/// them on the APT class or method. A template with no parameter list, or a target of any
		/// other type, gets nothing set.
		/// </summary>
		public void convertTemplate(AptTemplate aptTemplate, SciTemplate template)
		{
			SafeArrayList list = null;
			SciTemplateNonSpecializedParameterList parameterList = template.TemplateParameterList;

			if (parameterList != null)
			{
				list = new SafeArrayList();
				System.Collections.IEnumerator en = parameterList.Parameters.GetEnumerator();
				while (en.MoveNext())
				{
					SciTemplateNonSpecializedParameter param = (SciTemplateNonSpecializedParameter) en.Current;
					list.add(convertTemplateParameter(com.elrevia.sapient.apt.AptObject_Fields.GENERIC_PARAMETER_DECLARATION, param, convertConstraint(template, param)));
				}
			}

			if (list != null)
			{
				if (aptTemplate is AptClassImpl)
				{
					((AptClassImpl) aptTemplate).setTemplateParameters((AptTemplateParameter[]) list.toArray(new AptTemplateParameter[list.size()]));
				}
				else if (aptTemplate is AptMethodImpl)
				{
					((AptMethodImpl) aptTemplate).setTemplateParameters((AptTemplateParameter[]) list.toArray(new AptTemplateParameter[list.size()]));
				}
			}
		}

		/// <summary>
		/// Links an instantiation to its template only when the kinds agree: a class template to an
		/// APT class, or a function template to an APT method. Any other combination is left
		/// without a referenced template.
		/// </summary>
		public void convertTemplateInstantiation(AptTemplate aptTemplate, SciTemplateInstantiation template)
		{
			SciTemplate instTempl = template.InstantiatedTemplate;
			if (instTempl is SciClass)
			{
				if (aptTemplate is AptClassImpl)
				{
					((AptClassImpl) aptTemplate).setReferencedTemplate(myReferenceFactory.classReferenceFactory((SciClass) instTempl));
				}
			}
			else if (instTempl is SciFunction)
			{
				if (aptTemplate is AptMethodImpl)
				{
					((AptMethodImpl) aptTemplate).setReferencedTemplate(myReferenceFactory.methodReferenceFactory((SciFunction) instTempl));
				}
			}
		}

		/// <summary>
		/// Makes the same link for a template child instantiation, but only from a function to an
		/// APT method.
		/// </summary>
		public void convertTemplateChildInstantiation(AptTemplate aptTemplate, SciTemplateChildInstantiation template)
		{
			SciObject instTempl = template.InstantiatedObject;
			if (instTempl is SciFunction)
			{
				if (aptTemplate is AptMethodImpl)
				{
					((AptMethodImpl) aptTemplate).setReferencedTemplate(myReferenceFactory.methodReferenceFactory((SciFunction) instTempl));
				}
			}
		}

		//** property and accessor related::

		public SciMember getPropertyMember(SciAccessor acc)
		{
			// Only Delphi accessors get a backing member here, resolved by the Delphi helper of
			// the accessor's project. Other languages get null silently. A missing project or a
			// helper that is not the Delphi helper also gives null, and both log an error.
			if ("delphi".Equals(acc.Language))
			{
				SciProject prj = acc.Project;
				if (prj == null)
				{
					error("Cannot get project for Sci Accessor:" + acc.ToString());
					return null;
				}
				SciLanguageHelper helper = prj.GetLanguageHelper();
				if (!(helper is SciDelphiHelper))
				{
					error("Cannot get SciDelphiHelper for Sci Accessor:" + acc.ToString());
					return null;
				}
				else
				{
					return ((SciDelphiHelper)helper).GetAccessorMember(acc);
				}
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Builds a synthetic one-statement body and marks it pseudo. For a backing function it
		/// returns a call to that function. For a backing field, a getter returns the field and a
		/// setter assigns the accessor's first parameter to the field. Any other backing member, or
		/// a null delegate member, gives no body.
		/// </summary>
		private AptCompoundStatement getPseudoAccessorBody(SciMember sciMember, AptDeclaration myDelegateMember, SciAccessor ast, AptVariable[] accessorParams, bool isGetter)
		{
			if (myDelegateMember == null)
				return null;
			if (sciMember is SciFunction)
			{
				SciFunction sciMethod = (SciFunction) sciMember;
				AptMethodReference methodReference = ReferenceFactory.methodReferenceFactory(sciMethod);
				AptExpression[] args = new AptExpression[accessorParams.Length];
				// Each accessor parameter is passed through as a formal parameter access, in
				// order. A getter with parameters (i, j) backed by function f therefore becomes
				// return f(i, j).
				for (int i = 0; i < accessorParams.Length; ++i)
				{
					args[i] = new AptVariableAccessExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.FORMAL_PARAMETER_ACCESS_EXPRESSION, ast, accessorParams[i].getType(), null, ReferenceFactory.localVariableReferenceFactory(accessorParams[i]));
				}
				AptReturnStatementImpl returnStatementImpl = new AptReturnStatementImpl(ast, new AptMethodCallExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.METHOD_CALL_EXPRESSION, ast, ((AptMethod)myDelegateMember).ReturnType, null, methodReference, args));
				returnStatementImpl.setPseudo(true);
				return new AptCompoundStatementImpl(ast, new AptStatement[]{returnStatementImpl});
			}
			else if (sciMember is SciVariable)
			{
				AptVariableReference varReference = ReferenceFactory.variableReferenceFactory((SciVariable)sciMember);
				AptStatementImpl returnStatementImpl = null;
				if (isGetter)
					returnStatementImpl = new AptReturnStatementImpl(ast, new AptVariableAccessExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.FIELD_ACCESS_EXPRESSION, ast, ((AptMethod)myDelegateMember).ReturnType, null, varReference));
				else
					returnStatementImpl = new AptExpressionStatementImpl(ast, new AptAssignmentExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.ASSIGNMENT_EXPRESSION, ast, ((AptMethod)myDelegateMember).ReturnType, new AptVariableAccessExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.FIELD_ACCESS_EXPRESSION, ast, ((AptMethod)myDelegateMember).ReturnType, null, varReference), new AptVariableAccessExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.FORMAL_PARAMETER_ACCESS_EXPRESSION, ast, accessorParams[0].getType(), null, ReferenceFactory.localVariableReferenceFactory(accessorParams[0])), false));
				returnStatementImpl.setPseudo(true);
				return new AptCompoundStatementImpl(ast, new AptStatement[]{(AptStatementImpl)returnStatementImpl});
			}
			else
				return null;
		}

		/// <summary>
		/// Builds the property's parameter list, then one getter and one setter from its accessors.
		/// Each accessor is registered as it is built, and the property is registered last. If
		/// several accessors of the same kind exist, the last one processed is kept.
		/// </summary>
		public AptProperty convertProperty(SciCompoundMember sciProp)
		{
			if (sciProp == null)
				return null;
			AptProperty existed = (AptProperty) Context.findDeclaration(sciProp);
			if (existed != null)
				return existed;

			AptMethod get = null;
			AptMethod set = null;
			AptType proptype = convertType(sciProp.Type, sciProp);
			int modifs = getModifiers(sciProp);
			SafeArrayList v = new SafeArrayList();
			// Only indexed properties modeled as functions have parameters. They are numbered from
			// 0 and are shared by the getter, and by the setter as its leading entries.
			if (sciProp is SciFunction)
			{
				SciFunction functionSci = (SciFunction) sciProp;
				IEnumerator it = functionSci.ParameterList.Parameters.GetEnumerator();
				v = new SafeArrayList();
				int parameterIndex = 0;
				while (it.MoveNext())
				{
					SciParameter param = (SciParameter) it.Current;
					AptVariable aptVar = convertVariable(com.elrevia.sapient.apt.AptObject_Fields.FORMAL_PARAMETER_DECLARATION, param);
					((AptVariableImpl)aptVar).setParameterIndex(parameterIndex);
					v.add(aptVar);
					parameterIndex++;
				}
			}

			System.Collections.IEnumerator en = sciProp.Accessors.GetEnumerator();
			while (en.MoveNext())
			{
				SciAccessor acc = (SciAccessor)en.Current;
				switch (acc.Kind)
				{
					case SciElementKind.GETTER:
						// A Delphi property whose read clause names a function reuses that
						// converted method as the getter. A field, or a missing member, falls
						// through to the synthetic accessor built below.
						if ("delphi".Equals(acc.Language))
						{
							SciMember definer = getPropertyMember(acc);
							if (definer is SciFunction)
							{
								get = convertMethod((SciFunction)definer);
								Context.putDeclaration(acc, get);
								break;
							}
						}
						AptVariable[] accessorParams = (AptVariable[])v.toArray(new AptVariable[v.size()]);
						get = new AptAccessorImpl(acc, getAttributes(acc), modifs, EMPTY_ATTRIBUTE_SET, proptype, accessorParams, anyExceptionSet);
						SciMember getMember = getPropertyMember(acc);
						((AptAccessorImpl)get).setBody(getPseudoAccessorBody(getMember, get, acc, accessorParams, true));
						Context.putDeclaration(acc, get);
						break;
					case SciElementKind.SETTER:
						if ("delphi".Equals(acc.Language))
						{
							SciMember definer = getPropertyMember(acc);
							if (definer is SciFunction)
							{
								set = convertMethod((SciFunction)definer);
								Context.putDeclaration(acc, set);
								break;
							}
						}
						// Setter parameters are the property parameters followed by the value
						// parameter, which takes the next index. For example, a property with one
						// index parameter gives a setter with two parameters, the value at index
						// 1. Without an explicit SCI parameter, a value parameter of the property
						// type is synthesized.
						AptVariable[] setterParams = new AptVariable[v.size() + 1];
						for (int i = 0; i < v.size(); i++)
						{
							setterParams[i] = (AptVariable)v.getItem(i);
						}
						if (acc.Parameter != null)
						{
							setterParams[v.size()] = convertVariable(com.elrevia.sapient.apt.AptObject_Fields.FORMAL_PARAMETER_DECLARATION, acc.Parameter);
						}
						else
						{
							setterParams[v.size()] = new AptVariableImpl(com.elrevia.sapient.apt.AptObject_Fields.FORMAL_PARAMETER_DECLARATION, acc, EMPTY_ATTRIBUTE_SET, 0, proptype, null, null);
						}
						((AptVariableImpl)setterParams[v.size()]).setParameterIndex(v.size());
						// Setters return void, while getters return the property type.
						set = new AptAccessorImpl(acc, getAttributes(acc), modifs, EMPTY_ATTRIBUTE_SET, AptTypeImpl.Void, setterParams, anyExceptionSet);
						SciMember setMember = getPropertyMember(acc);
						((AptAccessorImpl)set).setBody(getPseudoAccessorBody(setMember, set, acc, setterParams, false));
						Context.putDeclaration(acc, set);
						break;
				}
			}
			// The property receives its own parameter array, separate from the arrays given to the
			// accessors.
			AptVariable[] parameterss = new AptVariable[v.size()];
			for (int i = 0; i < v.size(); i++)
			{
				parameterss[i] = (AptVariable)v.getItem(i);
			}
			AptProperty prop = new AptPropertyImpl(sciProp, getAttributes(sciProp), modifs, proptype, parameterss, get, set);
			Context.putDeclaration(sciProp, prop);
			return prop;
		}

		//** method and member related **::
		private AptMethod convertDelegate(SciDelegate sciDelegate)
		{
			// Delegates are cached like methods. Parameters are numbered from 0, the return type
			// comes from the delegate's own return type, and no body is attached.
			if (sciDelegate == null)
				return null;
			AptMethod existedDelegate = (AptMethod)Context.findDeclaration(sciDelegate);
			if (existedDelegate != null)
				return existedDelegate;

			IEnumerator param = sciDelegate.ParameterList.Parameters.GetEnumerator();
			SafeArrayList v = new SafeArrayList();
			int pIndex = 0;
			while (param.MoveNext())
			{
				SciParameter sciParam = (SciParameter)param.Current;
				AptVariable aptVar = convertVariable(com.elrevia.sapient.apt.AptObject_Fields.FORMAL_PARAMETER_DECLARATION, sciParam);
				((AptVariableImpl)aptVar).setParameterIndex(pIndex);
				v.add(aptVar);
				pIndex++;
			}

			AptVariable[] aptParams = (AptVariable[])v.toArray(new AptVariable[v.size()]);
			AptTypeImpl type = convertType(sciDelegate.ReturnType, sciDelegate);
			existedDelegate = new AptMethodImpl(com.elrevia.sapient.apt.AptObject_Fields.DELEGATE_DECLARATION, sciDelegate, getAttributes(sciDelegate), getModifiers(sciDelegate), EMPTY_ATTRIBUTE_SET, type, aptParams, anyExceptionSet, null);
			Context.putDeclaration(sciDelegate, existedDelegate);
			return existedDelegate;
		}

		/// <summary>
		/// Events are not looked up in the cache here; convertDeclaration does that before it calls
		/// this. A compound event gets an adder that returns the event type and a remover that
		/// returns void, neither with parameters. Any other event is cast to a field and gets only
		/// a type.
		/// </summary>
		public AptEvent convertEvent(SciElement sciEvent)
		{
			AptMethod add = null;
			AptMethod remove = null;
			AptType type;
			if (sciEvent is SciCompoundMember)
			{
				type = convertType(((SciCompoundMember)sciEvent).Type, sciEvent);
				IEnumerator en = ((SciCompoundMember)sciEvent).Accessors.GetEnumerator();
				while (en.MoveNext())
				{
					SciAccessor acc = (SciAccessor)en.Current;
					switch (acc.Kind)
					{
						case SciElementKind.ADDER:
							add = new AptMethodImpl(com.elrevia.sapient.apt.AptObject_Fields.METHOD_DECLARATION, acc, getAttributes(acc), getModifiers(acc), EMPTY_ATTRIBUTE_SET, type, EMPTY_PARAMS_SET, anyExceptionSet, null);
							Context.putDeclaration(acc, add);
							break;
						case SciElementKind.REMOVER:
							remove = new AptMethodImpl(com.elrevia.sapient.apt.AptObject_Fields.METHOD_DECLARATION, acc, getAttributes(acc), getModifiers(acc), EMPTY_ATTRIBUTE_SET, AptTypeImpl.Void, EMPTY_PARAMS_SET, anyExceptionSet, null);
							Context.putDeclaration(acc, remove);
							break;
					}
				}
			}
			else
			{
				type = convertType(((SciField)sciEvent).Type, sciEvent);
			}
			AptEvent evt = new AptEventImpl(sciEvent, getAttributes(sciEvent), getModifiers(sciEvent), type, add, remove);
			Context.putDeclaration(sciEvent, evt);
			return evt;
		}

		private AptEnum convertEnum(SciClass sciEnum)
		{
			// Each enum field becomes a field declaration, in declaration order. Class parts and
			// the library flag follow the same rules as for classes. The enum is registered only
			// at the end.
			SafeArrayList values = new SafeArrayList();
			IEnumerator en = sciEnum.Fields.GetEnumerator();
			while (en.MoveNext())
			{
				values.add(convertVariable(com.elrevia.sapient.apt.AptObject_Fields.FIELD_DECLARATION, (SciField)en.Current));
			}
			AptVariable[] ev = (AptVariable[])values.toArray(new AptVariable[values.size()]);
			AptEnumImpl tes = new AptEnumImpl(sciEnum, getAttributes(sciEnum), getModifiers(sciEnum), ev);
			if ("delphi".Equals(sciEnum.Language) && sciEnum.Project.Kind == SciProjectKind.LIBRARY)
			{
				tes.IsLibrary = true;
			}
			//Handle ClassParts
			AptClassPart[] aptClassParts = getClassParts(sciEnum);
			if (aptClassParts != null)
			{
				//if only 1 class part then its just the class itself
				if (aptClassParts.Length > 1)
					tes.setClassParts(aptClassParts);
				else if (aptClassParts.Length == 1)
					tes.setAttributes(aptClassParts[0].getAttributes());
			}
			Context.putDeclaration(sciEnum, tes);
			return tes;
		}

		/// <summary>
		/// Collects the top-level declarations of a file or namespace scope into declList.
		/// antiDouble holds every scope, class, member and object already handled for this file, so
		/// each one becomes at most one declaration even when it is reached by several routes.
		/// </summary>
		private void getDeclarationsFromScope(SciScope scope, SafeArrayList declList, Hashset antiDouble)
		{
			if (antiDouble.Contains(scope))
				return;
			antiDouble.Add(scope);
			IEnumerable objs = ((SciContainer)scope).Objects;
			if (objs != null)
			{
				System.Collections.IEnumerator en = objs.GetEnumerator();
				while (en.MoveNext())
				{
					SciObject sciObj = (SciObject)en.Current;
					// Directives are left to addImports. Namespace declarations are walked
					// recursively, so their contents count as declarations of the file.
					if (sciObj is SciDirective)
					{
						// ignore it due to we search declarations in SCI-elements only
					}
					else if (sciObj is SciNamespaceDeclaration)
					{
						getDeclarationsFromScope((SciNamespaceDeclaration)sciObj, declList, antiDouble);
					}
					else if (sciObj is SciClassPart)
					{
						// A class part stands for its whole class. The first part found converts
						// the class, and later parts of the same class are skipped.
						SciClass sciClass = ((SciClassPart)sciObj).CorrespondingClass;
						if (null != sciClass && !antiDouble.Contains(sciClass))
						{
							AptDeclaration aptDecl = convertDeclaration(sciClass);
							if (aptDecl != null)
							{
								declList.add(aptDecl);
							}
							antiDouble.Add(sciClass);
						}
					}
					else if (sciObj is SciMemberDefinition)
					{
						// A member definition adds its member when that member is declared at file
						// or namespace level. When the member is declared in a class, the
						// definition adds the class instead, so the class appears once rather than
						// once per definition.
						SciMember sciMethod = ((SciMemberDefinition)sciObj).Member;
						if (null != sciMethod && !antiDouble.Contains(sciMethod))
						{
							SciScope containerScope = ((SciObject)sciMethod).ContainingScope;
							if (containerScope is SciClassPart)
								containerScope = ((SciClassPart)containerScope).CorrespondingClass;
							if (containerScope is SciFile)
							{
								AptDeclaration aptDecl = convertDeclaration((SciObject)sciMethod);
								if (aptDecl != null)
								{
									declList.add(aptDecl);
								}
							}
							else if (containerScope is SciClass)
							{
								if (!antiDouble.Contains(containerScope))
								{
									AptDeclaration aptDecl = convertDeclaration((SciObject)containerScope);
									if (aptDecl != null)
									{
										declList.add(aptDecl);
									}
									antiDouble.Add(containerScope);
								}
							}
							else if (containerScope is SciNamespaceDeclaration)
							{
								AptDeclaration aptDecl = convertDeclaration((SciObject)sciMethod);
								if (aptDecl != null)
								{
									declList.add(aptDecl);
								}
							}
							antiDouble.Add(sciMethod);
						}
					}
					else if (null != sciObj && !antiDouble.Contains(sciObj))
					{
						AptDeclaration aptDecl = convertDeclaration(sciObj);
						if (aptDecl != null)
						{
							declList.add(aptDecl);
						}
						antiDouble.Add(sciObj);
					}
				}
			}
		}

		public AptDeclaration convertDeclaration(SciObject sciObj)
		{
			// The one-argument form converts variables as field declarations.
			return convertDeclaration(com.elrevia.sapient.apt.AptObject_Fields.FIELD_DECLARATION, sciObj);
		}

		/// <summary>
		/// Dispatches on the SCI object. Cached results come first, then initializers, then element
		/// kinds that have dedicated converters, then runtime type for variables, methods,
		/// functions and classes. The kind argument affects only the variable case, and anything
		/// unmatched yields null.
		/// </summary>
		public AptDeclaration convertDeclaration(int kind, SciObject sciObj)
		{
			if (sciObj == null)
				return null;
			AptDeclaration existed = Context.findDeclaration(sciObj);
			if (existed != null)
				return existed;

			if (sciObj is SciInitializer)
			{
				return convertInitializer((SciInitializer) sciObj);
			}
			if (sciObj is SciElement)
			{
				SciElement element = ((SciElement)sciObj);
				switch (element.Kind)
				{
					case SciElementKind.ENUMERATION:
						return convertEnum((SciClass) element);
					case SciElementKind.EVENT:
						return convertEvent(element);
					case SciElementKind.DELEGATE:
						return convertDelegate((SciDelegate) element);
					case SciElementKind.NAMESPACE:
						return convertPackage((SciNamespace) element);
					case SciElementKind.TYPE_PARAMETER:
						return convertTemplateParameter(com.elrevia.sapient.apt.AptObject_Fields.GENERIC_PARAMETER_DECLARATION, (SciTemplateNonSpecializedParameter) element, new AptTemplateParameterConstraint[0]);
					case SciElementKind.FIELD_IN_PROPERTY:
					case SciElementKind.PROPERTY:
						return convertProperty((SciCompoundMember)element);

					default:
						if (element is SciVariable)
						{
							return convertVariable(kind, (SciVariable) element);
						}
						else if (element is SciMethod)
						{
							return convertMethod((SciMethod) element);
						}
						else if (element is SciFunction)
						{
							return convertMethod((SciFunction) element);
						}
						// Classes are checked last, after variables and functions.
						if (element is SciClass)
						{
							return convertClass((SciClass) element);
						}
						break;
				}
			}
			else if (sciObj is SciFunction)
			{
				return convertMethod((SciFunction) sciObj);
			}
			return null;
		}

		public AptPackage convertPackage(SciNamespace sciNamespace)
		{
			// Namespaces are cached. The package gets a members reference from the reference
			// factory rather than converted member objects.
			AptPackage existed = (AptPackage) Context.findDeclaration(sciNamespace);
			if (existed != null)
				return existed;
			AptPackage existedPackage;
			try
			{
				AptNamespaceMembersReference members = myReferenceFactory.namespaceMembersReferenceFactory(sciNamespace);
				existedPackage = new AptPackageImpl(com.elrevia.sapient.apt.AptObject_Fields.PACKAGE_DECLARATION, sciNamespace, getAttributes(sciNamespace), false, getModifiers(sciNamespace));
				((AptPackageImpl)existedPackage).MembersReference = members;
				Context.putDeclaration(sciNamespace, existedPackage);
			}
			finally
			{
				if (IConverter_Fields.TRACE_PACKAGE)
					debug("DONE");
			}
			return existedPackage;
		}

		private SciElement resolveDirective(SciDirective directive, SciProject project)
		{
			// Looks the directive's name up as a class, then as a namespace, in the given project,
			// then depth-first through its dependencies. A using directive supplies its namespace
			// name; other directives use their raw text. processedProjects must be set by the
			// caller, and it stops the search from revisiting a project when dependencies form a
			// cycle.
			if (processedProjects.Contains(project))
				return null;
			processedProjects.Add(project);
			String namee;
			if (directive is SciUsingDirective)
			{
				namee = ((SciUsingDirective) directive).NamespaceName;
			}
			else
			{
				namee = ((SciObject) directive).GetText();
			}
			if (null == namee)
				return null;
			SciElement importu = project.FindClass(namee);
			if (null != importu)
				return importu;
			importu = project.FindNamespace(namee);
			if (null != importu)
				return importu;

			// Dependencies come from the globally accessible model, and the first dependency that
			// resolves the name wins.
			foreach (SciProject depPrj in SciModelAccess.Model.GetDependencies(project))
			{
				importu = resolveDirective(directive, depPrj);
				if (null != importu)
					return importu;
			}
			return null;
		}

		// Adds the import assignments from the given container at Sci
		// to the given declaration list as import declaration
		private void addImports(SafeArrayList importList, SciContainer sciContainer)
		{
			// Builds one import for each resolvable using or uses directive and one for each
			// include directive, in source order. A using import records whether its target is not
			// a namespace and, for alias directives, the alias's namespace-or-type name.
			foreach (SciObject sciObj in sciContainer.Objects)
			{
				if (sciObj is SciDirective)
				{
					if (sciObj is SciUsingDirective || sciObj is SciUsesDirective)
					{
						// A fresh visited set for each directive lets every directive search each
						// project once.
						processedProjects = new Hashset();
						SciDirective directive = (SciDirective) sciObj;
						SciElement importu = resolveDirective(directive, directive.Project);
						if (null != importu)
						{
							AptImport aptImport = new AptImportImpl(directive, ReferenceFactory.elementReferenceFactory(importu), (SciElementKind.NAMESPACE != importu.Kind), directive.Kind == SciDirectiveKind.ALIAS ? ((SciAliasDirective) directive).NamespaceOrTypeName : null);

							bool addImport = true;
							// Inside a namespace declaration, an import whose imported declaration
							// is the same object as one already collected is dropped. At file
							// level, duplicates are kept.
							if (sciContainer is SciNamespaceDeclaration)
							{
								AptDeclaration newDecl = aptImport.ImportedDeclaration;
								for (int i = 0; i < importList.size(); ++i)
								{
									AptDeclaration curDecl = ((AptImport) importList.getItem(i)).ImportedDeclaration;
									if (curDecl == newDecl)
									{
										addImport = false;
										break;
									}
								}
							}

							if (addImport)
							{
								importList.add(aptImport);
							}
						}
					}
					else if (sciObj is SciIncludeDirective)
					{
						// Include directives import the included file directly, without any name
						// resolution.
						SciIncludeDirective inclusion = (SciIncludeDirective) sciObj;
						SciFile fileWich = inclusion.IncludingFile;
						AptImport aptImport = new AptImportImpl(inclusion, ReferenceFactory.fileReferenceFactory(fileWich), false, null);
						importList.add(aptImport);
					}
				}
				else if (sciObj is SciNamespaceDeclaration)
				{
					// Imports nested in namespace declarations are collected only for C# and
					// VB.NET. Namespace declarations in other languages contribute no imports.
					String language = ((SciNamespaceDeclaration) sciObj).Language;
					if ("csharp".Equals(language) || "vbnet".Equals(language))
					{
						addImports(importList, (SciNamespaceDeclaration) sciObj);
					}
				}
			}
		}

		//** method body related **::

		private AptMethod convertInitializer(SciRoutine sciInit)
		{
			if (sciInit == null)
				return null;
			// Initializers become cached void methods with no parameters and no body, and they
			// take the shared throw list.
			AptMethod existedInit = (AptMethod)Context.findDeclaration(sciInit);
			if (existedInit != null)
				return existedInit;

			if (IConverter_Fields.TRACE_INIT)
				debug("Convert init " + sciInit.QualifiedName + " class= hash=" + sciInit.GetHashCode());
			try
			{
				AptMethod init = new AptMethodImpl(com.elrevia.sapient.apt.AptObject_Fields.CLASS_INITIALIZER_DECLARATION, sciInit, getAttributes(sciInit), getModifiers(sciInit), EMPTY_ATTRIBUTE_SET, AptTypeImpl.Void, EMPTY_PARAMS_SET, anyExceptionSet, null);
				Context.putDeclaration(sciInit, init);
				existedInit = init;
			}
			finally
			{
				if (IConverter_Fields.TRACE_INIT)
					debug("DONE");
			}
			return existedInit;
		}

		public AptMethod convertMethod(SciFunction sciMethod)
		{
			if (sciMethod == null)
				return null;
			AptMethodImpl existedMethod = (AptMethodImpl) Context.findDeclaration(sciMethod);
			if (existedMethod != null)
				return existedMethod;

			if (IConverter_Fields.TRACE_METHOD)
				debug("Convert method " + sciMethod.QualifiedName + " class= hash=" + sciMethod.GetHashCode());
			try
			{
				// For Delphi and C++ members, the separate definition is linked below when it is a
				// function. Reading the definition can throw; that is logged and treated as having
				// no definition.
				SciFunction definition = getDefinition(sciMethod);

				SafeArrayList v = new SafeArrayList();
				IEnumerator it = sciMethod.ParameterList.Parameters.GetEnumerator();
				int pIndex = 0;
				// Parameters are converted in order and numbered from 0. Because variables are
				// cached, a parameter converted earlier keeps its object and has its index set
				// again.
				while (it.MoveNext())
				{
					SciParameter param = (SciParameter) it.Current;
					AptVariable aptVar = convertVariable(com.elrevia.sapient.apt.AptObject_Fields.FORMAL_PARAMETER_DECLARATION, param);
					((AptVariableImpl)aptVar).setParameterIndex(pIndex);
					v.add(aptVar);
					pIndex++;
				}
				AptVariable[] aptParams = (AptVariable[])v.toArray(new AptVariable[v.size()]);

				// Determine kind of AptMethod
				int kind;
		    
				// Constructors and constructor definitions share one kind value, and destructors
				// and their definitions share another. Delegates get a third value, and every
				// other function gets a default value.
				switch (sciMethod.Kind)
				{
					case SciElementKind.CONSTRUCTOR:
					case SciElementKind.CONSTRUCTORDEFINITION:
						kind = 311;
						break;
					case SciElementKind.DESTRUCTOR:
					case SciElementKind.DESTRUCTORDEFINITION:
						kind = 312;
						break;
					case SciElementKind.DELEGATE:
						kind = 313;
						break;
					default:
						kind = 309;
						break;
				}

				AptTypeImpl type = null;
				SciType sciType = sciMethod.ReturnType;
				// A missing return type, or the CONSTRUCTOR property, gives void, so constructors
				// never get a converted return type.
				if (sciType == null || sciMethod.SciProperties[SciProperty.CONSTRUCTOR])
				{
					type = AptTypeImpl.Void;
				}
				else
				{
					type = convertType(sciType, sciMethod);
				}
				existedMethod = new AptMethodImpl(kind, sciMethod, getAttributes(sciMethod), getModifiers(sciMethod), EMPTY_ATTRIBUTE_SET, type, aptParams, convertThrowList(sciMethod));

				// Every kind except CONSTRUCTOR, including CONSTRUCTORDEFINITION, has its
				// initializer cleared explicitly.
				if (sciMethod.Kind != SciElementKind.CONSTRUCTOR)
				{
					existedMethod.setInitializer(null, null);
				}

				if (definition != null)
				{
					existedMethod.setDefinition(myReferenceFactory.methodReferenceFactory(definition));
				}

				// template testing
				if (sciMethod is SciTemplate)
					convertTemplate(existedMethod, (SciTemplate)sciMethod);
				if (sciMethod is SciTemplateChildInstantiation)
					convertTemplateChildInstantiation(existedMethod, (SciTemplateChildInstantiation)sciMethod);

				// The method is registered only after its parameters, type, definition and
				// template data are set.
				Context.putDeclaration(sciMethod, existedMethod);
			}
			finally
			{
				if (IConverter_Fields.TRACE_METHOD)
					debug("DONE");
			}
			return existedMethod;
		}

		private AptClassReference[] convertThrowList(SciFunction sciMethod)
		{
			// Returns the shared throw list that convertModel set, whatever the function itself
			// declares.
			return anyExceptionSet;
		}
		private SciFunction getDefinition(SciFunction sciMethod)
		{
			if (sciMethod is SciMember && ("delphi".Equals(sciMethod.Language) || "cpp".Equals(sciMethod.Language)))
			{
				SciMemberDefinition definition = null;
				try
				{
					definition = ((SciMember) sciMethod).Definition;
				}
				catch (System.Exception exc)
				{
					error(exc);
				  return null;
				}
				if (definition is SciFunction)
					return (SciFunction) definition;
			}
			return null;
		}

		///
		/// <summary>PERFORMS CONVERSION OF THE SCI REPRESENTATION OF A PARTICULAR METHOD INTO ITS
		/// CORRESPONDING APT REPRESENTATION. IT EXTRACTS THE NEEDED ATTRIBUTES FROM THE GIVEN SCI OBJECT
		/// AND CREATES A NEW APT OBJECT OUT OF THEM.
		/// </summary>
		/// <param name="sciBlock">THE SCI STATEMENT FROM WHICH THE APT STATEMENT SHOULD BE CONSTRUCTED.
		/// </param>
		/// <returns> COMPOUND STATEMENT OBJECT CORRESPONDING TO A GIVEN SCI METHOD BODY.
		/// 
		/// </returns>
		public AptCompoundStatement convertMethodBody(SciCodeBlock sciBlock)
		{
			SafeArrayList declList = new SafeArrayList();
			AptVariable resultVar = null;

			// Delphi declares locals in the block header. Its declared elements therefore become
			// declaration statements placed before the converted statements.
			if ("delphi".Equals(sciBlock.Language))
			{
				// DECLARATIONS
				foreach (SciElement declElement in sciBlock.DeclaredElements)
				{
					if (declElement is SciVariable)
					{
						AptVariable var = convertVariable(com.elrevia.sapient.apt.AptObject_Fields.LOCAL_VARIABLE_DECLARATION, (SciVariable) declElement);

						AptType varType = var.getType();
						// A fixed-size array local gets an array creation initializer. Each
						// dimension uses its range bound expression as it stands, or else the size
						// high minus low plus one. For example, bounds 1..10 give a size literal
						// of 10, and bounds 0..9 also give 10.
						if (varType != null && varType.FixedSize)
						{
							// Create new array: new type[high-beginn]
							AptExpression[] sizes = new AptExpression[varType.NumberOfArrayDimensions];
							for (int j = 0; j < varType.NumberOfArrayDimensions; j++)
							{
								// CASE: array of const
								AptRangeExpression sizeExpr = varType.getArrayBoundExpression(j) as AptRangeExpression;
								if (sizeExpr != null)
								{
									sizes[j] = sizeExpr;
								}
								else
								{
									int size = varType.getHighArrayBound(j) - varType.getLowArrayBound(j) + 1;
									sizes[j] = new AptLiteralExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.INT_LITERAL_EXPRESSION, declElement, AptTypeImpl.Int, size, size.ToString());
								}
							}
							AptArrayCreationExpressionImpl array = new AptArrayCreationExpressionImpl(declElement, varType, sizes, null);
							((AptVariableImpl)var).setInitializer(array, null);
							array.setParent(var);
							array.buildTree();
						}

						AptStatement st = new AptDeclarationStatementImpl(declElement, new AptVariable[]{var});
						// The Delphi result variable, matched without regard to case, is kept for
						// the pseudo return added at the end, and its declaration is marked
						// pseudo.
						if ("result".Equals(declElement.Name.ToLower()))
						{
							resultVar = var;
							((AptDeclarationStatementImpl)st).setPseudo(true);
						}
						declList.add(st);
					}
					else if (declElement is SciFunction)
					{
						// Nested routines are converted together with their bodies. Like nested
						// classes, they are added as pseudo declaration statements. Type aliases
						// are skipped, and any other element logs an error.
						AptMethod var = convertMethod((SciFunction) declElement);
						if (var is AptMethodImpl)
						{
							AptMethodImpl methodImpl = (AptMethodImpl) var;
							methodImpl.setBody(sourceAccessor.getMethodBody (methodImpl));
						}
						AptStatement st = new AptDeclarationStatementImpl(declElement, new AptMethod[]{var});
						((AptDeclarationStatementImpl)st).setPseudo(true);
						declList.add(st);
					}
					else if (declElement is SciClass)
					{
						AptClass var = convertClass((SciClass) declElement);
						AptStatement st = new AptDeclarationStatementImpl(declElement, new AptClass[]{var});
						((AptDeclarationStatementImpl)st).setPseudo(true);
						declList.add(st);
					}
					else if (declElement is SciTypeDef)
					{
						continue;
					}
					else
					{
						error("Undefined method declaration " + declElement.QualifiedName);
					}
				}
			}

			// Convert each statement
			SciStatement[] trueBody = getTrueBody(sciBlock);
			// A Delphi body that is a single compound statement is unwrapped to its inner block,
			// so the statements inside begin and end are converted directly. The returned compound
			// statement is then tied to that inner block.
			if (trueBody.Length == 1 && trueBody[0].Kind == SciStatementKind.COMPOUND && "delphi".Equals(sciBlock.Language))
			{
				sciBlock = ((SciCompoundStatement)trueBody[0]).CodeBlock;
				trueBody = getTrueBody(sciBlock);
			}
			{
				for (int i = 0; i < trueBody.Length; ++i)
				{
					// Statements that convert to null are dropped.
					AptStatement stmt = convertStatement(trueBody[i]);
					if (stmt != null)
					{
						declList.add(stmt);
					}
				}
			}

			// When a Delphi function has a result variable and a non-empty body, a pseudo return
			// of result is appended and tied to the last statement's source. With an empty body,
			// no return is added.
			if ("delphi".Equals(sciBlock.Language) && resultVar != null && trueBody.Length > 0)
			{
				// Add pseudo return statement at the end of delphi compound statements
				SciStatement lastSciStmt = trueBody[trueBody.Length - 1];
				AptReturnStatementImpl retStmt = new AptReturnStatementImpl(lastSciStmt, new AptVariableAccessExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.LOCAL_VARIABLE_ACCESS_EXPRESSION, resultVar.getUnderlyingObject(), resultVar.getType(), null, ReferenceFactory.localVariableReferenceFactory(resultVar)));
				retStmt.Bits = 1;
				retStmt.setPseudo(true);
				declList.add(retStmt);
			}

			AptStatement[] statements = (AptStatement[])declList.toArray(new AptStatement[declList.size()]);
			return new AptCompoundStatementImpl(sciBlock, statements);
		}

		private AptExpression createReturnExpression(SciStatement stmt, AptVariable result)
		{
			// Returns the right-hand side of an assignment to result, in any letter case,
			// converted and cast to the result variable's type. Any other statement gives null.
			if (stmt is SciExpressionStatement)
			{
				SciExpression expr = ((SciExpressionStatement) stmt).Expression;

				if (expr is SciAssignmentExpression)
				{
					SciAssignmentExpression assignExpr = (SciAssignmentExpression) expr;
					SciExpression dest = assignExpr.LValue;

					if (dest != null && dest is SciReferenceExpression)
					{
						SciElement destElement = ((SciReference)(SciReferenceExpression)dest).ReferencedElement;
						if (destElement != null && "result".Equals(destElement.Name.ToLower()))
						{
							AptExpression rightValue = convertExpression(assignExpr.RValue);
							return implicitCast(result.getType(), rightValue);
						}
					}
				}
			}
			return null;
		}

		private static SciStatement[] getTrueBody(SciCodeBlock sciBlock)
		{
			// Copies the block's statements into an array, keeping their order.
			SafeArrayList stmts = new SafeArrayList();
			System.Collections.IEnumerator en = sciBlock.Statements.GetEnumerator();
			while (en.MoveNext())
			{
				SciStatement exp = (SciStatement)en.Current;
				stmts.add(exp);
			}
			return (SciStatement[])stmts.toArray(new SciStatement[stmts.size()]);
		}

		//** variable related **::

		// in   SciVariable sciVariable
		// out  AptVariable aptParameter
		public AptVariable convertVariable(int kind, SciVariable sciVariable)
		{
			if (sciVariable == null)
			{
				error("Undefined variable");
				return null;
			}
			// Variables are cached in a separate local-variable map of the Context, keyed by the
			// SCI variable. The kind given on the first call therefore holds for every later call.
			AptVariable existedVar = Context.findLocalVariable((SciVariable) sciVariable);
			if (existedVar != null)
				return existedVar;

			if (kind == com.elrevia.sapient.apt.AptObject_Fields.LOCAL_VARIABLE_DECLARATION)
			{
				if (IConverter_Fields.TRACE_VARIABLE)
					debug("Convert local var " + ((SciElement)sciVariable).Name + "  (" + sciVariable.GetHashCode() + ")");
			}
			else if (kind == com.elrevia.sapient.apt.AptObject_Fields.FORMAL_PARAMETER_DECLARATION)
			{
				if (IConverter_Fields.TRACE_VARIABLE)
					debug("Convert formal parameter " + ((SciElement)sciVariable).Name + "  (" + sciVariable.GetHashCode() + ")");
			}
			else
			{
				if (IConverter_Fields.TRACE_VARIABLE)
					debug("Convert field " + ((SciElement)sciVariable).QualifiedName + " ");
			}
			try
			{
				AptType varType = convertType(sciVariable.Type, (SciVariable) sciVariable);
				existedVar = new AptVariableImpl(kind, sciVariable, getAttributes(sciVariable), getModifiers(sciVariable), varType);

				// An undefined type logs an error, but the variable is still created and cached
				// with the Bad type.
				if (varType == AptTypeImpl.Bad)
				{
					error("Type of variable " + ((SciElement)sciVariable).QualifiedName + " is not defined");
				}

				Context.putLocalVariable((SciVariable) sciVariable, existedVar);

				// A C++ fixed-size array without an explicit initializer gets a synthesized array
				// creation. Here each dimension's size is the high bound as stored, not high minus
				// low plus one as in the Delphi local path, so a high bound of 10 gives a size
				// literal of 10.
				if (varType.FixedSize && existedVar.Language == com.elrevia.sapient.apt.AptObject_Fields.CPP_LANGUAGE && !SciSourceAccessor.hasVariableInitializer(existedVar))
				{
					// Create new array: new type[high]
					AptExpression[] sizes = new AptExpression[varType.NumberOfArrayDimensions];
					for (int j = 0; j < varType.NumberOfArrayDimensions; j++)
					{
						int size = varType.getHighArrayBound(j);
						sizes[j] = new AptLiteralExpressionImpl(com.elrevia.sapient.apt.AptObject_Fields.INT_LITERAL_EXPRESSION, sciVariable, AptTypeImpl.Int, size, size.ToString());
					}
					AptArrayCreationExpressionImpl array = new AptArrayCreationExpressionImpl(sciVariable, varType, sizes, null);

					((AptVariableImpl)existedVar).setInitializer(array, null);
					array.setParent(existedVar);
					array.buildTree();
				}
			}
			finally
			{
				if (IConverter_Fields.TRACE_VARIABLE)
					debug("DONE");
			}

			return existedVar;
		}

		//** attribute related **::

		private AptAttribute[] getAttributes(SciObject obj)
		{
			// Returns the shared empty attribute array for every object.
			return EMPTY_ATTRIBUTE_SET;
		}

		private AptAttribute convertAttribute(SciClrAttribute sciAttribute)
		{
			// Builds an attribute from its class reference and converted arguments, then builds
			// each argument's tree and parents it to the attribute. A missing or unresolvable
			// class reference logs an error and returns null.
			AptAttribute result = null;
			AptExpression[] args = EMPTY_ARGS_SET;
			SciExpressionList expList = sciAttribute.ArgumentList;
			if (expList != null)
			{
				args = convertOperands(expList.Expressions.GetEnumerator());
			}

			SciReference reference = sciAttribute.AttributeClassRef;
			if (reference != null)
			{
				SciClass sciClass = (SciClass) getTrueDeclaration(reference.ReferencedElement);
				if (sciClass != null)
				{
					if (IConverter_Fields.TRACE_ATTRIBUTE)
						debug("Convert attribute " + sciAttribute.AttributeClassRef.ReferencedElement);
					try
					{
						result = new AptAttributeImpl(sciAttribute, ReferenceFactory.classReferenceFactory(sciClass), args);
						for (int i = 0; i < args.Length; ++i)
						{
							AptExpressionImpl argImpl = (AptExpressionImpl)args[i];
							argImpl.buildTree();
							argImpl.setParent(result);
						}
					}
					finally
					{
						if (IConverter_Fields.TRACE_ATTRIBUTE)
							debug("DONE");
					}
				}
				else
				{
					error("Failed to find attribute referenced class '" + sciObjectToString(sciAttribute) + "'");
				}
			}
			else
			{
				error("Failed to convert attribute '" + sciObjectToString(sciAttribute) + "'");
			}

			return result;
		}

		private int getModifiers(SciElement element)
		{
			// Packs SCI properties into an int of bit flags. Protection picks a single value:
			// private or internal gives 2, else public gives 1, else protected gives 4. Static,
			// readonly and valued apply to every language. For example, a C# field that is public,
			// static and readonly gives 1 | 16 | 128 = 145.
			int tesModifiers = 0;

			// PROTECTION
			if (element.SciProperties[SciProperty.PRIVATE] || element.SciProperties[SciProperty.INTERNAL])
			{
				tesModifiers |= 2;
			}
			else if (element.SciProperties[SciProperty.PUBLIC])
			{
				tesModifiers |= 1;
			}
			else if (element.SciProperties[SciProperty.PROTECTED])
			{
				tesModifiers |= 4;
			}

			if (element.SciProperties[SciProperty.STATIC])
			{
				tesModifiers |= 16;
			}
			if (element.SciProperties[SciProperty.READONLY])
			{
				tesModifiers |= 128;
			}
			if (element.SciProperties[SciProperty.VALUED])
			{
				tesModifiers |= 1024;
			}

			String language = ((SciElement) element).Language;
			// C#, MSIL and Delphi share one set of rules, and VB.NET and C++ each have their own
			// below. Any other language gets only the bits set above.
			if ("csharp".Equals(language) || "msil".Equals(language) || "delphi".Equals(language))
			{
				if (element.SciProperties[SciProperty.ABSTRACT])
				{
					SciScope scope = element.ContainingScope;
					// A Delphi abstract member directly inside a union header gets 1 instead of 8.
					if ("delphi".Equals(language) && scope is SciElement && ((SciElement)scope).Kind == SciElementKind.UNIONHEADER)
					{
						tesModifiers |= 1;
					}
					else
					{
						tesModifiers |= 8;
					}
				}
				// FINAL sets both 4 and 8, so it overlaps the protected bit and the abstract bit.
				if (element.SciProperties[SciProperty.FINAL])
				{
					tesModifiers |= 4;
					tesModifiers |= 8;
				}
				if (element.SciProperties[SciProperty.EXPLICIT])
				{
					tesModifiers |= 512;
				}
				if (element.SciProperties[SciProperty.VIRTUAL])
				{
					tesModifiers |= 32768;
				}
				if (element.SciProperties[SciProperty.OVERRIDDEN])
				{
					tesModifiers |= 2048;
				}
				if (element.SciProperties[SciProperty.HIDING])
				{
					tesModifiers |= 4096;
				}
				// OVERRIDE sets 8192 here and also 536870912 further down, plus 2048 for Delphi. A
				// Delphi override therefore gives 2048 | 8192 | 536870912 = 536881152.
				if (element.SciProperties[SciProperty.OVERRIDE])
				{
					if ("delphi".Equals(language))
					{
						tesModifiers |= 2048;
					}
					tesModifiers |= 8192;
				}
				if (element.SciProperties[SciProperty.OPERATOR])
				{
					tesModifiers |= 16384;
				}
				if (element.SciProperties[SciProperty.UNSAFE])
				{
					tesModifiers |= 65536;
				}
				if (element.SciProperties[SciProperty.DLLIMPORT])
				{
					tesModifiers |= 131072;
				}
				// MESSAGE, REINTRODUCE and DYNAMIC are exclusive: only the first one present, in
				// that order, adds its bit.
				if (element.SciProperties[SciProperty.MESSAGE])
				{
					tesModifiers |= 524288;
				}
				else if (element.SciProperties[SciProperty.REINTRODUCE])
				{
					tesModifiers |= 262144;
				}
				else if (element.SciProperties[SciProperty.DYNAMIC])
				{
					tesModifiers |= 1048576;
				}
				if (element.SciProperties[SciProperty.OVERLOAD])
				{
					tesModifiers |= 2097152;
				}
				if (element.SciProperties[SciProperty.FORWARD])
				{
					tesModifiers |= 4194304;
				}
				if (element.SciProperties[SciProperty.WRITEONLY])
				{
					tesModifiers |= 8388608;
				}
				if (element.SciProperties[SciProperty.OVERRIDE])
				{
					tesModifiers |= 536870912;
				}
				if (element.SciProperties[SciProperty.EXTERN])
				{
					tesModifiers |= 1073741824;
				}
				// A parameter passed by reference (Delphi var) or out carries the bits RefParameter and
				// OutParameter read.
				if (element is SciParameter && element.SciProperties[SciProperty.Parameter_ByRef])
				{
					tesModifiers |= 524288;
				}
				if (element is SciParameter && element.SciProperties[SciProperty.Parameter_Out])
				{
					tesModifiers |= 262144;
				}
			}
				// LANGUAGE-SPECIFIC MODIFIERS => VB.NET
			else if ("vbnet".Equals(language))
			{
				// A VB.NET member whose interface member list has non-empty text gets 16777216.
				// The remaining VB.NET bits mirror the shared rules, except that CONST adds 32 and
				// FINAL still sets both 4 and 8.
				if (element is SciMember)
				{
					SciVBNetHelper digonHelper = (SciVBNetHelper)sciModel.GetLanguageHelper("vbnet");
					if (digonHelper != null)
					{
						SciInterfaceMemberList interfaceList = ((SciLanguageHelper)digonHelper).GetInterfaceMemberList((SciMember)element);
						if (interfaceList != null && interfaceList.GetText() != null && interfaceList.GetText().Length > 0)
						{
							tesModifiers |= 16777216;
						}
					}
				}

				if (element.SciProperties[SciProperty.ABSTRACT])
				{
					tesModifiers |= 8;
				}
				if (element.SciProperties[SciProperty.FINAL])
				{
					tesModifiers |= 4;
					tesModifiers |= 8;
				}
				if (element.SciProperties[SciProperty.STATIC])
				{
					tesModifiers |= 16;
				}
				if (element.SciProperties[SciProperty.CONST])
				{
					tesModifiers |= 32;
				}
				if (element.SciProperties[SciProperty.VALUED])
				{
					tesModifiers |= 1024;
				}
				if (element.SciProperties[SciProperty.EXPLICIT])
				{
					tesModifiers |= 512;
				}
				if (element.SciProperties[SciProperty.VIRTUAL])
				{
					tesModifiers |= 32768;
				}
				if (element.SciProperties[SciProperty.OVERRIDDEN])
				{
					tesModifiers |= 2048;
				}
				if (element.SciProperties[SciProperty.HIDING])
				{
					tesModifiers |= 4096;
				}
				if (element.SciProperties[SciProperty.OVERRIDE])
				{
					tesModifiers |= 8192;
				}
				if (element.SciProperties[SciProperty.OPERATOR])
				{
					tesModifiers |= 16384;
				}
				if (element.SciProperties[SciProperty.UNSAFE])
				{
					tesModifiers |= 65536;
				}
				if (element.SciProperties[SciProperty.DLLIMPORT])
				{
					tesModifiers |= 131072;
				}
				if (element.SciProperties[SciProperty.MESSAGE])
				{
					tesModifiers |= 524288;
				}
				else if (element.SciProperties[SciProperty.REINTRODUCE])
				{
					tesModifiers |= 262144;
				}
				else if (element.SciProperties[SciProperty.DYNAMIC])
				{
					tesModifiers |= 1048576;
				}
				if (element.SciProperties[SciProperty.OVERLOAD])
				{
					tesModifiers |= 2097152;
				}
			}
				// LANGUAGE-SPECIFIC MODIFIERS => CPP
			else if ("cpp".Equals(language))
			{
				// C++ adds friend and inline bits. VIRTUAL and DYNAMIC are exclusive here, and
				// virtual takes precedence.
				if (element.SciProperties[SciProperty.FRIEND])
				{
					tesModifiers |= 33554432;
				}
				if (element.SciProperties[SciProperty.EXPLICIT])
				{
					tesModifiers |= 512;
				}
				if (element.SciProperties[SciProperty.VIRTUAL])
				{
					tesModifiers |= 32768;
				}
				else if (element.SciProperties[SciProperty.DYNAMIC])
				{
					tesModifiers |= 1048576;
				}
				if (element.SciProperties[SciProperty.OVERRIDDEN])
				{
					tesModifiers |= 2048;
				}
				if (element.SciProperties[SciProperty.READONLY])
				{
					tesModifiers |= 128;
				}
				if (element.SciProperties[SciProperty.FORWARD])
				{
					tesModifiers |= 4194304;
				}
				if (element.SciProperties[SciProperty.DLLIMPORT])
				{
					tesModifiers |= 131072;
				}
				if (element.SciProperties[SciProperty.INLINE])
				{
					tesModifiers |= 134217728;
				}
			}
			return tesModifiers;
		}

		//** statement & expression related **

		public AptStatement convertStatement(SciStatement sciStmt)
		{
			// Statements, expressions and constructor invocations are converted by the helper
			// converters built in the constructor.
			return myStatementConverter.convertStatement(sciStmt);
		}

		public AptExpression convertExpression(SciExpression sciExpr)
		{
			return myExpressionConverter.convertExpression(sciExpr);
		}

		public AptConstructorInvocationExpression convertConstructorInvocationExpression(SciFunctionCallExpression call)
		{
			return myExpressionConverter.convertConstructorInvocationExpression (call);
		}

		public AptExpression[] convertOperands(IEnumerator operands)
		{
			// Null operands are skipped, so the result can be shorter than the source list. When
			// none remain, the shared empty argument array is returned.
			SafeArrayList v = null;
			while (operands.MoveNext())
			{
				SciExpression expr = (SciExpression)operands.Current;
				if (expr != null)
				{
					if (v == null)
					{
						v = new SafeArrayList();
					}
					v.add(convertExpression(expr));
				}
			}
			return v == null ? EMPTY_ARGS_SET : (AptExpression[])v.toArray(new AptExpression[v.size()]);
		}

		public AptExpression implicitCast(AptType toType, AptExpression from)
		{
			// Wraps the expression in a cast only when both types are known and differ. A null
			// expression gives null, and an unknown type on either side leaves the expression
			// unchanged.
			if (from == null)
				return null;
			AptType fromType = from.Type;
			if (toType == null || fromType == null)
				return from;
			return toType.Equals(fromType) ? from : new AptCastExpressionImpl(toType, from);
		}

		//** type related **::

		public AptTypeImpl convertType(SciType sciType, SciObject owner)
		{
			// Type work goes to the type converter. makeOrdinaryType passes false for both of its
			// extra flags.
			return myTypeConverter.convertType(sciType, owner);
		}

		public AptTypeImpl makeOrdinaryType(SciElement sciDecl, SciObject owner)
		{
			return myTypeConverter.makeOrdinaryType(sciDecl, owner, false, false);
		}

		public AptTypeImpl convertToNullable(AptType type, SciObject owner)
		{
			return myTypeConverter.convertToNullable(type, owner);
		}

		public SciElement getTrueDeclaration(SciElement sciDecl)
		{
			// Follows typedef chains to the first element that is not a typedef, and a typedef
			// with no original type is returned itself. After 101 steps still inside the chain, it
			// logs an error and returns the typedef reached, which bounds cyclic typedefs.
			int counter = 0;
			while (sciDecl is SciTypeDef)
			{
				if (counter > 100)
				{
					error("Infinite loop in SciTypedef:" + sciDecl.QualifiedName);
				  break;
				}
				counter++;

				SciType original = ((SciTypeDef)sciDecl).OriginalType;
				if (original == null)
				{
					break;
				}

				sciDecl = ((SciReference)original).ReferencedElement;
			}
			return sciDecl;
		}
	}
}
