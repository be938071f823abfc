using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Reflection;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Instantiations;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.SCI.Impl.Delphi.resolver;
using Elrevia.Delphi;
using Node = Elrevia.Delphi.Node;
using ArrayNode = Elrevia.Delphi.ArrayNode;
using BinaryOp = Elrevia.Delphi.BinaryOp;
using ConstExprNode = Elrevia.Delphi.ConstExprNode;
using TypeRef = Elrevia.Delphi.TypeRef;
using ArrayNodeType = Elrevia.Delphi.ArrayNodeType;
using NodeList = Elrevia.Delphi.NodeList;

namespace Elrevia.SCI.Impl.Delphi
{
    class TypeBuilder
    {
        enum TypeKind { Reference, Wrong, StringReference, Compound, Array, Pointer, InlineEnum, InlineRecord, InlineDelegate, Variant, RangeReference, Void };
        static TypeKind GetTypeKind(Node n)
        {
            if (n == null) return TypeKind.Void;
            if (n.kind == Node.Kind.error) return TypeKind.Wrong;
            if (n.kind == Node.Kind.constexpr) return GetTypeKind(((ConstExprNode)n).node);
            switch (n.kind)
            {
                case Node.Kind.symbol:
                    n = ((BinaryOp)n).right;
                    goto case Node.Kind.ident;
                case Node.Kind.ident:
                    string s = Node.NameOf(n).ToLower();
                    if (string.Compare(s, "variant", true) == 0) return TypeKind.Variant;
                    if (string.Compare(s, "text", true) == 0) return TypeKind.Compound;
                    return TypeKind.Reference;
                case Node.Kind.typeref:
                    TypeRef tr = (TypeRef)n;
                    return TypeKind.Reference;
                case Node.Kind.classdecl:
                    return TypeKind.Compound;
                case Node.Kind.recorddecl:
                    return TypeKind.Compound;
                case Node.Kind.arrayNode:
                    ArrayNode arr = (ArrayNode)n;
                    switch (arr.arrayNodeType)
                    {
                        case ArrayNodeType.regular:
                        case ArrayNodeType.flexible:
                        case ArrayNodeType.packed:
                            return TypeKind.Array;
                        case ArrayNodeType.legacy:
                            return TypeKind.StringReference;
                        default:
                            return TypeKind.Wrong;
                    }
                case Node.Kind.array:
                    return TypeKind.Array;
                case Node.Kind.psymbol:
                    return TypeKind.Pointer;
                case Node.Kind.routine:
                    // proc_type
                    return TypeKind.Pointer;
                case Node.Kind.range:
                    // 1..N
                    return TypeKind.RangeReference;
                case Node.Kind.enumdecl:
                    return TypeKind.InlineEnum;
                case Node.Kind.recdecl:
                    return TypeKind.InlineRecord;
                case Node.Kind.procdecl:
                    return TypeKind.InlineDelegate;
                default:
                    return TypeKind.Wrong;
            }
        }
        static bool hasTypeKind(DelphiType t, TypeKind k)
        {
            switch (k)
            {
                case TypeKind.Array: return t is DelphiArrayType;
                case TypeKind.Compound: return t is DelphiCompoundType;
                case TypeKind.InlineEnum: return t is DelphiInlineEnumType;
                case TypeKind.InlineRecord: return t is DelphiInlineRecordType;
                case TypeKind.Pointer: return t is DelphiPointerType;
                case TypeKind.RangeReference: return t is DelphiRangeType;
                case TypeKind.StringReference: return t is DelphiStringReferenceType;
                case TypeKind.Reference: return t is DelphiReferenceType;
                case TypeKind.Variant: return t is DelphiVariantType;
                case TypeKind.Wrong: return t is DelphiWrongType;
                case TypeKind.Void: return t is DelphiVoidType;
                case TypeKind.InlineDelegate: return t is DelphiInlineDelegateType;
            }
            return false;
        }

