/*
 * Source model of a delegate declaration, which also presents itself as a class, a scope, a
 * container and a template. It keeps a return-type object, an ordered parameter collection and the
 * generic parameters, and AdjustNode re-syncs all three with a syntax node. Class-style members
 * return empty enumerations, and the scope and container operations do nothing or refuse. Edits to
 * the parameter list go through the nested SourceParameterList. Template parameter and constraint
 * text go through abstract members that subclasses implement. Moving, renaming and deleting also
 * update references, the file name, and the enclosing file or namespace declaration. A synthetic
 * constructor method can be produced whose signature comes from the delegate's parameters.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl;
using Elrevia.SCI.Impl.Common.Instantiations;

namespace Elrevia.SCI.Impl.Common.Source
{
    [Serializable()]
    public abstract class SourceDelegate : SourceElement, SciDelegate, SciClass, SciScope, SciContainer, SciTemplateEx, SciTemplate, SciElement, SciObject, ParametersHolder, GenericParametersHolder
    {
        /// <summary>
        /// Kept in declaration order. AdjustNode pairs these objects with syntax nodes by position,
        /// so the order must match the source.
        /// </summary>
        internal readonly Parameters parameters = new Parameters();
        /// <summary>
        /// A non-zero count adds the generic arity to the qualified name.
        /// </summary>
        public readonly GenericParameters genericParameters = new GenericParameters();

        /// <summary>
        /// Return type object, created by the constructor and set to null by Dispose. Members that
        /// use it cannot run after disposal.
        /// </summary>
        private SourceAbstractType type;

        public SourceDelegate(SourceFile file, SourceObject owner) : base(SciElementKind.Delegate, file, owner)
        {
            // CreateType is virtual and called from this constructor, so a subclass override runs
            // before the subclass constructor body. It must not depend on state that body sets.
            type = CreateType();
        }

        /// <summary>
        /// The return type is disposed and set to null before base disposal, so the object must not
        /// be adjusted or visited afterwards.
        /// </summary>
        public override void Dispose()
        {
            parameters.Clear();
            genericParameters.Clear();
            type.Dispose();
            type = null;
            base.Dispose();
        }

        protected virtual SourceAbstractType CreateType()
        {
            return new SourceAbstractType(file, this);
        }

        /// <summary>
        /// Appends the generic arity in angle brackets. A base qualified name "N.D" with two
        /// generic parameters gives "N.D&lt;2&gt;"; non-generic delegates keep the plain name.
        /// </summary>
        public override string GetQualifiedName()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append(base.GetQualifiedName());
            if (genericParameters.Count != 0)
            {
                builder.Append("<").Append(genericParameters.Count).Append(">");
            }
            return builder.ToString();
        }

        /// <summary>
        /// A move is allowed only if the delegate can be deleted, a copy can be made, and the
        /// target accepts that copy at the anchor. The copy serves only as a probe for CanPaste.
        /// </summary>
        protected override bool CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
        {
            if (targetContainer == null) return false;
            if (!CanDelete()) return false;
            SciObject obj = Copy();
            if (obj == null) return false;
            return targetContainer.CanPaste(obj, anchor, before);
        }

        /// <summary>
        /// The reference updater records state before the cut and is given the pasted element
        /// afterwards. The result of Paste is cast to SciElement.
        /// </summary>
        protected override SciElement MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
        {
            OnMoveReferenceUpdater updater = new OnMoveReferenceUpdater(this);
            updater.BeforeMove();
            SciObject cutResult = Cut();
            SciElement ret = (SciElement)targetContainer.Paste(cutResult, anchor, before);
            updater.AfterMove(ret);
            return ret;
        }

        /// <summary>
        /// The return type is re-bound first. When the node has as many parameters as the model,
        /// each existing parameter object is re-bound in order. Otherwise all parameter objects are
        /// dropped and rebuilt by Filler: a node with 3 parameters against 2 objects triggers a
        /// refill. Generic parameters are always rebuilt. The base adjustment runs last.
        /// </summary>
        public override void AdjustNode(INode n)
        {
            type.AdjustNode(file.Helper.Characteristics.GetTypeNode(n));
            IEnumerable pars = file.Helper.ChildPerformer.Parameters(n);
            if (AlgUtil.Count(pars) == this.parameters.Count)
            {
                IEnumerator parsEnum = pars.GetEnumerator();
                foreach (SourceParameter p in this.parameters)
                {
                    parsEnum.MoveNext();
                    p.AdjustNode((INode)parsEnum.Current);
                }
            }
            else
            {
                parameters.DropChilds();
                new Filler().Fill(this, n, file);
            }
            genericParameters.DropChilds();
            new Filler().FillGenericParameters(this, genericParameters, n, file);
            base.AdjustNode(n);
        }

        /// <summary>
        /// Copies only the parameter collection, cloning each parameter into the given file with
        /// the clone as its owner.
        /// </summary>
        protected void CloneChildsTo(SourceDelegate clone, SourceFile file)
        {
            foreach (SourceParameter par in parameters)
                clone.parameters.Add(par.CloneTo(file, clone));
        }

        /// <summary>
        /// The return type data is copied into the target before the base copy runs.
        /// </summary>
        public override void CloneTo(SourceObject obj)
        {
            SourceDelegate d = (SourceDelegate)obj;
            d.type.AdjustData(type);
            base.CloneTo(obj);
        }

        /// <summary>
        /// When references are to be renamed, the renamer is created before the name changes and
        /// run after the base rename. The file rename is tried either way.
        /// </summary>
        public override void SetName(string newName, string oldQN, bool renameReferences)
        {
            ReferenceRenamer doit = null;
            if (renameReferences) doit = new ReferenceRenamer(this);
            TryRenameFile(newName);
            base.SetName(newName, oldQN, renameReferences);
            if (renameReferences) doit.Do();
        }
        
        protected internal virtual void SetConstraintsText(string value)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returning null here makes the constraints list reject every text unless a subclass
        /// overrides this.
        /// </summary>
        protected internal virtual INode ParseTemplateParametersConstraintsText(string value)
        {
            return null;
        }
 
        /// <summary>
        /// Collects the elements of the whole file and renames the file only when the first
        /// collected element is this delegate. If a class comes first, the file keeps its name.
        /// </summary>
        protected virtual void TryRenameFile(string newName)
        {
            ArrayList roots = new ArrayList();
            ArrayList elements = new ArrayList();
            roots.Add(file);
            AlgUtil.Fold(roots, elements, OnMoveReferenceUpdater.COLLECT_ELEMENTS);
            if (elements.Count >= 1 && elements[0] == this)
            {
                file.SetName(newName);
            }
        }

        /// <summary>
        /// A top-level delegate that is its file's only child deletes the whole file. A delegate
        /// that is the only child of a namespace declaration deletes that declaration instead. Both
        /// branches mark this object deleted and skip the base deletion; every other case uses base
        /// deletion.
        /// </summary>
        protected internal override void Delete()
        {
            if (Owner == null)
            {
                if (file.childs.Count == 1)
                {
                    file.Delete();
                    FixDeleted();
                    return;
                }
            }
            else if (Owner is SourceNamespaceDeclaration && ((SourceNamespaceDeclaration)Owner).childs.Count == 1)
            {
                Owner.Delete();
                FixDeleted();
                return;
            }
            base.Delete();
        }

        /// <summary>
        /// Produces the copy by re-parsing the delegate's paste text through the project's generic
        /// factory, so the copy is a new element rather than a clone of this object.
        /// </summary>
        protected sealed override SourceElement CopyElement()
        {
            string textToPaste = GetTextToPaste(default(SciElementKind));
            return (SourceElement) file.project.GetGenericFactory().NewClass(textToPaste);
        }

        GenericParameters GenericParametersHolder.GetGenericParameters()
        {
            return genericParameters;
        }
        Parameters ParametersHolder.GetParameters()
        {
            return parameters;
        }

        /// <summary>
        /// Parameter list bound to a delegate. It turns off the sibling-signature check, so
        /// CompliteSig is never reached and its null result is unused.
        /// </summary>
        protected class SourceParameterList : SourceAbstractParameterList
        {
            private readonly SourceDelegate delegate_;

            public SourceParameterList(SourceDelegate delegate_)
            {
                this.delegate_ = delegate_;
            }

            protected override Parameters Parameters
            {
                get
                {
                    return delegate_.parameters;
                }
            }


            protected override SourceFile File
            {
                get { return delegate_.file; }
            }

            protected override SourceElement Owner
            {
                get { return delegate_; }
            }

            protected override bool SignatureComparisionNeeded()
            {
                return false;
            }

            protected override string CompliteSig(string parametersSignature)
            {
                return null;
            }
        }

        /// <summary>
        /// Creates a new wrapper on each access; it keeps no state of its own beyond the delegate
        /// reference.
        /// </summary>
        protected virtual SourceDelegate.SourceParameterList ParameterList
        {
            get
            {
                return new SourceDelegate.SourceParameterList(this);
            }
        }

        /// <summary>
        /// Visits the base references, then the return type, then each parameter's type in order.
        /// </summary>
        protected internal override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly)
        {
            base.Visit(visitor, inDeclarationsOnly);
            type.VisitReferences(visitor, inDeclarationsOnly);
            foreach (SourceParameter par in parameters)
            {
                par.Type.VisitReferences(visitor, inDeclarationsOnly);
            }
        }

        /// <summary>
        /// At declaration level the return type's span is tested first, then each parameter's span,
        /// with both ends inclusive: an offset equal to the type's EndOffset still returns the
        /// type. A parameter hit is refined by that parameter. Any other level, or a miss, returns
        /// the delegate itself.
        /// </summary>
        public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset)
        {
            if (level == SciObjectAtPositionLevel.Declaration)
            {
                SciType type = this.type;
                SciTextPositions pos = type.Positions;
                if (pos.StartOffset <= offset && pos.EndOffset >= offset)
                    return type;
                foreach (SourceObject par in parameters)
                {
                    SciTextPositions ppos = par.GetPositions();
                    if (ppos.StartOffset <= offset && ppos.EndOffset >= offset)
                    {
                        return par.ObjectAtPosition(level, offset);
                    }
                }
            }
            return this;
        }

        /// <summary>
        /// If the owner is a namespace declaration, the result is the project's default prefix
        /// joined directly, with no separator added, to the declaration's full name. Without a
        /// project it is just the full name. Otherwise it is the project's default namespace, or an
        /// empty string when there is no project.
        /// </summary>
        private string Namespace
        {
            get
            {
                if (Owner is SciNamespaceDeclaration)
                {
                    if (file.project != null)
                        return file.project.DefaultNamespacePreffix + SourceUtil.NamespaceDeclarationFullName((SciNamespaceDeclaration)Owner);
                    else
                        return SourceUtil.NamespaceDeclarationFullName((SciNamespaceDeclaration)Owner);
                }
                else
                {
                    if (file.project != null)
                        return file.project.DefaultNamespace;
                    return string.Empty;
                }
            }
        }

        public override void resolveColision(SciScope container)
        {
            SetName(GuessNameAfterPaste(container), false);
        }

        /// <summary>
        /// Tries the current name and then successive automatic names until one is safe in the
        /// container under the project's name comparer. It dereferences file.project, so a project
        /// is required.
        /// </summary>
        public override string GuessNameAfterPaste(SciContainer container)
        {
            string nm = GetName();
            for (; !SourceUtil.IsSafeName(nm, container, file.project.NameComparator); nm = SourceUtil.NextAutomaticName(nm)) ;
            return nm;
        }

        SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciType> parameters)
        {
            return new DelegateInstantiation(owner, this, parameters);
        }

        /// <summary>
        /// Each element is wrapped before the instantiation exists, so the wrappers can only be
        /// given their owner after it is built.
        /// </summary>
        SciTemplateInstantiation SciTemplateEx.getInstantiation(SciElement owner, IEnumerable<SciElement> elements)
        {
            ArrayList resolved = new ArrayList();
            foreach (SciElement elem in elements)
            {
                TypeOnRE t = new TypeOnRE(elem);
                resolved.Add(t);
            }


            DelegateInstantiation dInstantiation = new DelegateInstantiation(owner, this, resolved);
            foreach (TypeOnRE t in resolved)
                t.SetOwner(dInstantiation);

            return dInstantiation;
        }

        /// <summary>
        /// Seen as a class, a delegate has no methods, inheritances, members, fields or nested
        /// classes. The implements and extends lists are new empty lists on each call.
        /// </summary>
        IEnumerable SciClass.Methods
        {
            get { return StubEmptyEnumerable.Instance; }
        }

        SciInheritanceList SciClass.ImplementsList
        {
            get { return new SourceInheritanceList(); }
        }

        IEnumerable SciClass.Inheritances
        {
            get { return StubEmptyEnumerable.Instance; }
        }

        IEnumerable SciClass.Members
        {
            get { return StubEmptyEnumerable.Instance; }
        }

        string SciClass.Namespace
        {
            get { return Namespace; }
        }

        IEnumerable SciClass.Fields
        {
            get { return StubEmptyEnumerable.Instance; }
        }

        SciInheritanceList SciClass.ExtendsList
        {
            get { return new SourceInheritanceList(); }
        }

        /// <summary>
        /// An owner that is a class part maps to its corresponding class. Otherwise the owner is
        /// returned if it is a class, and null if not.
        /// </summary>
        SciClass SciClass.ContainingClass
        {
            get
            {
                if (Owner is SciClassPart)
                {
                    return ((SciClassPart)Owner).CorrespondingClass;
                }
                else
                {
                    return (Owner as SciClass);
                }
            }
        }

        IEnumerable SciClass.Classes
        {
            get { return StubEmptyEnumerable.Instance; }
        }

        /// <summary>
        /// Looks up the computed namespace string in the project. The result is null when that name
        /// resolves to something other than a namespace, and a project is required.
        /// </summary>
        SciNamespace SciClass.ContainingNamespace
        {
            get { return file.project.Find(Namespace) as SciNamespace; }
        }

        SciType SciDelegate.ReturnType
        {
            get
            {
                return type;
            }
            // The given type is converted into this file language's form relative to the
            // containing scope, then written as text. CanSetReturnType still reports false.
            set
            {
                type.SetText(SciModelAccess.Model.GetLanguageHelper(file.Language).ConvertToLanguageForm(value, ContainingScope));
            }
        }

        bool SciDelegate.CanSetReturnType(SciType type)
        {
            return false;
        }

        SciParameterList SciDelegate.ParameterList
        {
            get { return ParameterList; }
        }

        IEnumerable SciScope.DeclaredElements
        {
            get { return StubEmptyEnumerable.Instance; }
        }

        bool SciScope.IsDeleted
        {
            get { return false; }
        }

        void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind)
        {
        }

        void SciScope.VisitExpressions(SciExpressionVisitor visitor)
        {
        }

        void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind)
        {
        }

        void SciScope.VisitStatements(SciStatementVisitor visitor)
        {
        }

        /// <summary>
        /// Wraps the visitor so only references to the given element are reported. The full walk
        /// runs with inDeclarationsOnly false.
        /// </summary>
        void SciScope.VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
        {
            Visit(new FilteredVisitor(visitor, referencedElement), false);
        }

        void SciScope.VisitReferences(SciReferenceVisitor visitor)
        {
            Visit(visitor, false);
        }

        /// <summary>
        /// The delegate as a container accepts nothing, and Paste returns null.
        /// </summary>
        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
        {
            return false;
        }

        SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
        {
            return null;
        }

        IEnumerable SciContainer.Objects
        {
            get { return StubEmptyEnumerable.Instance; }
        }

        SciTemplateKind SciTemplate.TemplateKind
        {
            get { return SciTemplateKind.Delegate; }
        }

        /// <summary>
        /// Both template lists are new wrappers on each access, reading live delegate state.
        /// </summary>
        SciTemplateNonSpecializedParameterList SciTemplate.TemplateParameterList
        {
            get { return new GenericParameterList(this); }
        }

        SciTemplateParameterConstraintsList SciTemplate.Constraints
        {
            get { return new TemplateParametersConstraintsList(this); }
        }


        protected internal abstract IEnumerable<SciTemplateParameterConstraint> GetConstraints();

        protected internal abstract string TemplateParametersText
        {
            get; set;
        }

        protected internal abstract IEnumerable ParseTemplateParametersText(string value);


        /// <summary>
        /// Inheritance list for a delegate. It is always empty, its text is null, setting text is
        /// ignored, and pasting is refused.
        /// </summary>
        private class SourceInheritanceList : SciInheritanceList, SciContainer
        {
            internal SourceInheritanceList() : base()
            {
            }

            IEnumerable SciInheritanceList.Inheritences
            {
                get { return StubEmptyEnumerable.Instance; }
            }

            string SciInheritanceList.Text
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            bool SciInheritanceList.CanSetText(string text)
            {
                return false;
            }

            bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before)
            {
                return false;
            }

            SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before)
            {
                return null;
            }

            IEnumerable SciContainer.Objects
            {
                get { return StubEmptyEnumerable.Instance; }
            }

            private SciInheritanceList AsSciInheritanceList
            {
                get { return this; }
            }
            private SciContainer AsSciContainer
            {
                get { return this; }
            }

        }

        private class TemplateParametersConstraintsList : AbstractTemplateParametersConstraintsList
        {
            private readonly SourceDelegate delegate_;

            internal TemplateParametersConstraintsList(SourceDelegate c)
            {
                delegate_ = c;
            }

            /// <summary>
            /// Read-only delegates, and text that does not parse into a constraints node, are
            /// rejected.
            /// </summary>
            protected override bool CanSetText(string value)
            {
                if (delegate_.ReadOnly) return false;
                return delegate_.ParseTemplateParametersConstraintsText(value) != null;
            }

            protected override void SetText(string value)
            {
                delegate_.SetConstraintsText(value);
            }

            protected override IEnumerable Constraints
            {
                get
                {
                    return delegate_.GetConstraints();
                }
            }
        }

        private class GenericParameterList : SourceAbstractGenericParameterList
        {
            private SourceDelegate sourceDelegate;

            internal GenericParameterList(SourceDelegate sd)
                : base()
            {
                this.sourceDelegate = sd;
            }

            /// <summary>
            /// Count reads the generic collection directly, while text reads and writes go through
            /// the abstract TemplateParametersText.
            /// </summary>
            public override int Count
            {
                get
                {
                    return sourceDelegate.genericParameters.Count;
                }
            }

            protected override string GetText()
            {
                return sourceDelegate.TemplateParametersText;
            }

            protected override void SetText(string value)
            {
                sourceDelegate.TemplateParametersText = value;
            }

            /// <summary>
            /// Rejects edits on a read-only delegate and text that does not parse into template
            /// parameters.
            /// </summary>
            protected override bool CanSetText(string text)
            {
                if (sourceDelegate.ReadOnly)
                    return false;
                if (sourceDelegate.ParseTemplateParametersText(text) == null)
                    return false;
                return true;
            }

            protected override IEnumerable Parameters
            {
                get
                {
                    return sourceDelegate.genericParameters;
                }
            }
        }

        /// <summary>
        /// A new constructor object is returned on each call.
        /// </summary>
        public SciMethod GetImplicitConstructor()
        {
            return new DelegateConstructor(this);
        }

        /// <summary>
        /// Constructor view of a delegate. Its object and element members forward to the delegate,
        /// while editing, moving and body operations refuse or do nothing. It reports itself as a
        /// method whose properties include Constructor.
        /// </summary>
        private class DelegateConstructor : SciMethod
        {
            private SciDelegate owner;
            internal DelegateConstructor(SourceDelegate owner)
            {
                this.owner = owner;
            }


            #region SciObject Members
            public string Language
            {
                get { return owner.Language; }
            }

            public SciProject Project
            {
                get { return owner.Project; }
            }

            public SciFile ContainingFile
            {
                get { return owner.ContainingFile; }
            }

            public SciScope ContainingScope
            {
                // The scope and the containing class are both the delegate itself.
                get { return owner; }
            }

            public SciTextPositions Positions
            {
                get { return owner.Positions; }
            }

            public string GetText()
            {
                return owner.GetText();
            }

            public bool ReadOnly
            {
                get { return owner.ReadOnly; }
            }

            public SciUserData UserData
            {
                get { return owner.UserData; }
            }

            public SciObject Copy()
            {
                return null;
            }

            public SciObject Cut()
            {
                return null;
            }

            public bool CanCut()
            {
                return false;
            }

            public void Delete()
            {
            }

            public bool CanDelete()
            {
                return false;
            }

            public SciObject Replace(SciObject newObj)
            {
                return null;
            }

            public bool CanReplace(SciObject newObj)
            {
                return false;
            }
            #endregion

            #region SciElement Members
            public string QualifiedName
            {
                get { return "Do not ask it!"; }
            }

            public SciElementKind Kind
            {
                get { return SciElementKind.Method; }
            }

            public string Name
            {
                get
                {
                    return "Do not ask it!";
                }
                set
                {
                }
            }

            public SciTagList TagList
            {
                get { return owner.TagList; }
            }

            public SciProperties SciProperties
            {
                get { return new Property(); }
            }

            public string DeclarationText
            {
                get
                {
                    return owner.DeclarationText;
                }
            }

            public bool Deleted
            {
                get { return false; }
            }

            public long TimeStamp
            {
                get { return owner.TimeStamp; }
            }

            public void VisitReferences(SciReferenceVisitor visitor)
            {
            }

            public void VisitReferences(SciReferenceVisitor visitor, SciElement referencedElement)
            {
            }

            public void VisitReferences(SciReferenceVisitor visitor, bool inDelarationsOnly)
            {
            }

            public bool CanSetName(string name)
            {
                return false;
            }

            public bool CanMoveTo(SciContainer targetContainer, SciObject anchor, bool before)
            {
                return false;
            }

            public SciElement MoveTo(SciContainer targetContainer, SciObject anchor, bool before)
            {
                return null;
            }
            #endregion

            bool SciElement.IsPersistent
            {
                get { return false; }
            }

            #region SciMember Members
            public SciClass ContainingClass
            {
                get { return owner; }
            }
            #endregion

            #region SciFunction Members
            /// <summary>
            /// Builds the owner's qualified name, then the comma-separated canonical parameter
            /// types in parentheses. A delegate N.D with parameters of types T1 and T2 gives
            /// "N.D(T1,T2)". Unlike GetParametersSignature, out and ref markers are not added.
            /// </summary>
            public string Signature
            {
                get
                {
                    StringBuilder res = new StringBuilder();
                    // owner.ParameterList resolves to the delegate's nested parameter list, which
                    // enumerates the parameters through NewChildsContainer.
                    foreach (SciParameter par in owner.ParameterList.Parameters)
                    {
                        if (res.Length != 0)
                            res.Append(',');
                        res.Append(par.Type.GetCanonicalText());
                    }
                    res.Insert(0, owner.QualifiedName + "(");
                    res.Append(")");
                    return res.ToString();
                }
            }

            public SciMemberDefinition Definition
            {
                get { return null; }
            }

            public SciType ReturnType
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            public SciParameterList ParameterList
            {
                get { return owner.ParameterList; }
            }

            public bool StateCorrect
            {
                get { return true; }
            }

            public bool CanSetReturnType(SciType value)
            {
                return false;
            }

            SciThrowList SciFunction.ThrowList
            {
                get { return null; }
            }

            #endregion

            #region SciRoutine Members
            public SciCodeBlock Body
            {
                get
                {
                    return null;
                }
                set
                {
                }
            }

            public bool CanSetBody(SciCodeBlock block)
            {
                return false;
            }
            #endregion

            private class Property : SourcePropertiesEmpty
            {
                /// <summary>
                /// Only the Constructor property is reported as present; every other property is
                /// reported absent.
                /// </summary>
                protected override bool Has(SciProperty property)
                {
                    return property == SciProperty.Constructor;
                }
            }
        }
        // singleparted methods
        public bool IsSingleParted
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Always throws, because a delegate has exactly one part; callers should check
        /// IsSingleParted first.
        /// </summary>
        public System.Collections.Generic.List<SciClassPart> Parts
        {
            get
            {
                throw new System.Exception("Class is single parted");
            }

        }

        /// <summary>
        /// Returns IsSingleParted read through the SciClass view of this object.
        /// </summary>
        public bool isSingleParted()
        {
            return AsSciClass.IsSingleParted;
        }
        private SciClass AsSciClass
        {
            get
            {
                return this;
            }
        }
        

        private SciScope AsSciScope
        {
            get
            {
                return this;
            }
        }

        private SciContainer AsSciContainer
        {
            get
            {
                return this;
            }
        }

        private SciDelegate AsSciDelegate
        {
            get
            {
                return this;
            }
        }

        private SciTemplate AsSciTemplate
        {
            get
            {
                return this;
            }
        }

        private SciTemplateEx AsSciTemplateEx
        {
            get
            {
                return this;
            }
        }
    }
}
