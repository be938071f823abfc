/*
 * Read-only wrappers that expose symbols from a compiled Delphi unit through the Sci element
 * model, with every symbol lookup going through the owning file's Helper. A property builds a
 * DcuParameterList from the parameter symbols the helper reports, the list wraps each symbol in a
 * DcuParameter, and parameter, property, typedef and inheritance types are all wrapped as DcuType.
 * DcuType names its type by helper text and resolves that text to a project element, going through
 * its base type first when one exists. DcuInheritanceList splits a class's inheritances into
 * implemented and extended ones. Every setter here is empty, every CanSet/CanPaste answers false
 * and every Paste returns null, so callers can read this model but never edit it.
 */
using System;
using System.Collections;
using System.Text;

using Elrevia.Delphi;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Studio.Delphi.STAPI;
using Elrevia.SCI;

namespace Elrevia.SCI.Impl.Delphi.DCU {
    /// <summary>
    /// Exposes a property symbol both as a compound member whose children are get/set accessors and
    /// as a function whose parameters and return type come from the property's symbol type.
    /// </summary>
    internal class DcuProperty : DcuMember, SciCompoundMember, SciFunction {
        internal DcuProperty(DcuFile file, DcuObject owner, IDelphiSymbol sym, string name, IDelphiSymType prop) : base(file, owner, sym, name) {
            this.prop = prop;
            kind = SciElementKind.Property;
            inited = false;
            // The read/write flags are fixed here, before any Accessors call, because they alone
            // decide which accessors that list will contain.
            file.Helper.GetPropertyInfo(sym, out this.canread, out this.canwrite);
        }

        /// <summary>
        /// Fetches the parameter symbols and return type of prop from the helper; ReturnType, Type
        /// and ParameterList each call this before reading parms or rettype.
        /// </summary>
        private void GetInfo() {
            if (inited)
                return;

            file.Helper.GetMethodInfo(prop, out parms, out rettype);
        }

        /// <summary>
        /// The signature text is whatever the helper renders for the property's own symbol.
        /// </summary>
        protected internal override string GetSignature() {
            return file.Helper.GetSymbolSignature(Symbol);
        }

        bool SciFunction.StateCorrect {
            get {
                return false;
            }
        }

        /// <summary>
        /// Each read builds a new DcuType owned by this property; it is null when the helper
        /// reported no return type.
        /// </summary>
        SciType SciFunction.ReturnType {
            get {
                GetInfo();
                if (rettype != null)
                    return new DcuType(file, this, rettype, null);
                return null;
            }
            set {
            }
        }

        SciThrowList SciFunction.ThrowList {
            get {
                return null;
            }
        }

        SciParameterList SciFunction.ParameterList {
            get {
                GetInfo();
                // When the helper gave no parameters, an empty stub is passed instead so the list
                // never enumerates null.
                return new DcuParameterList(this, parms != null ? parms : StubEmptyEnumerable.Instance);
            }
        }

        bool SciFunction.CanSetReturnType(SciType value) {
            return false;
        }

        SciCodeBlock SciRoutine.Body {
            get {
                return null;
            }
            set {
            }
        }

        bool SciRoutine.CanSetBody(SciCodeBlock block) {
            return false;
        }

        /// <summary>
        /// Built on first read and reused after that. A readable-only property yields just "get", a
        /// writable-only one just "set", both flags give get then set, and neither gives an empty
        /// list.
        /// </summary>
        public IEnumerable Accessors {
            get {
                if (cached_accessors != null)
                    return cached_accessors;
                ArrayList list = new ArrayList();
                if (canread)
                    list.Add(new DcuAccessor(file, this, "get", SciElementKind.Getter));
                if (canwrite)
                    list.Add(new DcuAccessor(file, this, "set", SciElementKind.Setter));
                cached_accessors = list;
                return cached_accessors;
            }
        }

        public bool CanSetType(SciType value) {
            return false;
        }

        /// <summary>
        /// Gives the same value as ReturnType: the property's type is the return type its symbol
        /// reports.
        /// </summary>
        public SciType Type {
            get {
                GetInfo();
                if (rettype != null)
                    return new DcuType(file, this, rettype, null);
                return null;
            }
            set {
            }
        }