        internal static SciType NewType(SourceObjectBase owner)
        {
            using (IFileUpdater updater = owner.file.GetUpdater())
            {
                Node n = NewParserHelper.Convert(updater.Get(owner));
                Node res = NewNodeHelper.GetTypeNode(n);
                if (res == null)
                {
                    // retrieve special type from initial value:
                    SciVariable v = owner as SciVariable;
                    if (v != null && v.SciProperties[SciProperty.CanNotHaveTypeInDeclaration] && v.InitialValue != null && v.InitialValue.Type != null)
                    {
                        TypeOnRE tor = new TypeOnRE(v.InitialValue.Type);
                        tor.SetOwner(owner);
                        return tor;
                    }
                }
                return TypeBuilder.NewType(owner.file, owner, res);
            }
        }
        internal static String GetTypeString(SciElement type, SciScope scope, Helper h)
        {
            string tn = type.QualifiedName;
            string ftn = h.LanguageType.QNToPredefinedAlias(tn);
            int pos = ftn.Length;
            if (tn != ftn)
                return ftn;
            do
            {
                pos = ftn.LastIndexOf('.', pos - 1, pos);

                string sn = pos >= 0 ? ftn.Substring(pos + 1) : ftn;

                SciElement ret = Resolver.ResolveType(sn, scope, -1);
                if (ret == type && !DelphiLanguage.IsKW(sn))
                    return sn;
            } while (pos > 0);

            return ftn;
        }

        static SciObject RealOwner(SciType type)
        {
            object owner;
            while ((owner = type.Owner) is SciType)
            {
                type = (SciType)owner;
            }
            return type;
        }

        internal static string InsertForwardsAndGetSimplifiedTypename(string text, SciObject type)
        {
            SciElement res = null;
            SciObject owner = type;

            if (NewParserHelper.IsValidQualifiedId(text))
            {
                res = Resolver.ResolveType(text, type.ContainingScope, -1);
                if (res == null)
                    res = type.Project.FindKnownClass(text);
                if (res != null)
                {
                    // for Delphi we allow using of class even if it is not visible
                    if (res is SciClass || res is SciTypeDef)
                        if (owner != null)
                            ForwardHelper.EnsureForward(owner, res);
                    string tn = TypeBuilder.GetTypeString(res, type.ContainingScope, ((SourceProject)type.Project).Helper);
                    if (String.Compare(tn, text, true) != 0)
                        text = tn;
                }
            }
            return text;
        }

        internal static void InsertForwardsForParameters(SourceElement owner, string parms)
        {
            IEnumerable x = owner.file.project.Helper.ParseParameterListText(parms);
            foreach (Elrevia.SCI.Impl.Common.INode parameterNode in x)
            {
                Node n = NewParserHelper.Convert(parameterNode);
                Node typeNode = NewNodeHelper.GetTypeNode(n);
                if (typeNode != null)
                {
                    // NOTE: not eliminating the holder leads to problems:
                    // concurrently with updating signature of the class - 
                    // in which owner also participates - the former parameter 
                    // type would be cut out
                    new VirtualTypeHolder(owner.file, owner, typeNode);
                    SourceAbstractType typeObject = new SourceAbstractType(owner.file, owner);
                    typeObject.AdjustNode(NewParserHelper.Convert(typeNode));
                    string text = ((SciReference)typeObject).ReferenceText;
                    if (text != null)
                        TypeBuilder.InsertForwardsAndGetSimplifiedTypename(text, owner);
                }
            }
        }

        internal static DelphiType NewType(SourceFile file, SourceObjectBase owner, Node n)
        {
            switch (GetTypeKind(n))
            {
                case TypeKind.Void:
                    return new DelphiVoidType(file, owner);

                case TypeKind.Array:
                    return new DelphiArrayType(file, owner);

                case TypeKind.Compound:
                    return new DelphiCompoundType(file, owner);

                case TypeKind.InlineEnum:
                    return new DelphiInlineEnumType(file, owner);

                case TypeKind.InlineRecord:
                    return new DelphiInlineRecordType(file, owner);

                case TypeKind.InlineDelegate:
                    return new DelphiInlineDelegateType(file, owner);

                case TypeKind.Pointer:
                    return new DelphiPointerType(file, owner);

                case TypeKind.RangeReference:
                    return new DelphiRangeType(file, owner);

                case TypeKind.Reference:
                    return new DelphiReferenceTypeOnNode(file, owner, n);

                case TypeKind.StringReference:
                    return new DelphiStringReferenceType(file, owner);

                case TypeKind.Variant:
                    return new DelphiVariantType(file, owner);

                case TypeKind.Wrong:
                    return new DelphiWrongType(file, owner);
            }

            return null;
        }

