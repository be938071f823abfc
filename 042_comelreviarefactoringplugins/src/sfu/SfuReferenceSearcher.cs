/*
 * Finds references to a set of selected code-model elements, within a chosen scope (current file,
 * project or solution), with options for including members, derived classes, overrides,
 * implementations, import directives and plain usages. The constructor reads every option into
 * fields once, and search() hands an expanded copy of the selection to the base ReferenceSearcher.
 * The protected overrides supply the search roots, the name checker and the overrides checker.
 * They also prune or extend the walk over files, namespaces, classes, members and code blocks,
 * recording derived classes, import directives and references into Results. processedFiles is
 * shared across the whole walk so that each file's directives are scanned at most once.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Elrevia.SCI;

using com.elrevia.refactoring.service.sfu;
using com.elrevia.refactoring.service.ui;
using com.elrevia.refactoring.gate;
using com.elrevia.refactoring.plugins.searcher.references;
using com.elrevia.refactoring.plugins.util;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.searcher.references.namecheck;

namespace com.elrevia.refactoring.plugins.sfu
{
	internal class SfuReferenceSearcher : ReferenceSearcher
	{
		private const Boolean TRACE = false;

		private SfuParameters parameters;
		private SfuParameters.Scope searchScope;
		/// <summary>
		/// When set, the selected elements themselves, and namespace declarations of selected
		/// namespaces, are not walked, so their own declarations are not reported.
		/// </summary>
		private Boolean optionSkipSelf;
		private Boolean optionMembers;
		private Boolean optionFullInheritance;
		private Boolean optionOverriding;
		private Boolean optionDerived;
		private Boolean optionImplementing;
		private Boolean optionImports;
		private Boolean optionUsages;

		/// <summary>
		/// Qualified names of files whose using and alias directives searchInClass has already
		/// scanned; it keeps a file holding several classes or class parts from being scanned and
		/// reported more than once.
		/// </summary>
		private List<String> processedFiles = new List<String>();

		/// <summary>
		/// Options are read once here; the search methods consult these fields and go back to
		/// parameters only for the elements, context files and current project.
		/// </summary>
		internal SfuReferenceSearcher(ProgressIndicator progress, SfuParameters parameters)
			: base(progress)
		{
			this.parameters = parameters;
			this.searchScope = this.parameters.getScope();
			this.optionSkipSelf = this.parameters.getOptionSkipSelf();
			this.optionMembers = this.parameters.getOptionMembers();
			this.optionFullInheritance = this.parameters.getOptionFullInheritance();
			this.optionOverriding = this.parameters.getOptionOverriding();
			this.optionDerived = this.parameters.getOptionDerived();
			this.optionImplementing = this.parameters.getOptionImplementing();
			this.optionImports = this.parameters.getOptionImports();
			this.optionUsages = this.parameters.getOptionUsages();
		}

		#region __________________________ Search Stuff __________________________

		internal virtual bool search()
		{
			return base.search(this.ElementsArray);
		}

		/// <summary>
		/// Rebuilt on every get and used by both search and createNameChecker. Example: a selection
		/// holding namespace N with classes A and B, with the derived option on, gives [N, A, B],
		/// so classes that derive from A or B can be reported.
		/// </summary>
		SciElement[] ElementsArray
		{
			get
			{
				List<SciElement> _Array = new List<SciElement>();
				foreach (SciElement elem in parameters.Elements)
				{
					_Array.Add(elem);
					if (elem.Kind == SciElementKind.NAMESPACE && optionDerived)
					{
						// Need to search in namespaces for derived classes.
						IEnumerable classes = ((SciNamespace)elem).Classes;
						foreach (SciClass clazz in classes)
							_Array.Add(clazz);
					}
				}
				return _Array.ToArray();
			}
		}

		/// <summary>
		/// Passes the overriding and implementing options on, so the checker knows which of the two
		/// relationships to report.
		/// </summary>
		protected internal override OverridesChecker createOverridesChecker(SciElement[] searchElements, ReferenceSearchResults results, ProgressIndicator progress)
		{
			return new OverridesChecker(searchElements, results, progress, optionOverriding, optionImplementing);
		}

		/// <summary>
		/// Picks where to look for each selected element. Some branches call addSearchRoot
		/// directly, while others collect into roots, which is deduplicated before being added. The
		/// unresolved-language and namespace branches return from the whole method, so elements
		/// after that one are not processed.
		/// </summary>
		protected internal override void fillSearchRoots()
		{
			List<SciObject> roots = new List<SciObject>();

			recurseNamespaces = true;

			for (int i = 0; i < searchElements.Length; i++)
			{
				SciElement elem = searchElements[i];

				// An element whose language is not legal is handled through its context file: a
				// context file in an illegal language also searches every legal project; otherwise
				// the scope decides.
				if (!RefactoringUtils.isLanguageLegal(elem.Language))
				{
					// If the identifier is unresolved:
					// 1) If the language legal, add its referenced project to the search.
					// 2) If the language is not legal, add entire model.

					SciFile contextFile = this.parameters.getContextFile(elem);
					if (RefactoringUtils.isLanguageLegal(contextFile.Language) == false)
					{
						IEnumerable projects = SciModelAccess.Model.Projects();
						foreach (SciProject proj in projects)
						{
							if (RefactoringUtils.isLanguageLegal(proj.Language))
								addSearchRoot(proj.RootNamespace);
						}
					}
					else
					{
						if (this.searchScope == SfuParameters.Scope.CURRENT_FILE)
						{
							addSearchRoot(contextFile);
							return;
						}

						if (this.searchScope == SfuParameters.Scope.PROJECT)
						{
							addSearchRoot(contextFile.Project.RootNamespace);
							return;
						}

						// Solution scope on an unresolved element asks for project roots with the
						// abstract-search flag set to true.
						IEnumerable reachableSearchRoots = SciHelper.getProjectRootsToSearchInModel(true);
						foreach (SciNamespace reachableNS in reachableSearchRoots)
							addSearchRoot(reachableNS);
					}
					return;
				}

				// A namespace is searched in its context file's project under project scope, and
				// in every project of the model under any other scope.
				if (elem.Kind == SciElementKind.NAMESPACE)
				{
					SciFile contextFile = this.parameters.getContextFile(elem);
					if (this.searchScope == SfuParameters.Scope.PROJECT)
					{
						addSearchRoot(contextFile.Project.RootNamespace);
					}
					else
					{
						foreach (SciProject proj in SciModelAccess.Model.Projects())
							addSearchRoot(proj.RootNamespace);
					}
					return;
				}
				else if (elem.Kind == SciElementKind.NAMESPACE_DECLARATION)
				{
					addSearchRoot(elem.ContainingScope);
				}
				else if (elem.Kind == SciElementKind.TEMPLATE_PARAMETER)
				{
					addSearchRoot(((SciTemplateNonSpecializedParameter)elem).Owner);
				}
				else if (elem.Kind == SciElementKind.PARAMETER)
				{
					// A parameter without a containing scope falls back to its owner, and to the
					// owner's body when that is a routine, so only the code that can see the
					// parameter is searched.
					SciObject scope = elem.ContainingScope;
					if (scope == null)
					{
						SciParameter param = (SciParameter)elem;
						scope = param.Owner;
						if (scope is SciRoutine)
							scope = ((SciRoutine)scope).Body;
					}
					roots.Add(scope);
				}
				else if (elem.SciProperties[SciProperty.PRIVATE])
				{
					// Private elements are searched only inside the class the language helper
					// reports as bounding private visibility.
					addSearchRoot(LanguageHelperAccess.getLanguageHelper(elem.Language).getPrivateVisibilityClass(elem));
				}
				else if (elem.SciProperties[SciProperty.PROTECTED])
				{
					// Protected elements get the element's file under current-file scope and its
					// project root otherwise; there is no solution-wide case here.
					SciObject scope;
					if (this.searchScope == SfuParameters.Scope.CURRENT_FILE)
						scope = elem.ContainingFile;
					else
						scope = elem.Project.RootNamespace;
					roots.Add(scope);
				}
				else
				{
					// This is more robust. The other code is dependent
					// upon the Refactoring Interface of having the context file set.

					if (this.searchScope == SfuParameters.Scope.CURRENT_FILE)
					{
						// Falls back from the element's own context file to the general context
						// file and then to the file containing the element.
						if (this.parameters.getContextFile(elem) != null)
							roots.Add(this.parameters.getContextFile(elem));
						else if (this.parameters.getContextFile() != null)
							roots.Add(this.parameters.getContextFile());
						else
							roots.Add(elem.ContainingFile);
					}
					else if (this.searchScope == SfuParameters.Scope.PROJECT)
					{
						if (this.parameters.getCurrentProject() != null)
							roots.Add(this.parameters.getCurrentProject().RootNamespace);
						else
							roots.Add(elem.Project.RootNamespace);
					}
					else
					{
						// abstractSearch is true for classes that can be inherited, members that
						// can be hidden or overridden, and namespaces;
						// getProjectRootsToSearchInModel receives this flag.
						Boolean abstractSearch = false;
						if (elem is SciClass)
							abstractSearch = LanguageHelperAccess.getLanguageHelper(elem).canBeInherited((SciClass)elem);
						else if (elem is SciMember)
							abstractSearch = LanguageHelperAccess.getLanguageHelper(elem).canBeHiddenOrOverriden((SciMember)elem);
						else if (elem is SciNamespace)
							abstractSearch = true;

						IEnumerable projects = SciHelper.getProjectRootsToSearchInModel(abstractSearch);
						foreach (SciNamespace proj in projects)
						{
							roots.Add(proj);
						}
					}
				}
			}
			// Deduplication pass over roots. A class is dropped when any namespace enclosing it is
			// also a root. For files, and for namespaces compared by identity, later copies are
			// dropped and the first is kept. Example: roots [N, C, F, F'] where C lies in N, and F
			// and F' share a qualified name, end as [N, F].
			ArrayList toDeleteList = new ArrayList();
			for (Int32 i1 = 0; i1 < roots.Count; i1++)
			{
				Object item = roots[i1];
				SciNamespace grandNS = null;
				if (item is SciClass)
				{
					// find out if namespace of this class is already present in roots, should not search inside that namespace

					grandNS = SciGateAccess.Gate.getContainingNamespace((SciClass)item);
					while (grandNS != null)
					{
						if (roots.Contains(grandNS))
						{
							// Class removals are deferred to toDeleteList rather than removed in
							// place, so the index loop over roots is not shifted.
							toDeleteList.Add(item);
							break;
						}
						grandNS = grandNS.ContainingScope as SciNamespace;
					}
				}
				else if (item is SciFile)
				{
					string fileName = ((SciFile)item).QualifiedName;
					for (int i2 = i1 + 1; i2 < roots.Count; i2++)
					{
						Object item2 = roots[i2];
						if (item2 is SciFile && ((SciFile)item2).QualifiedName.Equals(fileName))
						{
							roots.RemoveAt(i2);
							// Stepping back after RemoveAt lets the element that moved into slot
							// i2 be checked too.
							i2--;
						}
					}
				}
				else if (item is SciNamespace)
				{
					for (int i2 = i1 + 1; i2 < roots.Count; i2++)
					{
						if (roots[i2] == item)
						{
							roots.RemoveAt(i2);
							i2--;
						}
					}
				}

			}
			foreach (Object obj in toDeleteList)
			{
				roots.Remove((SciObject)obj);
			}
			for (int i1 = 0; i1 < roots.Count; i1++)
			{
				addSearchRoot(roots[i1]);
			}
		}

		/// <summary>
		/// True when the element falls inside the chosen scope. With current-file scope, the
		/// element's file must be the context file of one of the selected elements (its own file where
		/// none was set). With project scope, its project must be the current project (with none set,
		/// the project of one of the selected elements). With solution scope, its project must be one
		/// of the model's projects. Any other scope value gives false.
		/// </summary>
		private Boolean IsFromSelectedScope(SciElement elem)
		{
			Boolean selectedScope = false;
			if (this.searchScope == SfuParameters.Scope.CURRENT_FILE)
			{
				foreach (SciElement contextElem in this.parameters.Elements)
				{
					SciFile contextFile = this.parameters.getContextFile(contextElem) ?? contextElem.ContainingFile;
					if (contextFile != null && contextFile.Equals(elem.ContainingFile))
					{
						selectedScope = true;
						break;
					}
				}
			}
			else if (this.searchScope == SfuParameters.Scope.PROJECT)
			{
				SciProject currentProject = this.parameters.getCurrentProject();
				if (currentProject != null)
					selectedScope = currentProject.Equals(elem.Project);
				else
				{
					foreach (SciElement contextElem in this.parameters.Elements)
					{
						if (contextElem.Project != null && contextElem.Project.Equals(elem.Project))
						{
							selectedScope = true;
							break;
						}
					}
				}
			}
			else if (this.searchScope == SfuParameters.Scope.SOLUTION)
			{
				SciProject proj = elem.Project;
				foreach (SciProject sciProj in SciModelAccess.Model.Projects())
				{
					if (proj.Equals(sciProj))
					{
						selectedScope = true;
						break;
					}
				}
			}
			return selectedScope;
		}

		/// <summary>
		/// Skips the project's root namespace and namespaces outside the selected scope. It takes
		/// the file the language helper returns for this namespace's name and project, and records
		/// every uses directive in it whose unit name equals the name of a selected namespace.
		/// Selected elements that are not namespaces contribute nothing here.
		/// </summary>
		private void searchUsesDirectives(SciNamespace ns)
		{
			if (ns == ns.Project.RootNamespace)
				return;

			if (!this.IsFromSelectedScope(ns))
				return;

			LanguageHelper langHelper = LanguageHelperAccess.getLanguageHelper(ns.Language);
			SciFile file = langHelper.getFileToPasteInto(ns.Name, ns.Project);

			foreach (SciElement srchElem in searchElements)
			{
				SciNamespace srchNs = srchElem as SciNamespace;
				if (srchNs != null)
				{
					foreach (SciObject sciObj in file.Objects)
					{
						SciUsesDirective usesDirective = sciObj as SciUsesDirective;
						if (usesDirective != null && usesDirective.UnitName.Equals(srchNs.Name))
							this.Results.addReference(usesDirective, srchNs);
					}
				}
			}
		}

		protected internal override void searchInFile(SciFile file)
		{
			base.searchInFile(file);
		}

		protected internal override void searchInNamespace(SciNamespace ns, bool recurse)
		{
			// Uses directives are checked before the base walk of the namespace, and only when the
			// imports option is on.
			if (optionImports)
				searchUsesDirectives(ns);
			base.searchInNamespace(ns, recurse);
		}

		protected internal override void searchInObject(SciObject o)
		{

			// Skips a selected element itself, and a namespace declaration that declares a
			// selected namespace, so the declaration site is not reported as a reference.
			if (this.optionSkipSelf)
			{
				if (Array.IndexOf(searchElements, o) >= 0)
					return;
				if (o is SciNamespaceDeclaration)
				{
					if (Array.IndexOf(searchElements, ((SciNamespaceDeclaration)o).Namespace) >= 0)
						return;
				}
			}

			base.searchInObject(o);
		}

		protected internal override void searchInMember(SciMember mem)
		{
			if (this.optionSkipSelf && Array.IndexOf(searchElements, mem) >= 0)
				return;
			// Without any option that needs code bodies, members are not walked at all.
			if (!areUsagesSearched())
				return;
			// Search the function parameter list.
			if (this.optionMembers && mem is SciFunction)
			{
				SciParameterList plist = ((SciFunction)mem).ParameterList;
				foreach (SciParameter p in plist.Parameters)
				{
					SciVariable variable = p;
					if (variable != null)
					{
						SciExpression initVal = variable.InitialValue;
						if (initVal != null)
							initVal.VisitReferences(visitReference);
					}
				}
			}
			base.searchInMember(mem);
		}

		protected internal override void searchInCodeBlock(SciCodeBlock blk)
		{
			if (!areUsagesSearched())
				return;
			base.searchInCodeBlock(blk);
		}


		protected internal override void searchInClass(SciClass cls)
		{
			if (this.optionSkipSelf && Array.IndexOf(searchElements, cls) >= 0)
				return;
			// Directives are scanned per file: a single-parted class uses its one file, and a
			// class in several parts uses each part's file, with processedFiles preventing
			// repeats.
			if (this.optionImports)
			{
				// This is in case we have a partial class (C#) where part of the class is
				// defined in a different file.
				if (cls.IsSingleParted)
				{
					SciFile clsFile = cls.ContainingFile;
					if (clsFile != null)
					{
						String clsFileName = clsFile.QualifiedName;
						if (!processedFiles.Contains(clsFileName))
						{
							processedFiles.Add(clsFileName);
							findImports(clsFile.Objects);
						}
					}
				}
				else
				{
					// The class is defined in multiple parts: find the containing file for each part
					foreach (SciClassPart classPart in cls.Parts)
					{
						SciFile clsFile = classPart.ContainingFile;
						String clsFileName = clsFile.QualifiedName;
						if (!processedFiles.Contains(clsFileName))
						{
							processedFiles.Add(clsFileName);
							findImports(clsFile.Objects);
						}
					}
				}
			}

			if (this.optionDerived)
			{
				SciClass derived;
				// A first check without the table looks only at the class's direct extends list
				// against the selected elements.
				if ((derived = isDerived(cls, this.searchElements, false)) != null)
				{
					// If class found, shouldn't have to check if derived choice required
					// (search that is smarter).
					if (IsFromSelectedScope(cls))
						this.Results.addDerived(cls, derived);
				}
				else
				{
					if (this.optionFullInheritance)
					{
						// We searched through our inheritance list and didn't find any derived
						// elements (searchElements).  We need to search further down our inheritance
						// hierarchy by repeating this test with each ancestor as the cls parameter
						// until we find it or we run out of ancestors to check.
						Hashtable inhTable = new Hashtable(); // <SciClass,SciClasses>
						// With full inheritance, the table maps each class on the successful path
						// to its parent on that path. Example: C extends B, B extends A, and A is
						// selected; the first check on C fails, the recursion records B→A and C→B,
						// and both are reported if in scope.
						derived = isDerived(cls, this.searchElements, false, inhTable);
						if (derived != null)
						{
							foreach (SciClass key in inhTable.Keys)
							{
								SciClass parent = (SciClass)inhTable[key];
								// Add to result found only if its from user selected scope.
								if (IsFromSelectedScope(key))
									this.Results.addDerived(key, parent);
							}
						}

						// Also checks the class against classes already reported as derived, so a
						// class extending one found earlier in the walk is reported as well.
						if (this.Results.DerivedCount > 0)
						{
							// We need to recursively check each derivation from the initial search elements to see if
							// this search element is derived from them also.
							if ((derived = isDerived(cls, this.Results.DerivedAsArray, false)) != null)
								if (IsFromSelectedScope(cls))
									this.Results.addDerived(cls, derived);
						}
					}
				}
			}

			// Implementation is checked through the implements list for items of kind CLASS,
			// regardless of the full-inheritance option; a match is added without the scope check
			// used for derivation.
			if (this.optionImplementing && cls.Kind == SciElementKind.CLASS)
			{
				// Note that implementing does not require fullInheritance.
				SciClass derived = isDerived(cls, this.searchElements, true);
				if (derived != null)
					this.Results.addDerived(cls, derived);
			}

			// Derivation and import work above still runs even when usages are not searched; only
			// the base walk of the class body is skipped.
			if (!areUsagesSearched()) // no need to check usages of self
				return;
			base.searchInClass(cls);
		}

		protected internal override void searchInDelegate(SciDelegate delegat)
		{
			if (this.optionSkipSelf && Array.IndexOf(searchElements, delegat) >= 0)
				return;
			if (!areUsagesSearched())
				return;
			base.searchInDelegate(delegat);
		}

		private Boolean areUsagesSearched()
		{
			// Code bodies are needed when members, usages or overriding are searched, or when
			// implementing is searched and the selection holds a member.
			return (optionMembers || optionUsages || optionOverriding || (optionImplementing && containsMember(searchElements)));
		}

		private static Boolean containsMember(SciElement[] elts)
		{
			for (Int32 i = 0; i < elts.Length; i++)
			{
				if (elts[i] is SciMember)
					return (true);
			}
			return (false);
		}

		private static Boolean containsNamespace(SciElement[] elts)
		{
			for (Int32 i = 0; i < elts.Length; i++)
			{
				if (elts[i].Kind == SciElementKind.NAMESPACE)
					return (true);
			}
			return (false);
		}

		internal override Boolean needCheckNamesForRefernce()
		{
			return (false);
		}

		protected internal override Boolean needCheckNamesForClass()
		{
			return (true);
		}

		/// <summary>
		/// The names given to the checker are those of the expanded selection, plus, with the
		/// members option, the names of every member of each selected class. Example: class Foo
		/// with members Bar and Baz gives [Foo, Bar, Baz]; duplicates are not removed.
		/// </summary>
		protected internal override NameChecker createNameChecker()
		{
			List<String> names = new List<String>();
			SciElement[] elts = this.ElementsArray;
			for (int k = 0; k < elts.Length; k++)
				names.Add(elts[k].Name);

			if (optionMembers)
			{
				for (int j = 0; j < elts.Length; j++)
				{
					if (elts[j] is SciClass)
					{
						SciClass clazz = (SciClass)elts[j];
						foreach (SciMember mem in clazz.Members)
						{
							names.Add(mem.Name);
						}
					}
				}
			}

			return NameCheckerFactory.Instance.createChecker(names.ToArray());
		}

		/// <summary>
		/// A reference to a default constructor is recorded against its class, when that class is
		/// in classesWithDefaultConstructors and usages are on. Other references are recorded when
		/// usages are on, the target is a selected element and the reference is not a fake enum
		/// reference; otherwise they are recorded when the target is a member of a selected class.
		/// </summary>
		protected internal override void compareReference(SciReference refer, SciElement refEl)
		{
			if (refEl.SciProperties[SciProperty.DEFAULT_CONSTRUCTOR])
			{
				if (refEl is SciMethod)
				{
					SciClass clazz = ((SciMethod)refEl).ContainingClass;
					if (classesWithDefaultConstructors.Contains(clazz) && this.optionUsages)
						addReference(refer, clazz);
				}
			}
			else
			{
				if (this.optionUsages && isSearchElement(refEl) && !this.isFakeEnumReference(refer, refEl))
					addReference(refer, refEl);
				else if (refEl is SciMember && isMember((SciMember)refEl, searchElements))
					addReference(refer, refEl);
			}
		}

		private SciClass isDerived(SciClass clazz, Object[] elementSet, Boolean searchImplements)
		{
			return isDerived(clazz, elementSet, searchImplements, null);
		}

		/// <summary>
		/// Scans the extends list, or the implements list when searchImplements is true, and
		/// returns the first entry found in elementSet. Without a table there is no recursion. With
		/// a table, each non-matching class entry is searched recursively. On success the method
		/// records clazz mapped to its immediate parent on that path, and returns the matched
		/// element from the deepest level. Null, empty sets and a missing list give null.
		/// </summary>
		private SciClass isDerived(SciClass clazz, Object[] elementSet, Boolean searchImplements, Hashtable inhTable)
		{
			if (clazz == null || elementSet == null || elementSet.Length == 0)
				return null;

			SciInheritanceList inhList = searchImplements ? clazz.ImplementsList : clazz.ExtendsList;
			if (inhList == null)
				return null;

			foreach (SciInheritance inhElem in inhList.Inheritences)
			{
				SciElement refElem = inhElem.ReferencedElement;
				if (refElem != null && Array.IndexOf(elementSet, refElem) >= 0)
				{
					if (inhTable != null && !inhTable.ContainsKey(clazz))
						inhTable.Add(clazz, refElem);
					return (SciClass)refElem; // We were told to return on match.
				}
				else if (inhTable != null && refElem is SciClass)
				{
					// The top level elementSet element that we were checking agains was
					// not found at this hierarchy level so if the inhTable is != null
					// then the calling routine wants all the levels down the hierarchy
					// that the searchElements are derived from.
					// Recursive algorithm would go on forever without the first condition.
					SciClass refClass = isDerived((SciClass)refElem, elementSet, searchImplements, inhTable);
					if (refClass != null)
					{
						if (!inhTable.ContainsKey(clazz))
							inhTable.Add(clazz, refElem);
						return refClass; // We were told to return on match.
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Always false without the members option; otherwise true only when mem is, by identity, a
		/// member of one of the selected classes.
		/// </summary>
		private Boolean isMember(SciMember mem, SciElement[] elementSet)
		{
			if (!optionMembers)
				return (false);
			for (int i = 0; i < elementSet.Length; i++)
			{
				SciElement e = elementSet[i];
				if (e is SciClass)
				{
					IEnumerable enumerator = ((SciClass)e).Members;
					if (enumerator != null)
					{
						foreach (SciMember m in enumerator)
						{
							if (mem == m)
								return (true);
						}
					}
				}
			}
			return (false);
		}

		/// <summary>
		/// For alias and using directives, the directive's reference is compared against the
		/// selection. When needsReferenceSplitting is true, the reference is first split and each
		/// part with a resolved element is compared. Namespace declarations are scanned recursively
		/// for nested directives.
		/// </summary>
		private void findImports(System.Collections.IEnumerable objects)
		{
			foreach (SciObject o in objects)
			{
				if (o is SciDirective)
				{
					SciDirective sd = (SciDirective)o;
					SciReference r = null;
					switch (sd.Kind)
					{
						case SciDirectiveKind.ALIAS:
							r = ((SciAliasDirective)sd).GetReference();
							break;
						case SciDirectiveKind.USING:
							r = ((SciUsingDirective)sd).GetReference();
							break;
						default:
							// Other directive kinds carry no reference to check, so the loop moves
							// on to the next object.
							continue;
					}
					if (r != null)
					{
						if (needsReferenceSplitting())
						{
							SciReference[] refs = ReferenceAnalyzer.analyzeAndSplitReference(r);
							foreach (SciReference splitReference in refs)
							{
								SciElement splitReferenced = splitReference.ReferencedElement;
								if (splitReferenced != null)
									compareReference(splitReference, splitReferenced);
							}
						}
						else
						{
							SciElement e = r.ReferencedElement;
							if (e != null)
								this.compareReference(r, e);
						}
					}
				}
				else if (o is SciNamespaceDeclaration)
				{
					// Not sure - this may not be possible in Delphi.
					findImports(((SciNamespaceDeclaration)o).Objects);
				}
			}
		}

		#endregion
	}
}
