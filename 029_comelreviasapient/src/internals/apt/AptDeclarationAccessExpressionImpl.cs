/*
 * Models an expression that reaches a declaration, optionally through a base expression, using a
 * kind code supplied by the caller. ReferencedDeclaration resolves through the stored reference.
 * Child visiting covers only the base expression. Equality and hashing use only the kind and the
 * reference.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.internals.apt;
namespace com.elrevia.sapient.internals.apt
{
    /*
    * Implementation of the AptParseTreeDeclarationAccessExpression interface.
    */
    public class AptDeclarationAccessExpressionImpl : AptExpressionImpl, AptDeclarationAccessExpression
    {
        private AptDeclarationReference reference;
        private AptExpression baseExpr;

        // answers null as an expression is non-assignable
        public AptExpression Reference
        {
            get
            {
                return null;
            }

        }

        public override AptDeclaration ReferencedDeclaration
        {
            get
            {
                // Reading this before the reference is set fails on reference.
                return reference.Declaration;
            }

        }

        public AptExpression Target
        {
            get
            {
                return baseExpr;
            }

        }

        public AptDeclarationAccessExpressionImpl(int kind, object ast, AptType type, AptExpression baseExpr, AptDeclarationReference reference)
            : base(kind, ast, type)
        {
            this.baseExpr = baseExpr;
            this.reference = reference;
        }

        public override void visit(AptVisitor visitor)
        {
            visitor.visitAccessExpression(this);
        }

        public override void visitChildren(AptVisitor visitor)
        {
            // An unqualified access has no base expression, so there is nothing to visit.
            if (baseExpr != null)
            {
                visitor.visitExpression(baseExpr);
            }
        }

        public override bool Equals(object o)
        {
            if (o is AptDeclarationAccessExpressionImpl)
            {
                AptDeclarationAccessExpressionImpl ad = (AptDeclarationAccessExpressionImpl)o;
                // baseExpr is not compared, so accesses to the same declaration through different
                // base expressions are equal.
                return kind == ad.Kind && reference.Equals(ad.reference);
            }
            else
                return false;
        }

        public override int GetHashCode()
        {
            // Combines the same two fields that Equals compares, so equal objects produce equal
            // hashes.
            return kind ^ reference.GetHashCode();
        }
    }

}
