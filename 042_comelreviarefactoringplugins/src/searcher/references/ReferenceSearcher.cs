/*
 * Finds references to a set of code-model elements across a project. A public search overload
 * copies the elements into searchElements. The private search then records warnings and the
 * classes that have default constructors, creates a name checker and an overrides checker, and
 * computes the search roots. It walks each root through searchInObject, which dispatches by kind
 * down to classes, members, statements and code blocks. Every path ends in visitReference, which
 * resolves a reference and passes matches through compareReference to addReference and the shared
 * results object. Progress is started with a class count and advanced per top-level class, and
 * cancellation throws CancelException, which search turns into a false return.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.SCI;
using com.elrevia.refactoring.plugins.searcher.references.namecheck;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.diagnostic;
using com.elrevia.refactoring.service;
using com.elrevia.refactoring.service.ui;
using com.elrevia.refactoring.gate;
namespace com.elrevia.refactoring.plugins.searcher.references
{
	public class ReferenceSearcher
	{
		[Serializable]
		public class CancelException : System.Exception
		{
			public CancelException() { }
		}

		private ProgressIndicator progress;
		/// <summary>
		/// Assigned once in the constructor and never replaced, so successive searches on one
		/// instance report into the same results object.
		/// </summary>
		private ReferenceSearchResults results;
		/// <summary>
		/// Common language of all search elements, set in search and used by fillSearchRoots to
		/// pick the language helper for private elements.
		/// </summary>
		private string language;
		private List<SciObject> searchRoots;
		private NameChecker nameChecker;
		private OverridesChecker overridesChecker;
		/// <summary>
		/// The overrides checker keeps the array it was given, while addOverrides may later point
		/// this field at a larger array that also holds the found overrides.
		/// </summary>
		protected internal SciElement[] searchElements;
		/// <summary>
		/// Set to true by fillSearchRoots; decides whether the walk and the class count descend
		/// into nested namespaces.
		/// </summary>
		protected internal bool recurseNamespaces;
		/// <summary>
		/// Created on first use and never cleared, so a file scanned for aliases once is skipped by
		/// every later searchAliases call on this instance.
		/// </summary>
		private List<string> processedFiles;
		private ProblemList problems = new ProblemList();
		/// <summary>
		/// Cleared at the start of each search and filled with search classes that have a default
		/// constructor; compareReference uses it for implicit constructor calls.
		/// </summary>
		protected internal List<SciElement> classesWithDefaultConstructors = new List<SciElement>();

		public ReferenceSearcher(ProgressIndicator progress)
		{
			// CreateResults is virtual and runs from this constructor, so a subclass override
			// executes before the subclass's own constructor body.
			results = CreateResults();
			this.progress = progress;
		}

		public virtual ReferenceSearchResults Results
		{
			get { return results; }
		}

		public virtual ProblemList Problems
		{
			get { return problems; }
		}

		public virtual bool search(SciElement element)
		{
			return search(new SciElement[] { element });
		}

		public virtual bool search(ICollection elements)
		{
			// An empty collection counts as a finished, uncancelled search and leaves earlier
			// state untouched.
			if (elements.Count == 0)
			{
				return true;
			}
			searchElements = new SciElement[elements.Count];
			int i = 0;
			// The foreach casts each item to SciElement, so a collection holding any other type
			// throws InvalidCastException here.
			foreach (SciElement element in elements)
			{
				searchElements[i++] = element;
			}
			return search();
		}

		public virtual bool search(SciElement[] elements)
		{
			if (elements.Length == 0)
			{
				return true;
			}
			searchElements = new SciElement[elements.Length];
			// Copying means later changes to the caller's array do not alter the running search.
			Array.Copy(elements, 0, searchElements, 0, elements.Length);
			return search();
		}

		private bool search()
		{
			classesWithDefaultConstructors.Clear();
			language = null;
			// The first element fixes the language; for example a C# class followed by a VB method
			// throws ArgumentException when the method is reached.
			for (int i = 0; i < searchElements.Length; i++)
			{
				SciElement element = searchElements[i];
				if (language == null)
				{
					language = element.Language;
				}
				else if (!element.Language.Equals(language))
				{
					throw new ArgumentException("Can't search for elements of different languages");
				}
				SciElementKind elementKind = element.Kind;
				switch (elementKind)
				{
					case SciElementKind.Function:
						{
							// Only a function whose result type was not declared and whose return
							// type is the VB placeholder type gets a warning; the search still
							// goes on.
							if (!element.SciProperties[SciProperty.IS_FUNCTION_RESULT_DECLARED])
							{
								if (SciTools.isVBTypeFake(((SciFunction) element).ReturnType))
								{
									problems.add(new Problem(Problem.Severity.WARNING, I18n.getInstance().loadString("ReferenceSearcher.UnspecifiedType"), ""));
								}
							}
						}
						break;
					case SciElementKind.Class:
					case SciElementKind.Structure:
					case SciElementKind.Union:
					case SciElementKind.Enum:
					case SciElementKind.Interface:
						{
							// Recorded so that a reference to a compiler-generated constructor can
							// be reported as a use of this class.
							if (SciTools.hasDefaultConstructor((SciClass) element))
							{
								classesWithDefaultConstructors.Add(element);
							}
						}
						break;
					default: break;
				}
			}
			// Both checkers are built before the roots are filled, and the overrides checker
			// receives the array as it stands before addOverrides can replace it.
			nameChecker = createNameChecker();
			overridesChecker = createOverridesChecker(searchElements, results, progress);
			searchRoots = new List<SciObject>();
			fillSearchRoots();
			StopWatch stopWatch = new StopWatch(false);
			int projectSize = countClasses();
			// An empty scope would start progress at zero, so the total is floored at 1.
			if (projectSize == 0)
			{
				projectSize = 1;
			}
			bool cancelled = false;
			// The total is doubled when overrides are checked; the overrides checker receives the
			// same progress indicator. For example, 40 classes give a total of 80.
			progress.start(overridesChecker.needCheck() ? projectSize * 2 : projectSize);
			try
			{
				if (overridesChecker.needCheck())
				{
					// Overrides are merged into searchElements before the walk, so references to
					// overriding members are matched as well.
					addOverrides(overridesChecker);
				}
				foreach (SciObject obj in searchRoots)
				{
					searchInObject(obj);
				}
			}
			catch (CancelException)
			{
				cancelled = true;
			}
			finally
			{
				// Runs on cancellation and on any other exception, so the indicator is always
				// cleared and stopped.
				progress.message("");
				progress.stop();
			}
			return !cancelled;
		}

		protected internal virtual NameChecker createNameChecker()
		{
			return NameCheckerFactory.Instance.createChecker(searchElements);
		}

		protected internal virtual OverridesChecker createOverridesChecker(SciElement[] _searchElements, ReferenceSearchResults _results, ProgressIndicator _progress)
		{
			return new OverridesChecker(_searchElements, _results, _progress);
		}

		/// <summary>
		/// The type tests run in this order and the first match wins; objects of any other type are
		/// ignored. A class part with a resolved class starts a full class search, so each such
		/// part reached repeats that search.
		/// </summary>
		protected internal virtual void searchInObject(SciObject o)
		{
			if (o is SciStatement)
			{
				searchInStatement((SciStatement) o);
			}
			else if (o is SciClassPart)
			{
				SciClass cls = ((SciClassPart) o).CorrespondingClass;
				if (cls != null)
				{
					searchInClass(cls);
				}
				else
				{
					searchInClassPart((SciClassPart) o);
				}
			}
			else if (o is SciMemberDefinition)
			{
				SciMember mem = ((SciMemberDefinition) o).Member;
				searchInMember(mem);
			}
			else if (o is SciCodeBlock)
			{
				searchInCodeBlock((SciCodeBlock) o);
			}
			else if (o is SciMember)
			{
				searchInMember((SciMember) o);
			}
			else if (o is SciClass)
			{
				searchInClass((SciClass) o);
			}
			else if (o is SciDelegate)
			{
				searchInDelegate((SciDelegate) o);
			}
			else if (o is SciNamespace)
			{
				searchInNamespace((SciNamespace) o, this.recurseNamespaces);
			}
			else if (o is SciNamespaceDeclaration)
			{
				SciNamespace ns = ((SciNamespaceDeclaration) o).Namespace;
				if (ns != null)
				{
					searchInNamespace(ns, this.recurseNamespaces);
				}
				else
				{
					searchInNamespaceDeclaration((SciNamespaceDeclaration) o);
				}
			}
			else if (o is SciFile)
			{
				searchInFile((SciFile) o);
			}
		}

		// diagnostic
		private string sciObjectToString(SciObject o)
		{
			// If ToString throws, the placeholder is returned; if only the diagnostic formatter
			// throws, the ToString text is kept.
			string description = "<unknown type>";
			try
			{
				description = o.ToString();
				description = SciDiagnostic.toString(o);
			}
			catch (Exception)
			{
			}
			return description;
		}

		/// <summary>
		/// Empty hook that subclasses override to scan file objects for aliases.
		/// </summary>
		protected internal virtual void findAliases(IEnumerable objects)
		{
		}

		protected internal virtual void searchAliases(SciClass cls)
		{
			if (processedFiles == null)
			{
				processedFiles = new List<string>();
			}
			// For a multi-part class each part's file is scanned once, tracked by qualified file
			// name; a single-part class scans its one file without that bookkeeping.
			if (!cls.IsSingleParted)
			{
				foreach (SciClassPart part in cls.Parts)
				{
					SciFile file = part.ContainingFile;
					string fileName = file.QualifiedName;
					if (!processedFiles.Contains(fileName))
					{
						processedFiles.Add(fileName);
						findAliases(file.Objects);
					}
				}
			}
			else
			{
				findAliases(cls.ContainingFile.Objects);
			}
		}

		/// <summary>
		/// Visits the attributes, then each parameter type, then the return type; visitReference
		/// ignores nulls, so a missing type needs no check.
		/// </summary>
		protected internal virtual void searchInDelegate(SciDelegate delegat)
		{
			searchInAttributes(delegat);
			SciParameterList plist = delegat.ParameterList;
			if (plist != null)
			{
				foreach (SciParameter par in plist.Parameters)
				{
					visitReference(par.Type);
				}
			}
			visitReference(delegat.ReturnType);
		}

		protected internal virtual void searchInCodeBlock(SciCodeBlock blk)
		{
			blk.VisitReferences(new SciReferenceVisitor(this.visitReference));
		}

		protected internal virtual void searchInStatement(SciStatement statement)
		{
			statement.VisitReferences(new SciReferenceVisitor(this.visitReference));
		}

		protected internal virtual void searchInFile(SciFile file)
		{
			foreach (SciObject obj in file.Objects)
			{
				searchInObject(obj);
			}
		}

		protected internal virtual void searchInNamespaceDeclaration(SciNamespaceDeclaration nd)
		{
			foreach (SciObject obj in nd.Objects)
			{
				searchInObject(obj);
			}
		}

		protected internal virtual void searchInNamespace(SciNamespace ns, bool recurse)
		{
			// Cancellation is polled on every namespace visit, which lets a long walk stop between
			// namespaces.
			progress.message(ns.QualifiedName);
			if (progress.CancelRequested)
			{
				throw new CancelException();
			}
			foreach (SciObject obj in ns.Objects)
			{
				// Nested namespaces are entered only when recursion is on; all other objects are
				// always dispatched.
				if (obj is SciNamespace)
				{
					if (recurse)
					{
						searchInObject(obj);
					}
				}
				else
				{
					searchInObject(obj);
				}
			}
		}

		protected internal virtual void searchInClass(SciClass cls)
		{
			// Only top-level classes advance progress, so nested classes add no steps to the count
			// started in search.
			if (cls.ContainingClass == null)
			{
				progress.increment();
				if (progress.CancelRequested)
				{
					throw new CancelException();
				}
			}
			// The progress step comes before the name check, so a class the checker rejects still
			// counts. A rejection skips its constraints, attributes, bases, members and inner
			// classes.
			if (needCheckNamesForClass() && nameChecker != null)
			{
				if (!nameChecker.CheckNames(cls))
				{
					return;
				}
			}
			searchConstraints(cls);
			// Attributes are read from the class itself or from each of its parts.
			if (cls.IsSingleParted)
			{
				searchInAttributes(cls);
			}
			else
			{
				foreach (SciClassPart part in cls.Parts)
				{
					searchInAttributes(part);
				}
			}
			searchInheritances(cls);
			searchInMembers(cls);
			searchInInnerClasses(cls);
		}

		/// <summary>
		/// Used when a part has no resolved class: fields are visited directly and every other
		/// object is dispatched again.
		/// </summary>
		protected internal virtual void searchInClassPart(SciClassPart classpart)
		{
			foreach (SciObject obj in classpart.Objects)
			{
				if (obj is SciField)
				{
					SciField f = (SciField) obj;
					f.VisitReferences(new SciReferenceVisitor(visitReference));
				}
				else
				{
					searchInObject(obj);
				}
			}
		}

		protected internal virtual bool needCheckNamesForClass()
		{
			return true;
		}

		internal virtual bool needCheckNamesForRefernce()
		{
			return true;
		}

		/// <summary>
		/// For a single-part class the language helper expands each inheritance into its real
		/// objects before visiting; for multi-part classes each part's inheritances are visited as
		/// they are.
		/// </summary>
		protected internal virtual void searchInheritances(SciClass cls)
		{
			if (cls.IsSingleParted)
			{
				#region getBaseReferences
				SciLanguageHelper helper = cls.Project.GetLanguageHelper();
				IEnumerable inheritances = cls.Inheritances;
				if (inheritances != null)
				{
					IEnumerator ie = inheritances.GetEnumerator();
					while (ie.MoveNext())
					{
						IEnumerable baseInheritances = helper.EnumerateRealObjects((SciElement) ie.Current);
						foreach (SciInheritance inheritance in baseInheritances)
						{
							visitReference(inheritance);
						}
					}
				}
				#endregion
			}
			else
			{
				foreach (SciClassPart classpart in cls.Parts)
				{
					IEnumerable inheritances = classpart.Inheritances;
					if (inheritances != null)
					{
						foreach (SciInheritance inh in inheritances)
						{
							visitReference(inh);
						}
					}
				}
			}
		}

		/// <summary>
		/// Languages with class parts read constraints per part; otherwise only templates have
		/// constraints. Delegates are skipped entirely.
		/// </summary>
		protected internal virtual void searchConstraints(SciClass cls)
		{
			if (cls is SciDelegate)
			{
				// deletage doesn't reference anything
				return;
			}
			#region common
			SciLanguageHelper helper = cls.Project.GetLanguageHelper();
			IEnumerable constraints;
			if (helper.hasClassParts)
			{
				foreach (SciClassPart classPart in cls.Parts)
				{
					constraints = helper.GetClassPartConstraints(classPart);
					handleConstraints(constraints);
				}
			}
			else if (cls is SciTemplate)
			{
				constraints = ((SciTemplate) cls).Constraints.Constraints;
				handleConstraints(constraints);
			}
			#endregion
		}

		private void handleConstraints(IEnumerable tce)
		{
			// Only constraint items of kind Type are visited as references.
			foreach (SciTemplateParameterConstraint tpc in tce)
			{
				#region common
				foreach (SciTemplateConstraintItem cti in tpc.ConstraintItems)
				{
					if (cti.Kind == SciTemplateConstraintItemKind.Type)
					{
						visitReference(cti);
					}
				}
				#endregion
			}
		}

		/// <summary>
		/// Visits only the delegates among the class's objects, each through searchInDelegate.
		/// </summary>
		protected internal virtual void searchInDelegates(SciClass cls)
		{
			IEnumerable members = cls.Objects;
			if (members != null)
			{
				foreach (SciObject member in members)
				{
					if (member is SciDelegate)
					{
						searchInDelegate((SciDelegate) member);
					}
				}
			}
		}

		protected internal virtual void searchInMembers(SciClass cls)
		{
			IEnumerable members = cls.Members;
			if (members != null)
			{
				foreach (SciMember member in members)
				{
					searchInMember(member);
				}
			}
		}

		protected internal virtual void searchInInnerClasses(SciClass cls)
		{
			IEnumerable innerClasses = cls.Classes;
			if (innerClasses != null)
			{
				foreach (SciClass innerClass in innerClasses)
				{
					searchInClass(innerClass);
				}
			}
		}

		/// <summary>
		/// Parameter attributes are searched before the member's own references.
		/// </summary>
		protected internal virtual void searchInMember(SciMember mem)
		{
			if (mem is SciFunction)
			{
				SciParameterList plist = ((SciFunction) mem).ParameterList;
				foreach (SciParameter par in plist.Parameters)
				{
					searchInAttributes(par);
				}
			}
			mem.VisitReferences(new SciReferenceVisitor(this.visitReference));
		}

		/// <summary>
		/// Empty hook that subclasses override to search attributes.
		/// </summary>
		protected internal virtual void searchInAttributes(SciObject elt)
		{
		}

		/// <summary>
		/// Entry point for every reference found in the walk; null references are dropped.
		/// </summary>
		public virtual void visitReference(SciReference refer)
		{
			if (refer == null)
			{
				return;
			}
			// name checking at reference
			if (needCheckNamesForRefernce() && nameChecker != null)
			{
				// The false argument is passed on to the name checker; a rejected reference is
				// skipped before it is resolved.
				if (!nameChecker.CheckNames(refer, false))
				{
					return;
				}
			}
			SciElement refEl = refer.ReferencedElement;
			// An unresolved reference counts only when it is a new-expression whose class is
			// known; any anonymous class it creates is also checked for overrides.
			if (refEl == null)
			{
				// COMMON sci bug: as if in target language constructor invocation is unknown expression
				SciClass newClass = SciHelper.getClassReferencedInNew(refer);
				if (newClass != null)
				{
					if (needsReferenceSplitting())
					{
						foreach (SciReference newClassRef in ReferenceAnalyzer.analyzeAndSplitReference(refer))
						{
							SciElement newClassRefEl = newClassRef.ReferencedElement;
							if (newClassRefEl != null)
							{
								compareReference(newClassRef, newClassRefEl);
							}
						}
					}
					else
					{
						compareReference(refer, newClass);
					}
					SciClass anonymousClass = SciTools.getAnonymousClass(refer);
					if (anonymousClass != null)
					{
						overridesChecker.searchOverrides(anonymousClass);
					}
				}
			}
			else
			{
				// NB!: because of this statement we loose class referencing reference in
				// cases like: void Foo.TestConstructor() { new A(); } in target lang like C#
				if (treatConstructorReferenceAsClassReference() && refEl.Kind == SciElementKind.Constructor)
				{
					// When enabled, a constructor reference is matched as a reference to its
					// class.
					refEl = ((SciMethod) refEl).ContainingClass;
				}
				// something referenced with known type; second check is for instantiation of template for compilers without porto-template instantiation
				if (needsReferenceSplitting())
				{
					// Each segment is compared on its own. A segment that refers to a template
					// instance first visits each type argument as a separate reference and is then
					// compared against the template itself.
					foreach (SciReference segment in ReferenceAnalyzer.analyzeAndSplitReference(refer))
					{
						SciElement segmentElement = segment.ReferencedElement;
						if (segmentElement is SciTemplateInstantiation) // term is instance of template
						{
							SciTemplateInstantiation tmplInst = (SciTemplateInstantiation) segmentElement;
							IEnumerable specParams = tmplInst.SpecializedParameters;
							foreach (SciTemplateSpecializedParameter tsp in specParams)
							{
								visitReference((SciType) tsp.Value);
							}
							segmentElement = tmplInst.InstantiatedTemplate;
						}
						// Members of template instances are unwrapped, possibly through several
						// levels, to the member of the template.
						while (segmentElement is SciTemplateChildInstantiation) // nested, i.e. member of template instance
						{
							segmentElement = (SciElement) ((SciTemplateChildInstantiation) segmentElement).InstantiatedObject;
						}
						if (segmentElement != null)
						{
							// reference is splitted to "segments" !!! do not check kind or namespace qualifier !!!
							compareReference(segment, segmentElement);
						}
					}
				}
				else
				{
					// reference is single => do not split
					// do not check kind or namespace qualifier !!!
					compareReference(refer, refEl);
				}
			}
		}

		/// <summary>
		/// Compares reference has with search element. If references a search element adds it to the result list.
		/// </summary>
		/// <param name="refer">a reference</param>
		/// <param name="refEl">an element it references</param>
		protected internal virtual void compareReference(SciReference refer, SciElement refEl)
		{
			// A compiler-generated constructor is reported as a use of its class, but only if that
			// class was recorded in search. The reference is then also checked as a search
			// element, so both checks can add it.
			if (refEl.SciProperties[SciProperty.IS_CONSTRUCTOR_IMPLICIT] && refEl is SciMethod)
			{
				// this means that refEl is constructor which is compiler generated
				// compiler generated constructor is invocation of base class constructor
				// since invocation of base class constructor is referenced by
				// derived class in "class:" clause
				// we have to add this implicit invocation of base class default constructor to the result list
				// so invoke the default constructor for that class
				SciClass refClass = ((SciMethod) refEl).ContainingClass;
				if (classesWithDefaultConstructors.Contains(refClass))
				{
					addReference(refer, refClass);
				}
			}
			if (isSearchElement(refEl))
			{
				// C#/Managed C++ bug: enums are failed by sci to be referenced via qualifier
				if (isFakeEnumReference(refer, refEl))
				{
					return;
				}
				addReference(refer, refEl);
			}
		}

		protected internal virtual bool isFakeEnumReference(SciReference refer, SciElement refEl)
		{
			if (refEl.Kind == SciElementKind.Enum)
			{
				SciObject referOwner = refer.Owner;
				if (referOwner is SciMember && ((SciMember) referOwner).ContainingClass == refEl)
				{
					// reference on enum type from enum member
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Null never matches; a template instance matches when its template does.
		/// </summary>
		protected internal virtual bool isSearchElement(SciElement element)
		{
			if (element == null)
			{
				return false;
			}
			if (element is SciTemplateInstantiation)
			{
				return isSearchElement(((SciTemplateInstantiation) element).InstantiatedTemplate);
			}
			string elQName = element.QualifiedName;
			for (int i = 0; i < searchElements.Length; i++)
			{
				// check by name
				if (searchElements[i].QualifiedName.Equals(elQName))
				{
					return true;
				}
				// particular case - when we search not in project root (e.g. in namespace, class)
				// and qualified name of an element isn't equal to search element qualified name but
				// element could be located in that namespace or class (so it's qualified name conatains  namespace qualified name)
				if (searchElements[i] is SciClass &&
					searchElements[i].Project.Kind != SciProjectKind.ProjectElement &&
					!(element is SciClass))
				{
				if (isInnerClass((SciClass) searchElements[i], elQName))
				{
					return true;
				}
			}
			}
			return false;
		}

		/// <summary>
		/// Depth-first search over nested classes, returning on the first name match.
		/// </summary>
		private bool isInnerClass(SciClass cls, string elementQN)
		{
			foreach (SciClass innerClass in cls.Classes)
			{
				if (innerClass.QualifiedName.Equals(elementQN))
				{
					return true;
				}
				if (isInnerClass(innerClass, elementQN))
				{
					return true;
				}
			}
			return false;
		}

		protected internal virtual void addReference(SciReference refer, SciElement refEl)
		{
			results.addReference(refer, refEl);
		}

		/// <summary>
		/// Default hook: references are split into segments; subclasses may compare them whole.
		/// </summary>
		protected internal virtual bool needsReferenceSplitting()
		{
			return true;
		}

		/// <summary>
		/// Default hook: constructor references stay constructor references.
		/// </summary>
		internal virtual bool treatConstructorReferenceAsClassReference()
		{
			return false;
		}

		private void addOverrides(OverridesChecker overridesChecker)
		{
			// The returned list is extended in place. For example, 3 overrides and 2 originals
			// give a new 5-element array with the overrides first; when nothing is found,
			// searchElements is unchanged.
			IList overrides = overridesChecker.searchOverrides(searchRoots.GetEnumerator(), recurseNamespaces);
			if (overrides.Count > 0)
			{
				for (int i = 0; i < searchElements.Length; i++)
				{
					overrides.Add(searchElements[i]);
				}
				searchElements = new SciElement[overrides.Count];
				overrides.CopyTo(searchElements, 0);
			}
		}

		/// <summary>
		/// Sizes the progress total. A class root counts 1 whatever it contains, namespaces count
		/// their classes, and files count classes in their namespaces and declarations.
		/// </summary>
		private int countClasses()
		{
			int count = 0;
			foreach (SciObject obj in searchRoots)
			{
				if (obj is SciNamespace)
				{
					count += countClasses((SciNamespace) obj);
				}
				else if (obj is SciClass)
				{
					count++;
				}
				else if (obj is SciFile)
				{
					count += countClasses((SciFile) obj);
				}
			}
			return count;
		}

		private int countClasses(SciFile file)
		{
			int count = 0;
			IEnumerable objects = file.Objects;
			foreach (SciObject obj in file.Objects)
			{
				if (obj is SciClass)
				{
					count++;
				}
				else if (obj is SciNamespace)
				{
					count += countClasses((SciNamespace) obj);
				}
				else if (obj is SciNamespaceDeclaration)
				{
					count += countClasses((SciNamespaceDeclaration) obj);
				}
			}
			return count;
		}

		/// <summary>
		/// Namespace declarations count class parts as well as classes, recursing into nested
		/// declarations.
		/// </summary>
		private int countClasses(SciNamespaceDeclaration nspDecl)
		{
			int count = 0;
			foreach (SciObject obj in nspDecl.Objects)
			{
				if (obj is SciClass)
				{
					count++;
				}
				else if (obj is SciClassPart)
				{
					count++;
				}
				else if (obj is SciNamespaceDeclaration)
				{
					count += countClasses((SciNamespaceDeclaration) obj);
				}
			}
			return count;
		}

		private int countClasses(SciNamespace ns)
		{
			int count = 0;
			// Counts only the namespace's direct classes; nested namespaces are added only when
			// recursion is on, matching the walk.
			foreach (SciClass cls in ns.Classes)
			{
				count++;
			}
			if (recurseNamespaces)
			{
				foreach (SciNamespace subNamespace in ns.Namespaces)
				{
					count += countClasses(subNamespace);
				}
			}
			return count;
		}

		protected internal void addSearchRoot(SciObject obj)
		{
			// Roots in languages RefactoringUtils rejects are dropped, and duplicates are kept out
			// so no root is walked twice.
			if (RefactoringUtils.isLanguageLegal(obj.Language) && !searchRoots.Contains(obj))
			{
				searchRoots.Add(obj);
			}
		}

		/// <summary>
		/// Picks, for each search element, the smallest scope that can contain its references.
		/// Recursion is switched on first, so the pruning at the end is valid.
		/// </summary>
		protected internal virtual void fillSearchRoots()
		{
			// namespace search roots
			recurseNamespaces = true;
			for (int i = 0; i < searchElements.Length; i++)
			{
				SciElement element = searchElements[i];
				if (element.Kind == SciElementKind.Namespace)
				{
					SciObject cs = element.ContainingScope;
					if (cs == null)
					{
						// A namespace with no scope is searched through its parent namespace, which
						// holds every unit that can use it, or else through the project's root.
						cs = ((SciNamespace) element).ParentNamespace() ?? element.Project.RootNamespace;
					}
					addSearchRoot(cs);
				}
				else if (element.Kind == SciElementKind.TemplateParameter)
				{
					// A template parameter with no scope falls back to its owner, narrowed to the
					// body when the owner is a routine.
					SciObject cs = element.ContainingScope;
					if (cs == null)
					{
						cs = ((SciParameter) element).Owner;
						if (cs is SciRoutine)
						{
							cs = ((SciRoutine) cs).Body;
						}
					}
					addSearchRoot(cs);
				}
				else if (element is SciParameter && ((SciParameter) element).Owner is SciRoutine)
				{
					// A routine's parameter is seen in the routine's body only.
					addSearchRoot(((SciRoutine) ((SciParameter) element).Owner).Body);
				}
				else if (element.SciProperties[SciProperty.HAS_PRIVATE_VISIBILITY])
				{
					// A private element is searched only in the class the language helper returns
					// for it.
					addSearchRoot(LanguageHelperAccess.getLanguageHelper(language).getPrivateVisibilityClass(element));
				}
				else if (element.SciProperties[SciProperty.HAS_GLOBAL_VISIBILITY])
				{
					addSearchRoot(element.Project.RootNamespace);
				}
				else
				{
					// Classes that can be inherited, members that can be hidden or overridden, and
					// namespaces also pull in the roots of referenced projects.
					bool searchInReferencedProjects = false;
					if (element is SciClass)
					{
						searchInReferencedProjects = LanguageHelperAccess.getLanguageHelper(element).canBeInherited((SciClass)element);
					}
					else if (element is SciMember)
					{
						searchInReferencedProjects = LanguageHelperAccess.getLanguageHelper(element).canBeHiddenOrOverriden((SciMember)element);
					}
					else if (element is SciNamespace)
					{
						searchInReferencedProjects = true;
					}
					ICollection<SciNamespace> roots = SciHelper.getProjectRootsToSearchIn(new SciElement[]{element}, searchInReferencedProjects);
					foreach (SciNamespace root in roots)
					{
						addSearchRoot(root);
					}
				}
			}
			// A class root is redundant when any namespace in its containing chain is itself a
			// root, since walking that namespace recursively reaches the class. For example, the
			// roots N and class N.A leave only N. Only class roots are pruned.
			List<SciObject> redundant = new List<SciObject>();
			foreach (SciObject sr in searchRoots)
			{
				SciNamespace container = null;
				if (sr is SciClass)
				{
					container = SciGateAccess.Gate.getContainingNamespace((SciClass)sr); // does not return elements of kind "File"
				}
				while (container != null) // Particular case of bug in returning namespaces by getContainingNamespace for the nested namespaces
				{
					if (searchRoots.Contains(container))
					{
						if (!redundant.Contains(sr))
						{
							redundant.Add(sr);
						}
						break;
					}
					else
					{
						container = container.ContainingScope as SciNamespace;
					}
				}
			}
			// Removal happens after the loop because changing searchRoots while enumerating it
			// would throw.
			foreach (SciObject redundantRoot in redundant)
			{
				searchRoots.Remove(redundantRoot);
			}
		}

		/// <summary>
		/// Returns the enclosing class of a class, member or variable; any other element kind
		/// throws ArgumentException.
		/// </summary>
		protected internal static SciClass getContainingClass(SciElement element)
		{
			if (element is SciClass)
			{
				return ((SciClass) element).ContainingClass;
			}
			else if (element is SciMember)
			{
				return ((SciMember) element).ContainingClass;
			}
			else if (element is SciVariable)
			{
				return SciTools.getContainingClass(element);
			}
			else
			{
				throw new ArgumentException("Search elements may be either classes or members");
			}
		}

		/// <summary>
		/// Virtual factory so subclasses can supply their own results type; it is called from the
		/// constructor.
		/// </summary>
		protected internal virtual ReferenceSearchResults CreateResults()
		{
			return new ReferenceSearchResults();
		}
	}
}