        public bool CanPaste(SciObject obj, SciObject anchor, bool before) {
            return false;
        }

        public SciObject Paste(SciObject obj, SciObject anchor, bool before) {
            return null;
        }

        /// <summary>
        /// The only children of a property are its accessors.
        /// </summary>
        public IEnumerable Objects {
            get {
                return Accessors;
            }
        }

        private IDelphiSymType prop;
        private IDelphiSymType rettype;
        private IEnumerable parms;
        private bool inited;
        private bool canread;
        private bool canwrite;
        private IEnumerable cached_accessors;
    }

    /// <summary>
    /// Wraps one parameter symbol; its passing mode is turned into Sci property flags once, in the
    /// constructor.
    /// </summary>
    internal class DcuParameter : DcuElement, SciParameter {
        internal DcuParameter(DcuFile file, DcuObject owner, IDelphiSymbol sym, string name, IDelphiSymType type, DelphiSymFlags flags) : base(file, owner, sym, name) {
            this.kind = SciElementKind.Parameter;
            this.type = type;

            SciPropertiesAsFlags pf = 0;
            // Only the Var and Out bits are compared, other flag bits are masked away; a parameter
            // with neither bit leaves pf at zero, so no passing-mode flag is set.
            switch (flags & (DelphiSymFlags.Var | DelphiSymFlags.Out)) {
            case DelphiSymFlags.Var:
                pf = SciPropertiesAsFlags.ParameterPassedByReference;
                break;
            case DelphiSymFlags.Var | DelphiSymFlags.Out:
                pf = SciPropertiesAsFlags.ParameterPassedOut;
                break;
            case DelphiSymFlags.Out:
                pf = SciPropertiesAsFlags.ParameterPassedIn;
                break;
            }
            SetPropertiesAsFlags(pf);
        }

        public SciObject Owner {
            get {
                return owner;
            }
        }

        public bool CanSetInitialValue(SciExpression expression) {
            return false;
        }

        public bool CanSetType(SciType type) {
            return false;
        }

        public SciExpression InitialValue {
            get {
                return null;
            }
            set {
            }
        }

        /// <summary>
        /// Each read returns a fresh DcuType owned by the parameter's owner rather than by the
        /// parameter itself.
        /// </summary>
        public SciType Type {
            get {
                if (type != null)
                    return new DcuType(file, owner, type, null);
                return null;
            }
            set {
            }
        }

        private IDelphiSymType type;
    }

    /// <summary>
    /// Turns raw parameter symbols into DcuParameter wrappers on demand and renders them as compact
    /// comma-separated text.
    /// </summary>
    internal class DcuParameterList : SciParameterList {
        internal DcuParameterList(DcuMember owner, IEnumerable parameters) {
            this.owner = owner;
            this.parameters = parameters;
        }

        /// <summary>
        /// Example: parameters whose type texts are A and B, with the second implicitly passed out,
        /// give "A,out@B"; the out marker takes precedence over the by-reference one.
        /// </summary>
        public string Text {
            get {
                StringBuilder sb = new StringBuilder();
                foreach (DcuParameter p in Parameters) {
                    // The separator goes before every entry but the first, so there is no trailing
                    // comma and an empty list gives an empty string.
                    if (sb.Length != 0)
                        sb.Append(',');
                    if (p[SciProperty.ImplicitPassedOut])
                        sb.Append("out@");
                    else if (p[SciProperty.ImplicitlyPassedByReference])
                        sb.Append("ref@");
                    sb.Append(p.Type.GetText());
                }
                return sb.ToString();
            }
            set {
            }
        }

        /// <summary>
        /// Wrapped once on first access and reused afterwards; for each symbol the helper supplies
        /// the name, type and flags that the DcuParameter constructor needs.
        /// </summary>
        public IEnumerable Parameters {
            get {
                if (wrapped_parameters == null) {
                    ArrayList list = new ArrayList();
                    INodeHelper helper = owner.file.Helper;
                    string name;
                    IDelphiSymType type;
                    DelphiSymFlags flags;
                    foreach (IDelphiSymbol symb in parameters) {
                        helper.GetParameterInfo(symb, out name, out type, out flags);
                        // Each parameter is owned by the member that owns the list, so the DcuType
                        // its Type builds hangs off that member too.
                        list.Add(new DcuParameter(owner.file, owner, symb, name, type, flags));
                    }
                    wrapped_parameters = list;
                }
                return wrapped_parameters;
            }
        }