        internal static void AdjustType(ref DelphiType cashed_type, Elrevia.SCI.Impl.Common.INode iowner_node)
        {
            Node n = NewParserHelper.Convert(iowner_node);
            Node tn = cashed_type.Owner is DelphiType ? ((DelphiType)cashed_type.Owner).GetBaseNode(n) : NewNodeHelper.GetTypeNode(n);

            while (tn != null && tn.kind == Node.Kind.constexpr) tn = ((ConstExprNode)tn).node;

            if (tn != null)
            {
                // check if type was changed (another or to be removed)

                TypeKind tk = TypeBuilder.GetTypeKind(tn);

                if (TypeBuilder.hasTypeKind(cashed_type, tk))
                {

                    switch (tk)
                    {
                        case TypeKind.Reference:
                            ((DelphiReferenceType)cashed_type).typeName = Node.NameOf(tn);
                            break;
                    }

                    Elrevia.SCI.Impl.Common.INode iso = NewParserHelper.Convert(tn);
                    if (cashed_type.cashed_base != null)
                        TypeBuilder.AdjustType(ref cashed_type.cashed_base, iso);

                    if (cashed_type is DelphiInlineReferenceType && ((DelphiInlineReferenceType)cashed_type).cashed_class != null)
                    {
                        SciElement scd_inline_cur = ((DelphiInlineReferenceType)cashed_type).cashed_class;

                        if (scd_inline_cur is SourceClass)
                        {
                            new SourceUpdater().update((DelphiClassB)scd_inline_cur, iso, cashed_type.file);
                        }
                        else if (scd_inline_cur is SourceDelegate)
                        {
                            ((SourceDelegate)scd_inline_cur).AdjustNode(iso);
                        }
                    }
                    return;
                }
            }

            MarkTypeDeleted(cashed_type);
            cashed_type = null;
        }

        internal static void MarkTypeDeleted(DelphiType type)
        {
            while (type.cashed_base != null)
            {
                type = type.cashed_base;
            }
            if (type is DelphiInlineReferenceType && ((DelphiInlineReferenceType)type).cashed_class != null)
            {
                SciElement scd_inline_cur = ((DelphiInlineReferenceType)type).cashed_class;
                if (scd_inline_cur is SourceElement)
                    ((SourceElement)scd_inline_cur).MarkDeleted();
            }
        }

    }

    class VirtualTypeHolder : SourceLightObject, ICanResolveNode
    {
        internal Node node;
        internal VirtualTypeHolder(SourceFile file, SourceObjectBase owner, Node typenode)
            : base(file, owner)
        {
            node = typenode;
        }
        internal Elrevia.SCI.Impl.Common.Source.SourceObjectBase RealOwner
        {
            get
            {
                return this.Owner;
            }
        }
        public Elrevia.SCI.Impl.Common.INode Node
        {
            get
            {
                return NewParserHelper.Convert(new SpecTypeNode(node));
            }
        }
        public override SciTextPositions GetPositions()
        {
            return new SciTextPositions(node.startLoc, node.endLoc);
        }
        internal class SpecTypeNode : Elrevia.Delphi.Node
        {
            internal readonly Elrevia.Delphi.Node n;
            internal SpecTypeNode(Elrevia.Delphi.Node n) : base(Elrevia.Delphi.Node.Kind.type)
            {
                this.n = n;
            }
        }
    }

    class DelphiReferenceType : DelphiType
    {
        internal string typeName;

        public DelphiReferenceType(SourceFile file, SourceObjectBase owner, string typeName)
            : base(file, owner)
        {
            this.typeName = typeName;
        }

        public override Elrevia.SCI.SciTypeKind Kind
        {
            get { return Elrevia.SCI.SciTypeKind.RegularType; }
        }

        public override string GetQualifiedText(string replace_element)
        {
            if (replace_element != null)
                return replace_element;
            SciElement e = this.ReferencedElement;
            if (e == null)
                return typeName;
            return e.QualifiedName;
        }

        public override string GetCanonicalText()
        {
            SciElement e = this.ReferencedElement;
            if (e == null)
                return typeName;
            return DelphiLanguage.TransformQN2Canonical(e.QualifiedName, e);
        }

        internal override Node GetBaseNode(Node n)
        {
            return null;
        }

        public override Elrevia.SCI.SciElement ReferencedElement
        {
            get
            {
                return Resolver.ResolveType(typeName, this.ContainingScope, -1);
            }
            set
            {
                if (value is SciClass && RealOwner != null)
                    ForwardHelper.EnsureForward(RealOwner, (SciClass)value);

                SetText(value.QualifiedName, true);
                typeName = value.QualifiedName;
            }
        }
        public override bool CanSetReferencedElement(SciElement element)
        {
            return true;
        }
        public override string ReferenceText
        {
            get { return typeName; }
            set { SetText(value, true); typeName = value; }
        }

