/*
 * Models a Delphi string type reference whose parsed type node may carry a length expression. Deep
 * reference visits also walk that expression, and the element setter refuses System.String as a
 * target.
 */
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Delphi
{
    class DelphiStringReferenceType : DelphiReferenceType
    {
        internal DelphiStringReferenceType(SourceFile file, SourceObjectBase owner) : base(file, owner, "string") { }

        internal SciExpression StringLengthExpression
        {
            get
            {
                Elrevia.Delphi.Node typeNode = Type;
                // Only an array node marked as a string length has a length, and its arrayType
                // child is that expression. A new expression is built on every get, and any other
                // type node gives null.
                if (typeNode is Elrevia.Delphi.ArrayNode && ((Elrevia.Delphi.ArrayNode)typeNode).arrayNodeType == Elrevia.Delphi.ArrayNodeType.StringLength)
                {
                    return ElementFactory.CreateExpression(((Elrevia.Delphi.ArrayNode)typeNode).arrayType, file, this);
                }
                return null;
            }
        }

        public override void VisitReferences(SciReferenceVisitor visitor, bool visitDeep)
        {
            base.VisitReferences(visitor, visitDeep);
            // The length expression is visited only on deep visits, after the base references.
            if (visitDeep)
            {
                SciExpression expr = StringLengthExpression;
                if (expr != null)
                    expr.VisitReferences(visitor);
            }
        }

        public override SciElement ReferencedElement
        {
            set
            {
                // The comparison is case-sensitive, so only the exact name System.String is
                // ignored and the current element is kept. Every other value goes to the base
                // setter.
                if (string.Compare(value.QualifiedName, "System.String") == 0) //$NON-NLS-1$
                {
                    return; //don't allow implementation substitution
                }

                base.ReferencedElement = value;
            }
        }
    }
}