        public bool CanSetText(string text) {
            return false;
        }

        public bool CanPaste(SciObject obj, SciObject anchor, bool before) {
            return false;
        }

        public SciObject Paste(SciObject obj, SciObject anchor, bool before) {
            return null;
        }

        public IEnumerable Objects {
            get {
                return Parameters;
            }
        }

        private IEnumerable parameters;
        private IEnumerable wrapped_parameters;
        private DcuMember owner;
    }

    /// <summary>
    /// Wraps a type symbol and resolves it to a project element by its text; declaration_symbol,
    /// when given, is the declaring symbol whose matching signature blanks the type text.
    /// </summary>
    internal class DcuType : DcuObject, SciType, SciReference {
        internal DcuType(DcuFile file, DcuObject owner, IDelphiSymType type, IDelphiSymbol declaration_symbol) : base(file, owner) {
            // The helper's form is stored once and read by Kind, ArrayRank, isArray and isVoid,
            // while BaseType switches on the SymType's own Form.
            this.type = (SymType)type;
            form = file.Helper.GetTypeForm(type);
            this.declaration_symbol = declaration_symbol;
        }

        internal SciExpression ExpressionFromType {
            get {
                return null;
            }
        }

        /// <summary>
        /// The result is cached after the first computation, a null result included, through
        /// base_type_cashed; a null type returns before that flag is set. Pointers give their
        /// pointee and forms not handled below give null.
        /// </summary>
        public SciType BaseType {
            get {
                if (base_type_cashed)
                    return cached_base;
                SymType bt = null;
                if (type == null)
                    return null;
                switch (type.Form) {
                case TypeForm.tfEnum: {
                        SetType st = (SetType)type;
                        if (st.BaseType == null)
                            bt = (SymType)file.Helper.GetInteger();
                        else
                            bt = st.BaseType;
                        break;
                    }
                case TypeForm.tfPointer: {
                        PointerType pt = (PointerType)type;
                        bt = pt.BaseType;
                        break;
                    }
                case TypeForm.tfArray: {
                        ArrayType at = (ArrayType)type;
                        if (at is ParameterizedArrayType) {
                            ParameterizedArrayType pat = (ParameterizedArrayType)at;
                            object typeParams = pat.TypeParams;
                        }
                        // Only arrays whose name starts with "$" take their element type as base;
                        // other arrays have no base here, so ReferencedElement falls back to
                        // looking them up by name.
                        if (at.Name.StartsWith("$")) {
                            //synthetic complex type
                            bt = at.ElementType;
                        }
                        break;
                    }
                }
                if (bt != null)
                    cached_base = new DcuType(file, this, bt, declaration_symbol);
                base_type_cashed = true;
                return cached_base;
            }
        }

        /// <summary>
        /// Maps the helper's type form to a Sci kind; records and objects both count as compound,
        /// and any form not listed reports Unknown.
        /// </summary>
        public SciTypeKind Kind {
            get {
                switch (form) {
                case DelphiTypeForm.tfArray:
                    return SciTypeKind.Array;
                case DelphiTypeForm.tfEnum:
                    return SciTypeKind.Enumeration;
                case DelphiTypeForm.tfPointer:
                    return SciTypeKind.Pointer;
                case DelphiTypeForm.tfRecord:
                case DelphiTypeForm.tfObject:
                    return SciTypeKind.Compound;
                case DelphiTypeForm.tfVoid:
                    return SciTypeKind.Class;
                }
                return SciTypeKind.Unknown;
            }
        }

        /// <summary>
        /// Canonical text comes from the resolver, not the helper, so it can differ from GetText.
        /// </summary>
        public string GetCanonicalText() {
            return NewResolver.convertType(type, Project, null);
        }

