/*
 * Builds read-only views used when template code is read through an instantiation. ParameterList
 * exposes an owner's parameters and joins their text. InstantiationProperties forwards property
 * reads to an element. InstantiationType wraps an underlying type together with a start element;
 * each type derived from it (base type, type arguments, left side of a member access) is wrapped
 * again with the same start element. That way a template parameter name met anywhere in the type
 * resolves against the instantiations that enclose that start element.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using Elrevia.SCI.Ext;

namespace Elrevia.SCI.Impl.Common.Instantiations
{
    /// <summary>
    /// Both Parameters and Objects cast the owner to ParameterContainer on every read, so the owner
    /// given here must implement that interface or each read throws InvalidCastException.
    /// </summary>
    class ParameterList : SciParameterList, SciContainer {

        private SciElement owner;
        
        internal ParameterList(SciElement owner_){
            owner = owner_;
        }
        #region SciParameterList Members

        IEnumerable SciParameterList.Parameters {
            get { return ((ParameterContainer)owner).GetParameters(); }
        }

        /// <summary>
        /// Joins each parameter's GetText with ", ", using the first flag so the separator goes
        /// only between items. For parameters "int a" and "T b" the result is "int a, T b"; with no
        /// parameters it is an empty string.
        /// </summary>
        string SciParameterList.Text {
            get {
                StringBuilder sb = new StringBuilder();
                bool first = true;

                foreach (SciParameter p in AsSciParameterList.Parameters)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        sb.Append(", ");
                    }
                    sb.Append(p.GetText());
                }

                return sb.ToString();
            }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciParameterList.CanSetText(string text) {
            return false;
        }

        #endregion

        #region SciContainer Members

        IEnumerable SciContainer.Objects {
            get { return ((ParameterContainer)owner).GetParameters(); }
        }

        SciObject SciContainer.Paste(SciObject obj, SciObject anchor, bool before) {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Pasting is always refused, and CanSetText above reports false, so the list cannot be
        /// changed through either interface.
        /// </summary>
        bool SciContainer.CanPaste(SciObject obj, SciObject anchor, bool before) {
            return false;
        }

        #endregion
        /// <summary>
        /// Explicit interface members can only be reached through an interface reference, so these
        /// properties return this typed as the interface for use inside the class.
        /// </summary>
        private SciContainer AsSciContainer
        {
            get { return this; }
        }

        private SciParameterList AsSciParameterList
        {
            get { return this; }
        }
    }

    /// <summary>
    /// Read-only property view of an element: the indexer's getter and Readable forward to the
    /// element's own SciProperties, while CanSet and Writable report false for every property.
    /// </summary>
    class InstantiationProperties : SciProperties {
        private readonly SciElement element;

        internal InstantiationProperties(SciElement el){
            element = el;
        }

        #region SciProperties Members

        bool SciProperties.this[SciProperty property] {
            get {
                return element.SciProperties[property];
            }
            set {
            }
        }

        bool SciProperties.CanSet(SciProperty property, bool value) {
            return false;
        }

        bool SciProperties.Readable(SciProperty property) {
            return element.SciProperties.Readable(property);
        }

        bool SciProperties.Writable(SciProperty property) {
            return false;
        }

        #endregion

    }

    /// <summary>
    /// Presents an underlying type as it reads inside an instantiation. owner is what
    /// SciReference.Owner reports. type supplies kind, rank and reference text. startPoint is the
    /// element from which enclosing instantiations are searched when a template parameter must be
    /// replaced by its bound value.
    /// </summary>
    class InstantiationType : ObjectImpl, SciType, SciReference, Elrevia.SCI.Ext.SourceReferenceEx {

        private SciObject owner;
        private SciType type;
        private SciElement startPoint;

        private InstantiationType(SciObject owner_, SciElement sp, SciType type_ ){
            owner = owner_;
            startPoint = sp;
            type = type_;
        }

        protected override SciObject CorrespondingObject {
            get { return type; }
        }

        #region SourceReference Members

        bool Elrevia.SCI.Ext.SourceReferenceEx.UpdateNeeded
        {
            get { return true; }
        }

        IEnumerable Elrevia.SCI.Ext.SourceReferenceEx.Parameters
        {
            // Only instantiation kinds carry type arguments, and any other kind yields null. Each
            // argument is wrapped with this as owner and the same startPoint, so nested arguments
            // resolve in the same context. The wrapped type must implement SourceReferenceEx or
            // the cast throws.
            get {
                if (type.Kind == SciTypeKind.SCI_INSTANTIATION) {
                    return AlgUtil.Map(((SourceReferenceEx)type).Parameters, delegate(object o){
                                                                                return InstantiationType.Create(this, startPoint, (SciType)o);
                                                                             });
                }

                return null;
            }
        }

        SciReference Elrevia.SCI.Ext.SourceReferenceEx.ReferenceName
        {
            get { return ((SourceReferenceEx)type).ReferenceName; }
        }

        SciReference Elrevia.SCI.Ext.SourceReferenceEx.LeftSideOfMemeberAccess
        {
            // The left side is wrapped in the same context; when the wrapped type has none, Create
            // receives null and returns null.
            get { return InstantiationType.Create(this, startPoint, (SciType)((SourceReferenceEx)type).LeftSideOfMemeberAccess); }
        }

        string Elrevia.SCI.Ext.SourceReferenceEx.ReferenceNamespaceAliaseQualifier
        {
            get { return ((SourceReferenceEx)type).ReferenceNamespaceAliaseQualifier; }
        }

        #endregion

        private SciElement GetReferencedElement()
        {
            // Resolves what the type refers to as seen from startPoint, chosen by kind; void, null
            // and other kinds refer to nothing.
            switch (type.Kind)
            {
                case SciTypeKind.SCI_NAMEUSE:
                    SciElement el = type.ReferencedElement;
                    if (el == null)
                        return null;

                    // Replaces a template parameter by its bound value. The walk goes up from
                    // startPoint to the first element whose real template is the parameter's
                    // template; if that element is an instantiation, the argument with the same
                    // name gives the result. Example: T is declared by List and startPoint is a
                    // method inside List<int>. The walk moves from the method to List<int>, whose
                    // real template is List, and the pair T=int yields int's element.
                    if (el is SciTemplateNonSpecializedParameter)
                    {
                        SciTemplateNonSpecializedParameter non = (SciTemplateNonSpecializedParameter)el;
                        
                        // the template owning the parameter may be reached only indirectly, like [startPoint.containing]Template.Template.Template
                        SciElement owner = InstantiationUtil.GetRealTemplate(non.Owner);
                        SciElement current = this.startPoint;
                        while (current != null)
                        {
                            if (InstantiationUtil.GetRealTemplate(current) == owner)
                            {
                                if (current is SciTemplateInstantiation)
                                {
                                    //go through <Parameter, Value> pairs to find the value
                                    foreach (SciTemplateSpecializedParameter pair in ((SciTemplateInstantiation)current).SpecializedParameters)
                                    {
                                        if (pair.Name.Equals(non.Name))
                                        {
                                            return ((SciReference)pair.Value).ReferencedElement;
                                        }
                                    }
                                }
                                else
                                {
                                    // The walk reached the template itself, not an instantiation
                                    // of it, so the parameter stays unbound.
                                    return non;
                                }
                                // No argument carries the parameter's name, so the search stops
                                // and the parameter itself is returned below.
                                break;
                            }

                            //go up
                            if (current is SciMember)
                            {
                                // Moves outward: a member goes to its class and a class to its
                                // enclosing class. Any other element is treated as a parameter and
                                // moved to its owner, so an element of another kind throws
                                // InvalidCastException. The loop ends when the chain reaches null.
                                current = ((SciMember)current).ContainingClass;
                            }
                            else if (current is SciClass)
                            {
                                current = ((SciClass)current).ContainingClass;
                            }
                            else //parameter
                            {
                                current = (SciElement)((SciParameter)current).Owner;
                            }
                        }

                        return non;
                    }

                    return el;

                case SciTypeKind.SCI_ARRAY:
                case SciTypeKind.SCI_POINTER:
                    // An array or pointer refers to the same element as its element type, resolved
                    // in the same context, so T[] inside List<int> refers to int.
                    SciType st = InstantiationType.Create(this, startPoint, type.BaseType);
                    return st == null ? null : st.ReferencedElement;

                case SciTypeKind.SCI_INSTANTIATION:
                    SciElement referenced = type.ReferencedElement;
                    ClassInstantiation ci = null;
                    // An existing instantiation is rebuilt for the template it instantiates, with
                    // each argument wrapped so that parameters inside the arguments resolve from
                    // startPoint. Its parent is the template's containing class when that is an
                    // instantiation or child instantiation, otherwise null.
                    if (referenced is SciTemplateInstantiation) { //internal
                        SciClass template = (SciClass)((SciTemplateInstantiation)referenced).InstantiatedTemplate;
                        SciElement parent = template.ContainingClass as SciTemplateInstantiation;
                        if (parent == null)
                            parent = (SciElement)(template.ContainingClass as SciTemplateChildInstantiation);
                        List<SciType> param = new List<SciType>();
                        foreach(SciTemplateSpecializedParameter tp in ((SciTemplateInstantiation)referenced).SpecializedParameters)
                        {
                            param.Add(InstantiationType.Create(this, startPoint, (SciType)tp.Value));
                        }
                        ci = new ClassInstantiation(parent, (SciTemplate)template, param);
                    }
                    else if (referenced is SciTemplate) // Template<dependent type>
                    {
                        // A bare template used with dependent arguments takes them from this
                        // wrapper's own Parameters, which are already wrapped; any other
                        // referenced element leaves ci null.
                        ci = new ClassInstantiation(null, (SciTemplate)referenced, ((SourceReferenceEx)this).Parameters);
                    }
                    return ci;
                default:
                    return null;
            }
        }


        #region Factory methods

        /// <summary>
        /// The shorter form uses owner as the start point, so owner must be a SciElement or the
        /// cast throws; a null type gives null with either form.
        /// </summary>
        internal static SciType Create(SciObject owner, SciType type) {
            if (type == null)
                return null;
            else 
                return new InstantiationType(owner, (SciElement)owner, type);
        }

        internal static SciType Create(SciObject owner, SciElement sp, SciType type) {
            return (type == null) ? null : new InstantiationType(owner, sp, type);
        }

        #endregion

        #region SciType Members

        /// <summary>
        /// Names and instantiations print the resolved element's qualified name, or the wrapped
        /// text when nothing resolves. Arrays append rank-1 commas in brackets: base "int" with
        /// rank 3 gives "int[,,]", and a rank below 1 makes the String constructor throw. Pointers
        /// append "*". Other kinds except void give null.
        /// </summary>
        string SciType.GetCanonicalText() {
            switch (type.Kind)
            {
                case SciTypeKind.SCI_NAMEUSE:
                case SciTypeKind.SCI_INSTANTIATION:
                    SciElement e = GetReferencedElement();
                    return (e == null)? type.GetCanonicalText() : e.QualifiedName;

                case SciTypeKind.SCI_ARRAY:
                    SciType bt = InstantiationType.Create(this, startPoint, type.BaseType);
                    return bt == null ? null : (bt.GetCanonicalText() + "[" + new String(',', type.ArrayRank - 1) + "]");

                case SciTypeKind.SCI_POINTER:
                    SciType pt = InstantiationType.Create(this, startPoint, type.BaseType);
                    return pt == null ? null : (pt.GetCanonicalText() + "*");

                case SciTypeKind.SCI_VOID:
                    return type.GetCanonicalText();
                
                default:
                    return null;
            }
        }

        bool SciType.CanSetText(string text) {
            return false;
        }

        void SciType.SetText(string text) {
            throw new Exception("The method or operation is not implemented.");
        }

        bool SciType.isVoid() {
            return type.isVoid();
        }

        bool SciType.isArray() {
            return type.isArray();
        }

        bool SciType.isNull() {
            return type.isNull();
        }

        /// <summary>
        /// Wrapped in the same context; a null base type stays null.
        /// </summary>
        SciType SciType.BaseType {
            get { return InstantiationType.Create(this,startPoint, type.BaseType); }
        }

        SciTypeKind SciType.Kind {
            get { return type.Kind; }
        }

        int SciType.ArrayRank {
            get { return type.ArrayRank; }
        }        

        #endregion

        #region SciReference Members

        /// <summary>
        /// Resolved anew on each read, with nothing cached.
        /// </summary>
        SciElement SciReference.ReferencedElement {
            get { return GetReferencedElement(); }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciReference.CanSetReferencedElement(SciElement element) {
            return false;
        }

        string SciReference.ReferenceText {
            get {
                return type.ReferenceText;
            }
            set {
                throw new Exception("The method or operation is not implemented.");
            }
        }

        bool SciReference.CanSetReferenceText(string text) {
            return false;
        }

       /// <summary>
       /// The creator passed to Create, which can differ from startPoint.
       /// </summary>
       SciObject SciReference.Owner {
            get { return owner; }
        }


        #endregion

        private SciType AsSciType {
                get { return this; }
        }


        private SciReference AsSciReference {
            get { return this; }
        }

        public bool isConst() {
            return false;
            }

        public bool isVolatile(){
            return false;
        }

    }
}
