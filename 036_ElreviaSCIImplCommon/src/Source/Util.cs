/*
 * Models a class element whose children are read from a source file on demand, and a type
 * reference built from a name alone. DelphiClassB keeps its children in a LazyChildsB that is
 * handed doFill; doFill opens an updater on the file, gets the value for this element and passes
 * it to a Filler. The class, part and scope queries filter that child list by kind, and some call
 * childs.UpdateSig first. DummyType stores a name, an owner, a base type, a kind, an array rank
 * and parameters, and never resolves to an element. Its static factories build one from an
 * existing type, or from an element, where a template instantiation gets one placeholder parameter
 * per specialized parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Elrevia.SCI;
using Elrevia.SCI.Ext;
using Elrevia.SCI.Impl;

namespace Elrevia.SCI.Impl.Common.Source {
    /// <summary>
    /// Abstract base for a single-part class element. Its explicit SciClass, SciClassPart, SciScope
    /// and SciContainer members all read the same child list. Subclasses must supply Paste and
    /// CanPaste.
    /// </summary>
    public abstract class DelphiClassB : SourceElement, ChildsHolder, SciClass, SciClassPart {

        /// <summary>
        /// Children of this class. doFill is the callback that populates the list, CloneChildsTo
        /// appends to a clone's list, and Dispose clears it.
        /// </summary>
        public readonly LazyChildsB childs;

        /// <summary>
        /// Set only by MarkDeleted and cleared by Dispose. It is read only once IsDeleted is true,
        /// because the Owner chain can no longer be walked then.
        /// </summary>
        private SciNamespace containingNamespace;

        protected DelphiClassB(
            SciElementKind kind,
            SourceFile file,
            SourceObject owner
        ) : base(kind, file, owner) {
            // doFill is passed as the routine LazyChildsB uses to populate itself, so the
            // constructor does not read the file.
            childs = new LazyChildsB(doFill);
        }

        /// <summary>
        /// Releases the children and the cached namespace before the base class disposes itself.
        /// </summary>
        public override void Dispose() {
            childs.Clear();
            containingNamespace = null;
            base.Dispose();
        }

        private void doFill() {
            // The using block disposes the updater even when Get or FiilClass throws. The value
            // Get returns for this element is given to FiilClass along with the file, and
            // FiilClass writes into this object.
            using( var u=file.GetUpdater() ) {
                var n = u.Get(this);
                new Filler().FiilClass(this, n, file);
            }
        }

        #region ChildsHolder Members

        Childs ChildsHolder.GetChilds() {
            return childs;
        }

        #endregion

        #region Internal members

        /// <summary>
        /// Clones each child into the given file with the clone as its new owner and appends it to
        /// the clone's list in iteration order. Every child must be a SourceObject, or the foreach
        /// cast throws.
        /// </summary>
        protected void CloneChildsTo(DelphiClassB clone, SourceFile file) {
            foreach (SourceObject child in childs) {
                clone.childs.Add(child.CloneTo(file, clone));
            }
        }
        #endregion

        #region SourceObject Members

        /// <summary>
        /// The class adds nothing of its own to the visit. It forwards the visitor and the same
        /// inDeclarationsOnly flag to each child in list order.
        /// </summary>
        protected internal override void Visit(SciReferenceVisitor visitor, bool inDeclarationsOnly) {
            foreach (SourceObject obje in childs)
                obje.Visit(visitor, inDeclarationsOnly);
        }

        #endregion

        #region SourceElement Members

        protected override SourceElement CopyElement() {
            throw new Exception("The method or operation is not implemented.");
        }

        public override void resolveColision(SciScope container) {
            throw new Exception("The method or operation is not implemented.");
        }

        public override string GuessNameAfterPaste(SciContainer container) {
            throw new Exception("The method or operation is not implemented.");
        }

        protected override void doDelete() {
        }

        /// <summary>
        /// The namespace has to be captured before base.MarkDeleted runs. After that, IsDeleted
        /// makes the ContainingNamespace getter return the cached field, which would still be null
        /// if it were read later.
        /// </summary>
        public override void MarkDeleted() {
            containingNamespace = AsSciClass.ContainingNamespace;
            base.MarkDeleted();
        }

        public override SourceObject CloneTo(SourceFile file, SourceObject owner) {
            throw new Exception("The method or operation is not implemented.");
        }
        public override SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset) {
            throw new Exception("The method or operation is not implemented.");
        }
        protected override bool doCanClearProperty(SciProperty p) {
            throw new Exception("The method or operation is not implemented.");
        }
        protected override bool doCanSetProperty(SciProperty p) {
            throw new Exception("The method or operation is not implemented.");
        }
        public override void doClearProperty(SciProperty p) {
            throw new Exception("The method or operation is not implemented.");
        }
        protected override void doSetProperty(SciProperty p) {
            throw new Exception("The method or operation is not implemented.");
        }


        #endregion

        #region SciClass Members

        /// <summary>
        /// Walks up the Owner chain and returns the Namespace of the first SciNamespaceDeclaration
        /// it finds, or null if the chain ends first. For example, with a class inside a class
        /// inside namespace declaration D, the loop skips the outer class and returns D.Namespace.
        /// </summary>
        SciNamespace SciClass.ContainingNamespace {
            get {
                if (IsDeleted)
                    return containingNamespace;
                var p = Owner;
                while (true) {
                    if (p == null) return null;
                    var d = p as SciNamespaceDeclaration;
                    if (d != null) return d.Namespace;
                    p = p.Owner;
                }
            }
        }

        /// <summary>
        /// Looks only at the direct owner. The result is null when the owner is not a SciClass,
        /// such as a namespace declaration.
        /// </summary>
        SciClass SciClass.ContainingClass {
            get { return Owner as SciClass; }
        }

        /// <summary>
        /// Members, Fields and Methods call childs.UpdateSig before filtering. Classes and
        /// DeclaredElements filter the list without that call.
        /// </summary>
        IEnumerable SciClass.Members {
            get {
                childs.UpdateSig();
                return AlgUtil.Filter(childs, Filters.MEMBER);
            }
        }

        IEnumerable SciClass.Fields {
            get {
                childs.UpdateSig();
                return AlgUtil.Filter(childs, Filters.FIELD);
            }
        }

        IEnumerable SciClass.Methods {
            get {
                childs.UpdateSig();
                return AlgUtil.Filter(childs, Filters.METHOD);
            }
        }

        IEnumerable SciClass.Classes {
            get {
                return AlgUtil.Filter(childs, Filters.CLASS);
            }
        }

        /// <summary>
        /// Always empty. Both inheritance lists are empty as well.
        /// </summary>
        IEnumerable SciClass.Inheritances {
            get { return StubEmptyEnumerable.Instance; }
        }

        /// <summary>
        /// Each read builds a new InheritanceLisr, so two reads are never the same reference.
        /// ExtendsList behaves the same way.
        /// </summary>
        SciInheritanceList SciClass.ImplementsList {
            get { return new InheritanceLisr(); }
        }

        SciInheritanceList SciClass.ExtendsList {
            get { return new InheritanceLisr(); }
        }

        /// <summary>
        /// Requires Owner to be a SourceNamespaceDeclaration. A class owned by another class makes
        /// the cast throw, and a null Owner leads to a NullReferenceException on GetNamespace.
        /// </summary>
        string SciClass.Namespace {
            get { return ((SourceNamespaceDeclaration)Owner).GetNamespace().QualifiedName; }
        }

        /// <summary>
        /// The class always has exactly one part. Parts returns a new list whose only item is this
        /// object.
        /// </summary>
        bool SciClass.IsSingleParted {
            get { return true; }
        }

        List<SciClassPart> SciClass.Parts {
            get { var a = new List<SciClassPart>(); a.Add(this); return a; }
        }

        #endregion

        #region SciScope Members

        IEnumerable SciScope.DeclaredElements {
            get { return AlgUtil.Filter(childs, Filters.ELEMENT); }
        }

        bool SciScope.IsDeleted {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        void SciScope.VisitReferences(SciReferenceVisitor visitor) {
            throw new Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitReferences(SciReferenceVisitor vistior, SciElement referencedElement) {
            throw new Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitExpressions(SciExpressionVisitor visitor) {
            throw new Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitExpressions(SciExpressionVisitor visitor, int expressionKind) {
            throw new Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitStatements(SciStatementVisitor visitor) {
            throw new Exception("The method or operation is not implemented.");
        }

        void SciScope.VisitStatements(SciStatementVisitor visitor, int statementKind) {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion

        #region SciContainer Members

        /// <summary>
        /// Unlike the filtered views, this returns the child collection object itself after
        /// UpdateSig, so it includes every kind of child.
        /// </summary>
        IEnumerable SciContainer.Objects {
            get { childs.UpdateSig(); return childs; }
        }

        /// <summary>
        /// The explicit interface members forward to the protected abstract pair, so subclasses can
        /// implement pasting without implementing the interface themselves.
        /// </summary>
        SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
            return Paste(obj, anchor, before);
        }

        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
            return CanPaste(obj, anchor, before);
        }

        protected abstract SciObject Paste(SciObject obj, SciObject anchor, bool before);
        protected abstract bool CanPaste(SciObject obj, SciObject anchor, bool before);
        #endregion

        #region SciObject Members


        /// <summary>
        /// These properties cast this to an interface so the explicitly implemented members can be
        /// called from inside the class. For example, MarkDeleted reads the namespace through
        /// AsSciClass.
        /// </summary>
        private SciScope AsSciScope {
            get { return this; }
        }

        private SciContainer AsSciContainer {
            get { return this; }
        }

        private SciClass AsSciClass {
            get { return this; }
        }

        #endregion

        #region SciClassPart Members

        /// <summary>
        /// The part is the class itself. Each SciClassPart member below delegates to the matching
        /// SciClass member, so both views filter the children the same way, including the UpdateSig
        /// calls.
        /// </summary>
        SciClass SciClassPart.CorrespondingClass {
            get { return this; }
        }

        IEnumerable SciClassPart.Members {
            get { return AsSciClass.Members; }
        }

        IEnumerable SciClassPart.Fields {
            get { return AsSciClass.Fields; }
        }

        IEnumerable SciClassPart.Methods {
            get { return AsSciClass.Methods; }
        }

        IEnumerable SciClassPart.Classes {
            get { return AsSciClass.Classes; }
        }

        IEnumerable SciClassPart.Inheritances {
            get { return AsSciClass.Inheritances; }
        }

        SciInheritanceList SciClassPart.ImplementsList {
            get { return AsSciClass.ImplementsList; }
        }

        SciInheritanceList SciClassPart.ExtendsList {
            get { return AsSciClass.ExtendsList; }
        }

        #endregion

        #region SciInheritanceList Impl

        /// <summary>
        /// An inheritance list that is always empty and cannot be changed. Text reads as empty and
        /// ignores assignment, CanSetText and CanPaste return false, Paste returns null, and
        /// Objects yields nothing.
        /// </summary>
        private class InheritanceLisr : SciInheritanceList, SciContainer {
            #region SciInheritanceList Members

            IEnumerable SciInheritanceList.Inheritences {
                get { return StubEmptyEnumerable.Instance; }
            }

            string SciInheritanceList.Text {
                get { return String.Empty; }
                set { }
            }

            bool SciInheritanceList.CanSetText(string text) {
                return false;
            }

            #endregion

            #region SciContainer Members

            IEnumerable SciContainer.Objects {
                get { return StubEmptyEnumerable.Instance; }
            }

            SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
                return null;
            }

            bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
                return false;
            }
            #endregion

            private SciInheritanceList AsSciInheritanceList {
                get { return this; }
            }

            private SciContainer AsSciContainer {
                get { return this; }
            }

        }
        #endregion

    }


    

    /// <summary>
    /// A type reference that is not bound to any element. ReferencedElement is always null,
    /// GetCanonicalText returns null, and UpdateNeeded is always true. Language and Project are
    /// read from the owner.
    /// </summary>
    public  class DummyType : SciType, SciReference, SciObject, SourceReferenceEx {

        private readonly string typeName;
        /// <summary>
        /// This field is not readonly because CreateNoLeftSide sets the owner of each placeholder
        /// parameter after building the parent that owns them.
        /// </summary>
        private SciObject owner;
        private readonly SciType baseType;
        private readonly SciTypeKind kind;
        private readonly int arrayRank;
        private readonly IEnumerable parameters;

        /// <summary>
        /// Stores the arguments without any checks. parameters and baseType may be null, and null
        /// is what CreateNoLeftSide passes when there are no parameters.
        /// </summary>
        public DummyType(string typeName_,SciObject owner_, SciType baseType_, SciTypeKind kind_, int arrayRank_, IEnumerable parameters_ ) {
            typeName = typeName_;
            owner = owner_;
            baseType = baseType_;
            kind = kind_;
            arrayRank = arrayRank_;
            parameters = parameters_;
        }

        /// <summary>
        /// The left side of member access and the namespace alias are dropped; only the name text
        /// and type shape are kept. t must implement SourceReferenceEx, or a cast throws.
        /// </summary>
        internal static DummyType CreateNoLeftSideType(SciType t) {
            var sr = (SourceReferenceEx)t;
            return new DummyType(sr.ReferenceName.ReferenceText,t.Owner, t.BaseType, t.Kind, t.ArrayRank, sr.Parameters);
        }

        /// <summary>
        /// Uses only the element's plain Name. A template instantiation with two specialized
        /// parameters gives kind SPECIALIZED and two placeholder types named "T", both owned by the
        /// result. Any other element, or an instantiation with zero specialized parameters, gives
        /// kind 0 and null parameters.
        /// </summary>
        public static SciType CreateNoLeftSide(SciElement value, SciObject owner) {
            var specInst = value as SciTemplateInstantiation;
            ArrayList pars = null;
            if (specInst!=null) 
                foreach (SciTemplateSpecializedParameter p in specInst.SpecializedParameters) {
                    // The list is created only when the first parameter is seen, so an
                    // instantiation with no specialized parameters ends up with null parameters
                    // rather than an empty list.
                    if (pars==null) pars=new ArrayList();
                    // Each placeholder starts with no owner, no base type, kind 0 and rank 0. Its
                    // owner is filled in once the parent exists.
                    pars.Add(new DummyType("T",null,null,0,0,null));
                }
            var ret = new DummyType(value.Name,owner,null,pars==null?0:SciTypeKind.SPECIALIZED,0,pars);
            // This second pass is needed because the parent does not exist while the placeholders
            // are being made. Without it, a placeholder's owner stays null, and its Language and
            // Project reads would throw.
            if(pars!=null) foreach (DummyType dt in pars) dt.owner = ret;
            return ret;
        }

        /// <summary>
        /// Always reports that an update is needed.
        /// </summary>
        bool SourceReferenceEx.UpdateNeeded {
            get { return true; }
        }

        IEnumerable SourceReferenceEx.Parameters {
            get { return parameters; }
        }

        SciReference SourceReferenceEx.ReferenceName {
            // Each read wraps this object and the stored name in a new NameReference.
            get { return new NameReference(this, typeName); }
        }

        /// <summary>
        /// The left side of member access and the alias qualifier are always null, which matches a
        /// reference built with no left side.
        /// </summary>
        SciReference SourceReferenceEx.LeftSideOfMemeberAccess {
            get { return null; }
        }

        string SourceReferenceEx.ReferenceNamespaceAliaseQualifier {
            get { return null; }
        }

        string SciType.GetCanonicalText() {
            return null;
        }

        bool SciType.CanSetText(string text) {
            throw new Exception("The method or operation is not implemented.");
        }

        void SciType.SetText(string text) {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciType.isVoid() {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciType.isArray() {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciType.isNull() {
            throw new Exception("The method or operation is not implemented.");
        }

        SciType SciType.BaseType {
            get { return baseType; }
        }

        SciTypeKind SciType.Kind {
            get { return kind; }
        }

        int SciType.ArrayRank {
            get { return arrayRank; }
        }

        /// <summary>
        /// Never resolves to an element, whatever name it holds.
        /// </summary>
        SciElement SciReference.ReferencedElement {
            get {
                return null;
            }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciReference.CanSetReferencedElement(SciElement element) {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Returns exactly the name given to the constructor, for example "T" for a placeholder
        /// parameter.
        /// </summary>
        string SciReference.ReferenceText {
            get {
                return typeName;
            }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciReference.CanSetReferenceText(string text) {
            throw new Exception("The method or operation is not implemented.");
        }

        SciObject SciReference.Owner {
            get {
                return owner;
            }
        }

        /// <summary>
        /// Language and Project are read through the owner, so they throw a NullReferenceException
        /// when the owner is null, for example when CreateNoLeftSide was given a null owner.
        /// </summary>
        string SciObject.Language {
            get {
                return owner.Language;
            }
        }

        SciProject SciObject.Project {
            get {
                return owner.Project;
            }
        }

        SciFile SciObject.ContainingFile {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        SciScope SciObject.ContainingScope {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        SciTextPositions SciObject.Positions {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        string SciObject.GetText() {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciObject.ReadOnly {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        SciUserData SciObject.UserData {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        SciObject SciObject.Copy() {
            throw new Exception("The method or operation is not implemented.");
        }

        SciObject SciObject.Cut() {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciObject.CanCut() {
            throw new Exception("The method or operation is not implemented.");
        }

        void SciObject.Delete() {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciObject.CanDelete() {
            throw new Exception("The method or operation is not implemented.");
        }

        SciObject SciObject.Replace(SciObject newObj) {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciObject.CanReplace(SciObject newObj) {
            throw new Exception("The method or operation is not implemented.");
        }

        private SciType AsSciType {
            get { return this; }
        }

        private SciReference AsSciReference {
            get { return this; }
        }

        private SciObject AsSciObject {
            get { return this; }
        }

        /// <summary>
        /// The type reports no const qualifier, and isVolatile below likewise always returns false.
        /// </summary>
        public bool isConst() {
            return false;
        }

        public bool isVolatile() {
            return false;
        }
    }
}