        public override bool CanSetReferenceText(string text)
        {
            return CanSetText(text);
        }
    }

    class DelphiReferenceTypeOnNode : DelphiType
    {
        private readonly Node node;

        public DelphiReferenceTypeOnNode(SourceFile file, SourceObjectBase owner, Node n)
            : base(file, owner)
        {
            node = n;
            AdjustNode(NewParserHelper.Convert(n));
        }

        public override Elrevia.SCI.SciTypeKind Kind
        {
            get
            {
                if (node.GenericParms != null && node.GenericParms.Count > 0)
                    return SciTypeKind.Generic;

                return SciTypeKind.RegularType;
            }
        }

        public override string GetQualifiedText(string replace_element)
        {
            if (replace_element != null)
                return replace_element;
            return GetCanonicalText();
        }

        public override string GetCanonicalText()
        {
            SciElement referenced = this.ReferencedElement;
            if (referenced != null)
            {
                if (this.Type != null && this.Type.symbol != null)
                {
                    return NewResolver.convertType(this.Type.symbol.SymType, referenced.Project, null);
                }
                return DelphiLanguage.TransformQN2Canonical(referenced.QualifiedName, referenced);
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append(Node.NameOf(node));
            if (this.Kind == SciTypeKind.Generic)
            {
                Node.Visitor addType = null;
                bool notFirst = false;
                sb.Append("<");
                foreach (Node gparm in node.GenericParms)
                {
                    if (gparm.kind == Node.Kind.constraint)
                    {
                        if (addType == null)
                            addType = delegate(Node x)
                            {
                                if (x.kind != Node.Kind.constraint && x.kind != Node.Kind.decl)
                                {
                                    if (notFirst) sb.Append(",");
                                    else notFirst = true;
                                    sb.Append(TypeBuilder.NewType(file, this, x).GetCanonicalText());
                                }
                            };
                        gparm.ForEach(addType);
                    }
                    else
                    {
                        if (notFirst) sb.Append(",");
                        else notFirst = true;
                        sb.Append(TypeBuilder.NewType(file, this, gparm).GetCanonicalText());
                    }
                }
                sb.Append(">");
            }
            return sb.ToString();
        }

        internal override Node GetBaseNode(Node n)
        {
            return null;
        }

        public override Elrevia.SCI.SciElement ReferencedElement
        {
            get
            {
                return NewResolver.Resolve(this.file.project, node, this);
            }
            set
            {
                if (value is SciClass && RealOwner != null)
                    ForwardHelper.EnsureForward(RealOwner, (SciClass)value);

                this.SetText(value.QualifiedName, true);
            }
        }
        public override bool CanSetReferencedElement(SciElement element)
        {
            return true;
        }
        public override string ReferenceText
        {
            get
            {
                return Node.NameOf(node);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override bool CanSetReferenceText(string text)
        {
            return CanSetText(text);
        }
    }

    class DelphiReferenceToKnownObjectType : DelphiType
    {
        private SciElement referenced;
        public DelphiReferenceToKnownObjectType(SourceFile file, SourceObjectBase owner, SciElement referenced)
            : base(file, owner)
        {
            this.referenced = referenced;
        }

        public override Elrevia.SCI.SciTypeKind Kind
        {
            get { return Elrevia.SCI.SciTypeKind.RegularType; }
        }

        public override string GetQualifiedText(string replace_element)
        {
            if (replace_element != null)
                return replace_element;
            return referenced.QualifiedName;
        }

        public override string GetCanonicalText()
        {
            return DelphiLanguage.TransformQN2Canonical(referenced.QualifiedName, referenced);
        }

        internal override Node GetBaseNode(Node n)
        {
            return null;
        }

        public override Elrevia.SCI.SciElement ReferencedElement
        {
            get
            {
                return referenced;
            }
            set
            {
            }
        }
        public override bool CanSetReferencedElement(SciElement element)
        {
            return false;
        }
        public override string ReferenceText
        {
            get { return null; }
            set { }
        }
        public override bool CanSetReferenceText(string text)
        {
            return false;
        }
        public override void SetText(string text, bool sciChange)
        {
        }
    }

}
