/*
 * Represents a type as stored parts rather than source text: a referenced element, a kind, an
 * optional base type with array rank, and a fallback canonical text. It can be built from an
 * element, copied from another SciType, or assembled from explicit parts, and its canonical text
 * is computed from those parts. As a SciObject it is read-only with no file, scope or positions.
 * Language and Project come from an owner that must first be given through SetOwner.
 */
using System;

using Elrevia.SCI;
using Elrevia.SCI.Ext;

namespace Elrevia.SCI.Impl.Common.Instantiations {
    /// <summary>
    /// Type representation, which references to an SciElement. getText() does not return an
    /// approriate representation; use getCanonicalText() instead.
    /// </summary>
    public class TypeOnRE : ObjectImpl, SciType, SciReference {

        /// <summary>
        /// The element whose qualified name is the canonical text for name and instantiation kinds.
        /// </summary>
        private readonly SciElement re;
        private SciObject owner;
        private SciTypeKind kind;
        private SciType baseType;
        private int arrayRank;
        /// <summary>
        /// Canonical text used only when re is null.
        /// </summary>
        private string ct;

        /// <summary>
        /// Creates a type representation for the given SciElement. The kind of this
        /// type is set to SCI_NAMEUSE or SCI_INSTANTIATION for template instantiations.
        /// </summary>
        public TypeOnRE(SciElement re_) {
            re = re_;
            if (re is SciTemplateInstantiation)
                kind = SciTypeKind.SCI_INSTANTIATION;
            else
                kind = SciTypeKind.SCI_NAMEUSE;
        }

        /// <summary>
        /// Creates a type representation with the specified type kind. This constructor is used
        /// by standard language helpers to create special types.
        /// </summary>
        public TypeOnRE(SciType t) {
            // The source type's base chain is copied recursively into TypeOnRE objects.
            re = t.ReferencedElement;
            // Text is captured only when nothing is referenced, since otherwise the element's
            // qualified name is used.
            if (re == null){
                ct = t.GetCanonicalText();
            }
            kind = t.Kind;
            if (t.BaseType != null){
                baseType = new TypeOnRE(t.BaseType);
                // arrayRank is copied only when a base type exists, so a type without one keeps
                // rank 0.
                arrayRank = t.ArrayRank;
            }
        }

        /// <summary>
        /// When a base type is given, the referenced element comes from that base and the
        /// referencedelement argument is ignored; arrayRank is kept only in that case.
        /// </summary>
        public TypeOnRE(SciElement referencedelement, string canonicalText, SciTypeKind typeKind, SciType baseType_, int arrayRank_){
            ct = canonicalText;
            kind = typeKind;
            if (baseType_ != null)
            {
                baseType = baseType_;
                re = baseType_.ReferencedElement;
                arrayRank = arrayRank_;
            }
            else{
                re = referencedelement;
            }
        }



        #region ObjectImpl Members
        /// <summary>
        /// Null until SetOwner is called.
        /// </summary>
        protected override SciObject CorrespondingObject {
            get { return owner; }
        }
        #endregion

        /// <summary>
        /// Must be called before Language or Project is read, since both dereference the owner.
        /// </summary>
        public void SetOwner(SciObject o) {
            owner = o;
        }

        #region SciType Members

        /// <summary>
        /// Builds text from the stored parts. Names use re's qualified name, or else ct. An array
        /// of base "System.Int32" with rank 2 gives "System.Int32[,]", and a pointer appends "*".
        /// Unknown kinds give "Unknown". Array and pointer kinds need a base type, and arrays need
        /// a rank of at least 1, or this throws.
        /// </summary>
        string SciType.GetCanonicalText() {
            string s = null;
            switch (kind){

                case SciTypeKind.SCI_NAMEUSE:
                case SciTypeKind.SCI_INSTANTIATION:
                    if (re != null)
                    {
                        s = re.QualifiedName;
                    }
                    else
                    {
                        s = ct;
                    }
                    break;
                case SciTypeKind.SCI_ARRAY:
                    s =  baseType.GetCanonicalText() + "[" + new String(',', arrayRank - 1) + "]";
                    break;
                case SciTypeKind.SCI_POINTER:
                    s = baseType.GetCanonicalText() + "*";
                    break;
                case SciTypeKind.SCI_VOID:
                    s = "void";
                    break;
                default:
                    s = "Unknown";
                    break;
            }
            return s;
        }

        bool SciType.CanSetText(string text) {
            return false;
        }

        void SciType.SetText(string text) {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Kind tests read only the stored kind, not the referenced element.
        /// </summary>
        bool SciType.isVoid() {
            return kind == SciTypeKind.SCI_VOID;
        }

        bool SciType.isArray() {
            return kind == SciTypeKind.SCI_ARRAY;
        }

        bool SciType.isNull() {
            return kind == SciTypeKind.SCI_NULL;
        }

        SciType SciType.BaseType {
            get {
                return baseType;
            }
        }

        SciTypeKind SciType.Kind {
            get { return kind; }
        }

        int SciType.ArrayRank {
            get { return arrayRank; }
        }

        #endregion

        #region SciReference Members

        SciElement SciReference.ReferencedElement {
            get { return re; }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciReference.CanSetReferencedElement(SciElement element) {
            return false;
        }

        string SciReference.ReferenceText {
            get {
                throw new Exception("The method or operation is not implemented.");
            }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciReference.CanSetReferenceText(string text) {
            return false;
        }

        /// <summary>
        /// Reports no owner even after SetOwner; that owner serves only Language, Project and
        /// CorrespondingObject.
        /// </summary>
        SciObject SciReference.Owner {
            get {
                return null;
            }
        }
            
        #region SciObject Members
        string SciObject.Language{
            get { return owner.Language; }
        }

        SciProject SciObject.Project{
            get { return owner.Project; }
        }

        SciFile SciObject.ContainingFile{
            get { return null; }
        }

        SciScope SciObject.ContainingScope{
            get { return null; }
        }

        SciTextPositions SciObject.Positions{
            // A fresh, empty positions object on each call, since this type has no place in
            // source.
            get { return new SciTextPositions(); }
        }

        string SciObject.GetText(){
            return "";
        }

        /// <summary>
        /// Nothing here can be edited: ReadOnly is true, Copy and Cut return null, and the Can*
        /// checks report false.
        /// </summary>
        bool SciObject.ReadOnly{
            get { return true; }
        }

        SciUserData SciObject.UserData{
            get { throw new Exception("The method or operation is not implemented."); }
        }

        SciObject SciObject.Copy(){
            return null;
        }

        SciObject SciObject.Cut(){
            return null;
        }

        bool SciObject.CanCut(){
            return false;
        }

        void SciObject.Delete(){
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciObject.CanDelete(){
            return false;
        }

        SciObject SciObject.Replace(SciObject newObj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciObject.CanReplace(SciObject newObj)
        {
            return false;
        }
        #endregion

        #endregion

        private SciObject AsSciObject
        {
            get { return this; }
        }

        private SciType AsSciType {
            get { return this; }
        }


        private SciReference AsSciReference
        {
            get { return this; }
        }

        /// <summary>
        /// Qualifiers are not stored, so these always return false.
        /// </summary>
        public bool isConst()
        {           
            return false;
        }

        public bool isVolatile()
        {           
            return false;
        }
    }
}
