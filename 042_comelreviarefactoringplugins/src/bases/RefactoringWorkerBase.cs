/*
 * Base for refactoring workers that keeps the pieces a refactoring needs to build and apply source
 * changes. The changer, nodes keeper and change list are each created on first access, and the
 * change list is built from the other two. prepare hands the change list to the conflict list, and
 * Problems joins the searcher problems with the conflicts' problems. Undo refreshes timestamps
 * through the changer and empties the change list, so redo has to run prepare and then _refactor
 * to rebuild it. The nested StaticMemberRefChanger walks reference search results for moved static
 * members and adds rewrites of those references to the enclosing worker's change list.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.SCI;
using GenericFactory = Elrevia.SCI.SciGenericFactory;
using ProblemList = com.elrevia.refactoring.service.ProblemList;
using PreviewInfoNode = com.elrevia.refactoring.service.PreviewInfoNode;
using com.elrevia.refactoring.bases;
using com.elrevia.refactoring.service;
using Tokenizer = com.elrevia.refactoring.plugins.util.SupportClass.Tokenizer;
using com.elrevia.refactoring.plugins.changes;
using com.elrevia.refactoring.plugins.conflicts;
using com.elrevia.refactoring.plugins.util.preview;
using com.elrevia.refactoring.plugins.util.sci;
using com.elrevia.refactoring.plugins.util.sci.collections;

namespace com.elrevia.refactoring.plugins.bases
{
    /// <summary> Standard immplementation of
    /// <see cref="com.elrevia.refactoring.service.RefactoringWorker"/>
	/// interface.
	/// </summary>
	public abstract class RefactoringWorkerBase : AbstractRefactoringWorker
	{
        /// <summary>
        /// Filled only through addSearcherProblems; it is read when Problems builds its merged
        /// list.
        /// </summary>
        private ProblemList searcherProblems = new ProblemList();
        /// <summary>
        /// Receives the change list in prepare and single conflicts through addConflict; its own
        /// Problems are merged into the worker's Problems.
        /// </summary>
        private ConflictList conflicts = new ConflictList();

		public RefactoringWorkerBase(RefactoringParameters parameters) : base(parameters)
		{
		}
        /// <summary>  Implements operation "Undo" for all
        /// <see cref="RefactoringWorker"/>
        /// .
        /// It actually allows to undo all changes in
        /// <see cref="ChangesList"/>
        /// , then
        /// clear all changes.
        /// For more information examine definition of the protected method
        /// <see cref="AbstractRefactoringWorker._undo"/>
        /// 
        /// </summary>
        protected override void _undo()
        {
            // Timestamps are refreshed through the same changer that checkTimestamps later asks
            // through timestampsChanged.
            Changer.updateTimestamps();
            // The list object stays and is only emptied, so a later redo refills the same
            // instance.
            ChangesList.clear();
        }
		
        /// <summary> Implements operation "Redo" for all
        /// <see cref="RefactoringWorker"/>
        /// . Actually it re-creates all the changes.
        /// For more information examine definition of the protected method
        /// <see cref="AbstractRefactoringWorker._redo"/>
        /// 
        /// </summary>
        /// <exception cref="RefactoringException">if prepare() has been failed
        /// </exception>
        protected override void _redo()
        {
            // prepare must run first because _undo left ChangesList empty and _refactor works from
            // the changes that prepare sets up.
            prepare();
            _refactor();
        }

        /// <summary>
        /// Implements check state of refactoring
        /// For more information examine definition of the protected method 
        /// <see cref="AbstractRefactoringWorker._canUndo()"/>
        /// </summary>
        protected override bool _canUndo()
        {
            // Undo is allowed unconditionally here; a subclass overrides this to restrict it.
            return true;
        }

        /// <summary>
        /// Implements check state of refactoring
        /// For more information examine definition of the protected method 
        /// <see cref="AbstractRefactoringWorker._canRedo()"/>
        /// </summary>
        protected override bool _canRedo()
        {
            // Redo is allowed unconditionally here, as with _canUndo.
            return true;
        }
		
        /// <summary> This implementation of checkParameters does not check the refactoring
        /// parameters. Item
        /// <see cref="RefactoringWorkerBase"/>
        /// override the checkParameters() to customize it for your plugin.
        /// For more information examine definition of the method
        /// <see cref="AbstractRefactoringWorker.checkParameters"/>
        /// 
        /// </summary>
        /// <returns> Boolean
        /// <p>
        /// always return TRUE
        /// </returns>
        public override bool checkParameters()
        {
            // No parameter is inspected, so every parameter set is accepted unless a subclass
            // overrides this.
            return true;
        }

        /// <summary> This implementation of prepare() calculates all changes to source by
        /// using information involved in <code>searchResults</code> and adds
        /// this changes to
        /// <see cref="ChangesList"/>
        /// .
        /// <p>
        /// After the prepare() has been completed, then
        /// <see cref="ChangesList"/>
        /// contains
        /// all the changes to source. Item
        /// <see cref="RefactoringWorkerBase"/>
        /// redefine
        /// prepare() to customize it for your plugin.
        /// For more information examine definition of the method
        /// <see cref="AbstractRefactoringWorker.prepare"/>
        /// 
        /// </summary>
        public override void prepare()
        {
            // Reading ChangesList here creates it, along with Changer and NodesKeeper, if none of
            // them exists yet.
            conflicts.addChanges(ChangesList);
        }

        /// <summary>
        /// Created lazily and then reused, so every caller, including the nested changer through
        /// enclosingInstance, adds to the same list.
        /// </summary>
        protected internal virtual ChangesList ChangesList
        {
            get
            {
                // The constructor reads Changer and NodesKeeper, which are themselves lazy, so the
                // first read of this property can create all three objects.
                if (changes == null)
                    changes = new ChangesList(Changer, NodesKeeper);
                return changes;
            }
            
        }
        /// <summary>
        /// Returns all problems collected both by the searchers and by the conflicts
        /// found while preparing the changes.
        /// </summary>
        public override ProblemList Problems
        {
            get
            {
                // A new list is built on each read: searcher problems are added first, then the
                // problems of the conflict list.
                ProblemList list = new ProblemList();
                list.add(searcherProblems);
                list.add(conflicts.Problems);
                return list;
            }
            
        }
        /// <summary>The language of the project the refactoring changes.</summary>
        protected internal virtual string Language
        {
            get
            {
                // Read from Project on each access; nothing is cached.
                return Project.Language;
            }
        }

        /// <summary>  Returns LanguageHelper by current propject</summary>
        protected internal virtual LanguageHelper LanguageHelper
        {
            get
            {
                // Looked up anew on each access by the project's language. isValidIdentifier also
                // uses a second helper, obtained from Project.GetLanguageHelper.
                return LanguageHelperAccess.getLanguageHelper(Project.Language);
            }
            
        }
        /// <summary>  Returns Changer for collecting changes from changes</summary>
        public virtual com.elrevia.refactoring.plugins.changer.Changer Changer
        {
            get
            {
                // Made once by the factory and then reused by ChangesList, _undo, checkTimestamps
                // and the import handling in StaticMemberRefChanger.
                if (null == changer)
                    changer = com.elrevia.refactoring.plugins.changer.ChangerFactory.createChanger();
                return changer;
            }
            
        }
        protected internal virtual NodesKeeper NodesKeeper
        {
            get
            {
                // A NodesKeeperImpl is the default; a subclass can override the property to supply
                // another keeper.
                if (nodesKeeper == null)
                    nodesKeeper = new NodesKeeperImpl();
                return nodesKeeper;
            }
            
        }
        /// <summary>
        /// Backing field for NodesKeeper; null until the property is first read.
        /// </summary>
        private NodesKeeper nodesKeeper;
        /// <summary>
        /// Backing field for ChangesList; null until first read, and _undo only empties it.
        /// </summary>
        private ChangesList changes;
        /// <summary>
        /// Backing field for Changer; null until first read.
        /// </summary>
        private com.elrevia.refactoring.plugins.changer.Changer changer;
        
        /// <summary>  Records list of problems found by a <CODE>Searcer</CODE></summary>
        /// <param name="problems">problem list
        /// </param>
        protected internal virtual void  addSearcherProblems(ProblemList problems)
        {
            // Problems from any number of searchers build up here across calls.
            searcherProblems.add(problems);
        }
        
        /// <summary> Records a conflict found.
        /// 
        /// </summary>
        /// <seealso cref="Conflict">
        /// </seealso>
        protected internal virtual void  addConflict(Conflict conflict)
        {
            // The conflict's problems show up in Problems through the conflict list.
            conflicts.add(conflict);
        }
        
        /// <summary>  Returns debug information as a string denoted by the passed <CODE>OpenInfo</CODE> object.</summary>
        /// <param name="info">whose debug information should be returned
        /// </param>
        /// <returns> string representation of <CODE>info</CODE> object
        /// </returns>
        protected internal static System.String getInfoString(OpenInfo info)
        {
            // A null info yields null rather than the text "null"; only a missing file is written
            // as "null".
            if (info == null)
                return null;
            SciFile file = info.File;
            System.String fileName = file == null?"null":file.QualifiedName;
            // Example: a file named "pkg.File" with Start 10 and End 20 gives "pkg.File,10-20".
            return fileName + ',' + info.Start + '-' + info.End;
        }
		
		/// <summary>  Dumps the passed subtree with a title. Does nothing by default.</summary>
		/// <param name="node">what should be dumped
		/// </param>
		protected internal virtual void  dump(PreviewInfoNode node, System.String title)
		{
		}
		
		/// <summary>  Dumps the passed subtree. Does nothing by default.</summary>
		/// <param name="node">subtree to output
		/// </param>
		protected internal virtual void  dump(PreviewInfoNode node)
		{
		}
		
		/// <summary>  Checks whether the passed string is a legel identifier.</summary>
		/// <param name="name">string to check whether it is a legal identifier
		/// </param>
		/// <param name="canBeQualified">TRUE means that the identifier could be separated with
		/// language delimeter, for example Java.
		/// </param>
		/// <returns> TRUE is the string <CODE>name</CODE> is a legel identifier
		/// </returns>
		protected internal virtual bool isValidIdentifier(System.String name, bool canBeQualified)
		{
			// Identifiers are checked by this project helper, while the separator below comes from
			// the LanguageHelper property.
			SciLanguageHelper helper = Project.GetLanguageHelper();
			if (canBeQualified)
			{
			    // Each piece between separators must pass the project helper's identifier test, so
			    // with separator "." the name "a.1b" fails on "1b".
			    Tokenizer iterator = new Tokenizer(name, LanguageHelper.FqnSeparator);
			    while (iterator.HasMoreTokens())
			    {
			        System.String token = iterator.NextToken();
			        if (!helper.IsValidIdentifier(token))
			            return false;
			    }
			    // Rejects a name ending in the separator; with "." the name "a.b." is refused
			    // here, whatever the loop did with its pieces.
			    return !name.EndsWith(LanguageHelper.FqnSeparator);
			}
			// Without qualification the whole string is tested as one identifier, so a dotted name
			// is judged as it stands.
			return helper.IsValidIdentifier(name);
		}
		
		/// <summary>  Checks timestamps of all modified files</summary>
		/// <exception cref="RefactoringException">if at least one timestamps is incorrect</exception>
		protected internal virtual void  checkTimestamps()
		{
		    // The message starts with the localized header and a newline; the builder is passed to
		    // timestampsChanged, so whatever it appends follows the header in the exception text.
		    System.Text.StringBuilder msg = new System.Text.StringBuilder(I18n.getInstance().loadString("files.have.been.changed") + com.elrevia.refactoring.plugins.util.TextUtils.NL);
		    if (Changer.timestampsChanged(msg))
		    {
		        // The refactoring stops here with the collected text instead of writing over files
		        // that changed.
		        throw new RefactoringException(msg.ToString());
		    }
		}
		
		/// <summary>  Helper class used for modifying static reference</summary>
        protected internal class StaticMemberRefChanger
        {
            /// <summary>
            /// For each reference expression the code picks one of three rewrites when the
            /// referenced member is moved: replace the first operand of a member access, build a
            /// variable initializer change outside a body, or prefix the reference with the
            /// destination type inside a body. References to dependent members are prefixed with
            /// the source class instead. Any other kind of reference is skipped.
            /// </summary>
            public virtual void  addChanges(com.elrevia.refactoring.plugins.searcher.references.ReferenceSearchResults searchResults)
            {
                SciReference[] references = searchResults.getReferences();
                foreach (SciReference reference1 in references)
                {
                    SciReference reference = reference1;
                    // The referenced element is looked up before a SplitReference is unwrapped, so
                    // the lookup uses the reference exactly as the search results returned it.
                    SciElement referenced = searchResults.getReferencedElement(reference);
                    if (reference is com.elrevia.refactoring.plugins.searcher.references.SplitReference)
                        reference = ((com.elrevia.refactoring.plugins.searcher.references.SplitReference) reference).OriginalReference;
                    if (reference is SciReferenceExpression)
                    {
                        SciReferenceExpression refEx = (SciReferenceExpression) reference;
                        SciExpression parent = refEx.Parent;
                        // A member-select parent is dropped, so such a reference is never handled
                        // as a member access and goes on to the body test below.
                        if (parent != null && parent.Kind == SciExpressionKind.SCI_MEMBER_SELECT)
                            parent = null;
                        if (membersToMove.contains(referenced as SciMember))
                        {
                            // replace the reference expr
                            if (parent is SciMemberAccessExpression)
                            {
                                // change is null when the access has no operands or its first
                                // operand is not a reference expression; nothing is added then.
                                com.elrevia.refactoring.plugins.changes.ExpressionChange change = createAccessExpressionChange((SciMemberAccessExpression) parent);
                                if (change != null)
                                {
                                    enclosingInstance.ChangesList.add(change);
                                }
                            }
                            else if (!com.elrevia.refactoring.plugins.util.sci.SciTools.isInBody(refEx))
                            {
                                // Example: destination text "Dest", separator "." and reference
                                // text "x" give "Dest.x".
                                System.String newText = buildNewObjectExpressionText(refEx) + enclosingInstance.LanguageHelper.FqnSeparator + refEx.GetText();
                                SciExpression insertedExpr = refEx;
                                // Climbs to the root expression, because only that root's owner
                                // can be the variable whose initializer is rewritten.
                                while (insertedExpr.Parent != null)
                                {
                                    insertedExpr = insertedExpr.Parent;
                                }
                                SciObject es = insertedExpr.Owner;
                                // Only an owner that is a variable gets a change; with any other
                                // owner this reference is left as it is.
                                if (es is SciVariable)
                                {
                                    SciVariable var = (SciVariable) es;
                                    // The parent is passed only when the referenced element is not
                                    // a variable; for a variable it is null.
                                    enclosingInstance.ChangesList.add(
                                        new com.elrevia.refactoring.plugins.changes.VariableInitializerChange(
                                            refEx, referenced is SciVariable ? null : parent, insertedExpr, var,
                                            newText));
                                }
                            }
                            else
                            {
                                // Finds the namespace of the class that holds the reference and
                                // looks up the destination class by its qualified name.
                                SciNamespace ns = SciTools.getContainingClass(reference).ContainingNamespace;
                                SciClass c = ns.Project.FindClass(destinationQualifiedName);
                                bool destinationIsInNS = false;
                                if (c != null)
                                {
                                    // If any class in that namespace has the same simple name as
                                    // the destination, including the destination itself, the
                                    // qualified name is written instead of the short one.
                                    foreach (SciClass candidate in ns.Classes)
                                    {
                                        if (candidate.Name.Equals(c.Name))
                                        {
                                            destinationIsInNS = true;
                                            break;
                                        }
                                    }
                                }
		        		    
                                // Example: with destinationQualifiedName "a.b.Dest",
                                // destinationName "Dest" and reference "x", the text becomes
                                // "a.b.Dest.x" when such a class was found, otherwise "Dest.x".
                                com.elrevia.refactoring.plugins.changes.ExpressionChange change =
                                    new com.elrevia.refactoring.plugins.changes.ExpressionChange(refEx,
                                                                                                 (destinationIsInNS
                                                                                                      ? 
                                                                                                      destinationQualifiedName
                                                                                                      :
                                                                                                      destinationName) +
                                                                                                 enclosingInstance.LanguageHelper.
                                                                                                     FqnSeparator + refEx.GetText
                                                                                                                ());
                                enclosingInstance.ChangesList.add(change);
                            }
                        }
                        else if (dependentMembers.contains(referenced as SciMember))
                        {
                            // A dependent member is rewritten only when the reference lies inside
                            // a member being moved and is not under a member access. It is then
                            // qualified with the source class name, for example "p.Src.y".
                            if (membersToMove.contains(SciTools.getContainingMember(refEx)) && !(parent is SciMemberAccessExpression))
                            {
                                com.elrevia.refactoring.plugins.changes.ExpressionChange change = new com.elrevia.refactoring.plugins.changes.ExpressionChange(refEx, sourceClass.QualifiedName + enclosingInstance.LanguageHelper.FqnSeparator + refEx.GetText());
                                enclosingInstance.ChangesList.add(change);
                            }
                        }
                    }
                }
            }
		
            private com.elrevia.refactoring.plugins.changes.ExpressionChange createAccessExpressionChange(SciMemberAccessExpression access)
            {
                // Only the first operand is examined; a missing operand list, no operands or a
                // first operand of another kind gives null.
                System.Collections.IEnumerable operands = access.Operands;
                if (operands != null)
                {
                    System.Collections.IEnumerator operandEnumerator = operands.GetEnumerator();
                    if (operandEnumerator.MoveNext())
                    {
                        SciExpression first = (SciExpression) operandEnumerator.Current;
                        if (first is SciReferenceExpression)
                        {
                            return createReferenceExpressionChange((SciReferenceExpression) first);
                        }
                    }
                }
                return null;
            }

            private com.elrevia.refactoring.plugins.changes.ExpressionChange createReferenceExpressionChange(
                SciReferenceExpression refer)
            {
                // The reference is replaced by the destination type text alone, so "Src" in
                // "Src.x" becomes the destination name.
                System.String newText = buildNewObjectExpressionText(refer);
                return new com.elrevia.refactoring.plugins.changes.ExpressionChange(refer, newText);
            }

            /// <summary>
            /// Chooses how the destination class is written where the reference appears and, for
            /// languages that need it, asks for an import. It returns the simple name, the
            /// qualified name or the name the import manager resolves.
            /// </summary>
            private System.String buildNewObjectExpressionText(SciReferenceExpression refer)
            {
                System.String shortName;
                SciClass containingClass = com.elrevia.refactoring.plugins.util.sci.SciTools.getContainingClass(refer);
                com.elrevia.refactoring.plugins.util.sci.ImportManager manager = getImportManager(containingClass);
                // Namespace and postfix are joined with "." here, not with the language separator;
                // for example "a.b" and "Outer" give "a.b.Outer", and an empty postfix leaves
                // "a.b".
                System.String destinationNamespacePostfix = destinationPostfix.Length > 0
                                                               ? destinationNamespaceName + "." + destinationPostfix
                                                               : destinationNamespaceName;
                // With no containing class, or when the destination's simple name equals the
                // source class's name, the qualified name is used.
                if (containingClass == null || destinationName.Equals(sourceClass.Name))
                {
                    shortName = destinationQualifiedName;
                }
                else
                {
                    SciNamespace containingNamespace = containingClass.ContainingNamespace;
                    System.String containingNamespaceName = containingNamespace.QualifiedName;
                    // A containing namespace equal to or nested under the destination namespace
                    // gets the simple name; with "a.b" as destination, "a.b.c" matches but "a.bc"
                    // does not, because "." is appended before the prefix test.
                    if (destinationNamespaceName.Equals(containingNamespaceName) ||
                        containingNamespaceName.StartsWith(destinationNamespaceName + "."))
                    {
                        shortName = destinationName;
                    }
                    else
                    {
                        SciClass dest = containingNamespace.Project.FindClass(destinationQualifiedName);
                        bool destinationIsInNS = false;
                        if (dest != null)
                        {
                            foreach (SciClass candidate in containingNamespace.Classes)
                            {
                                if (candidate.Name.Equals(dest.Name))
                                {
                                    destinationIsInNS = true;
                                    break;
                                }
                            }
                        }
                        // An unknown destination resolves to null. A same-named class in this
                        // namespace forces the qualified name, and otherwise the import manager
                        // supplies the short form.
                        System.String resolvedName = dest == null
                                           ? null
                                           : destinationIsInNS ? dest.QualifiedName : manager.getShortName(dest);

                        // With nothing resolved, the simple name is used only if the joined
                        // namespace is already imported and no same-named class clashes; otherwise
                        // the qualified name is used.
                        if (resolvedName == null)
                        {
                            if (manager.isNamespaceImported(destinationNamespacePostfix) && !destinationIsInNS)
                            {
                                shortName = destinationName;
                            }
                            else
                            {
                                shortName = destinationQualifiedName;
                            }
                        }
                        else
                        {
                            shortName = resolvedName;
                        }
                    }
                }
                // The import is requested through the changer for the namespace without postfix,
                // while the manager records the joined name. Later references in the same class
                // therefore do not request it again.
                if (enclosingInstance.LanguageHelper.doesNeedImportForFQName())
                {
                    if (!manager.isNamespaceImported(destinationNamespacePostfix))
                    {
                        enclosingInstance.Changer.findOrCreateImport(
                                SciTools.getContainingNamespaceDeclaration(refer), destinationNamespaceName);
                        manager.addImport(destinationNamespacePostfix);
                    }
                }
                return shortName;
            }
            private com.elrevia.refactoring.plugins.util.sci.ImportManager getImportManager(SciClass cls)
            {
                // Managers are cached by class qualified name, so a class's imports are collected
                // once and imports added later through addImport are seen by later references.
                System.String className = cls.QualifiedName;
                // A Hashtable indexer gives null for a missing key, which is what the check below
                // relies on.
                com.elrevia.refactoring.plugins.util.sci.ImportManager manager = (com.elrevia.refactoring.plugins.util.sci.ImportManager) importManagers[className];
                if (manager == null)
                {
                    manager = new com.elrevia.refactoring.plugins.util.sci.ImportManager();
                    manager.collectImports(cls);
                    importManagers[className] = manager;
                }
                return manager;
            }
            private System.Collections.IDictionary importManagers = new System.Collections.Hashtable();
            private RefactoringWorkerBase enclosingInstance;
		    
            /// <summary>
            /// Used when only names are known: the postfix is empty and there are no dependent
            /// members.
            /// </summary>
            public StaticMemberRefChanger(RefactoringWorkerBase enclosingInstance, com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciMember> membersToMove, SciClass sourceClass, System.String destinationClassName, System.String destinationNamespaceName) : this(enclosingInstance, membersToMove, sourceClass, destinationClassName, "", destinationNamespaceName, new com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciMember>())
            {
            }
            /// <summary>
            /// Takes the class name, postfix and namespace from the destination class through
            /// SciTools.
            /// </summary>
            public StaticMemberRefChanger(RefactoringWorkerBase enclosingInstance, com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciMember> membersToMove, SciClass sourceClass, SciClass destination, com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciMember> dependentMembers) : this(enclosingInstance, membersToMove, sourceClass, SciTools.getFullClassName(destination), SciTools.getNamespacePostfix(destination), destination.ContainingNamespace.QualifiedName, dependentMembers)
            {
            }
            /// <summary>
            /// The other constructors end here. The separator read below comes from the enclosing
            /// worker's LanguageHelper, so its Project must be available when this runs.
            /// </summary>
            internal StaticMemberRefChanger(RefactoringWorkerBase enclosingInstance, com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciMember> membersToMove, SciClass sourceClass, System.String destinationClassName, System.String destinationPostfix, System.String destinationNamespaceName, com.elrevia.refactoring.plugins.util.sci.collections.BaseList<SciMember> dependentMembers)
            {
                this.enclosingInstance = enclosingInstance;
                this.membersToMove = membersToMove;
                this.dependentMembers = dependentMembers;
                this.sourceClass = sourceClass;
                this.destinationName = destinationClassName;
                this.destinationPostfix = destinationPostfix;
                this.destinationNamespaceName = destinationNamespaceName;

                System.Text.StringBuilder dnb = new System.Text.StringBuilder();
                String delim = enclosingInstance.LanguageHelper.FqnSeparator;
                // Empty parts are skipped together with their separator. Example: namespace "a.b",
                // postfix "Outer", class "Dest" and "." give "a.b.Outer.Dest"; an empty namespace
                // gives "Outer.Dest".
                if (destinationNamespaceName.Length != 0)
                    dnb.Append(destinationNamespaceName).Append(delim);
                if (destinationPostfix.Length != 0)
                    dnb.Append(destinationPostfix).Append(delim);
                dnb.Append(destinationClassName);
                this.destinationQualifiedName = dnb.ToString();
            }

            /// <summary>
            /// Members whose references are rewritten to point at the destination.
            /// </summary>
            private BaseList<SciMember> membersToMove;

            /// <summary>
            /// Members whose references inside moved members are qualified with the source class
            /// name; empty when the name-only constructor is used.
            /// </summary>
            private BaseList<SciMember> dependentMembers;

            /// <summary>
            /// Its name is compared with destinationName and used to qualify references to
            /// dependent members.
            /// </summary>
            private SciClass sourceClass;

            /// <summary>
            /// The destination class name without namespace or postfix.
            /// </summary>
            private System.String destinationName;

            /// <summary> the package of the class for delegating call
            /// 
            /// </summary>
            private System.String destinationPostfix;

            /// <summary>
            /// The destination namespace; it is compared with the containing namespace and used for
            /// the import request.
            /// </summary>
            private System.String destinationNamespaceName;

            /// <summary>
            /// Namespace, postfix and class name joined with the language separator in the
            /// constructor.
            /// </summary>
            private System.String destinationQualifiedName;
        }
	}
}