        /// <summary>
        /// Same as ReferenceText, so this is empty when the type text matches the declaring
        /// symbol's signature.
        /// </summary>
        public override string GetText() {
            return ReferenceText;
        }

        /// <summary>
        /// Any array form reports rank 1; its dimensions are not inspected.
        /// </summary>
        public int ArrayRank {
            get {
                if (form == DelphiTypeForm.tfArray)
                    return 1;
                return 0;
            }
        }

        public bool isNull() {
            return false;
        }

        public bool isArray() {
            return form == DelphiTypeForm.tfArray;
        }

        public bool isVoid() {
            return form == DelphiTypeForm.tfVoid;
        }

        public void SetText(string text) {
        }

        public bool CanSetText(string text) {
            return false;
        }

        public SciObject Owner {
            get {
                return owner;
            }
        }

        /// <summary>
        /// Resolution order: when BaseType exists, its referenced element is returned, so a pointer
        /// resolves to whatever its pointee resolves to; otherwise ReferenceText is looked up in
        /// the project, and empty text returns null without a lookup.
        /// </summary>
        public SciElement ReferencedElement {
            get {

            //SETYPE uses some other type as its base type
            //and is previously not declared
            SciType x = BaseType;
                if (x != null)
                    return x.ReferencedElement;
                string qname = ReferenceText;
                if (qname.Length == 0)
                    return null;
                SciElement elem = file.project.Find(qname);
                if (elem != null)
                    return elem;
                return  null;
            }
            set {
            }
        }

        public bool CanSetReferencedElement(SciElement element) {
            return false;
        }

        /// <summary>
        /// Example: helper text "TFoo" and declaring signature "tfoo" match ignoring case, so the
        /// result is an empty string; a null helper text also becomes empty, so this never returns
        /// null.
        /// </summary>
        public string ReferenceText {
            get {
                string text = file.Helper.GetTypeString(type);
            //remove from im name if the type name is the same as real name
            if (declaration_symbol != null){
                    string sig = file.Helper.GetSymbolSignature(declaration_symbol);
                    if (String.Compare(text, sig, true) == 0)
                        text = null;
                }
                if (text == null)
                    return String.Empty;
                return text;
            }
            set {
            }
        }

        public bool CanSetReferenceText(string text) {
            return false;
        }

        public bool isConst() {
            return false;
        }

        public bool isVolatile() {
            return false;
        }


        private DelphiTypeForm form;
        private SymType type;
        private IDelphiSymbol declaration_symbol;
        private DcuType cached_base;
        private bool base_type_cashed;
    }

    /// <summary>
    /// A type alias whose original type is built with the alias's own symbol as declaration symbol,
    /// so type text equal to the alias's signature comes out empty.
    /// </summary>
    internal class DcuTypedef : DcuElement, SciTypeDef {
        internal DcuTypedef(DcuFile file, DcuObject owner, IDelphiSymbol sym, string name, IDelphiSymType type) : base(file, owner, sym, name) {
            kind = SciElementKind.TypeDef;
            original = new DcuType(file, this, type, sym);
        }

        /// <summary>
        /// Only visibility is reported for a typedef; no other property flags are set.
        /// </summary>
        protected override SciPropertiesAsFlags GetPropertiesAsFlags() {
            SciPropertiesAsFlags ps = 0;
            ps |= GetVisibility();
            return ps;
        }

        SciType SciTypeDef.OriginalType {
            get {
                return original;
            }
        }

        private SciType original;
    }

    /// <summary>
    /// One parent entry of a class-like owner; its reference members delegate to a DcuType built
    /// without a declaration symbol, so that type's text is never blanked.
    /// </summary>
    internal class DcuInheritance : DcuElement, SciInheritance {
        internal DcuInheritance(DcuFile file, DcuObject owner, IDelphiSymbol sym, string name, IDelphiSymType type) : base(file, owner, sym, name) {
            this.type = new DcuType(file, this, type, null);
        }

        /// <summary>
        /// Example: an owner whose qualified name is "U.TFoo" and a parent named "IBar" give
        /// "U.TFoo:IBar"; a non-class owner gives "inh:IBar".
        /// </summary>
        protected internal override string GetQualifiedName() {
            if (owner is SciClass) {
                return ((SciClass)owner).QualifiedName + ":" + GetName();
            } else {
                return "inh:" + GetName();
            }
        }

        public bool Implementation {
            get {
                // The owner has to be an SciElement here, since the cast throws otherwise.
                switch (((SciElement)owner).Kind) {
                // An interface owner counts as implementing when its parent is unresolved or is
                // not an interface, and as extending when the parent resolves to an interface.
                case SciElementKind.Interface:
                SciElement elem = type.ReferencedElement;
                    return elem == null || elem.Kind != SciElementKind.Interface;
                case SciElementKind.Class:
                // A class implements a parent that resolves to an interface and extends any other;
                // records are always treated as extending; an Object owner always as
                // implementing; any other kind as extending.
                    elem = type.ReferencedElement;
                    return elem != null && elem.Kind == SciElementKind.Interface;
                case SciElementKind.Record:
                    return false;
                case SciElementKind.Object:
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Null when the owner is not an SciClass.
        /// </summary>
        public SciClass Inheritor {
            get {
                return owner as SciClass;
            }
        }

        SciObject SciReference.Owner {
            get {
                return owner;
            }
        }

        SciElement SciReference.ReferencedElement {
            get {
                return type.ReferencedElement;
            }
            set {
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
            }
        }
        bool SciReference.CanSetReferenceText(string text) {
            return false;
        }

        SciType type;
    }

    /// <summary>
    /// Presents one half of a class's inheritances, the implemented ones or the extended ones,
    /// chosen by isImplements.
    /// </summary>
    internal class DcuInheritanceList : SciInheritanceList {
        internal DcuInheritanceList(DcuClass cl, bool isImplements) {
            this.cl = cl;
            this.isImplements = isImplements;
        }

        /// <summary>
        /// Recomputed on every call, re-resolving each parent reference through Implementation;
        /// when nothing matches, the shared empty stub is returned and no list is allocated.
        /// </summary>
        private IEnumerable GetInheritances() {
            ArrayList list = null;
            // Each entry from the class's Inheritances is cast to DcuInheritance, since
            // Implementation is read from that type.
            foreach (DcuInheritance inh in ((SciClass)cl).Inheritances) {
                if (inh.Implementation == isImplements) {
                    if (list == null)
                        list = new ArrayList();
                    list.Add(inh);
                }
            }
            if (list == null)
                return StubEmptyEnumerable.Instance;
            return list;
        }

        public IEnumerable Inheritences {
            get {
                return GetInheritances();
            }
        }

        /// <summary>
        /// The list has no text form of its own; it is always empty.
        /// </summary>
        public string Text {
            get {
                return String.Empty;
            }
            set {
            }
        }

        public bool CanSetText(string text) {
            return false;
        }

        public bool CanPaste(SciObject obj, SciObject anchor, bool before) {
            return false;
        }

        public SciObject Paste(SciObject obj, SciObject anchor, bool before) {
            return null;
        }

        public IEnumerable Objects {
            get {
                return Inheritences;
            }
        }

        private DcuClass cl;
        private bool isImplements;
    }

    /// <summary>
    /// A getter or setter with no symbol of its own, no parameter and no body; the kind passed in
    /// decides which one it is.
    /// </summary>
    internal class DcuAccessor : DcuElement, SciAccessor {

        internal DcuAccessor(DcuFile file, DcuObject owner, string name, SciElementKind kind) : base(file, owner, null, name) {
            this.kind = kind;
        }

        /// <summary>
        /// Null when the owner is not a compound member; DcuProperty creates accessors with itself
        /// as owner, so for those this is the property.
        /// </summary>
        public SciCompoundMember ContainingMember {
            get {
                return owner as SciCompoundMember;
            }
        }

        public SciParameter Parameter {
            get {
                return null;
            }
        }

        public SciCodeBlock Body {
            get {
                return null;
            }
            set {
            }
        }

        public bool CanSetBody(SciCodeBlock block) {
            return false;
        }
    }
}
