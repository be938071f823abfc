/*
 * Models an expression that takes the address of another expression, kept as Reference; its kind,
 * source node and type go to the base expression class.
 */
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.internals.apt
{
    using AptAddressOfExpression = com.elrevia.sapient.apt.AptAddressOfExpression;
    using AptExpression = com.elrevia.sapient.apt.AptExpression;
    using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

    public class AptAddressOfExpressionImpl : AptExpressionImpl, com.elrevia.sapient.apt.AptAddressOfExpression
	{
		protected internal AptExpression baseExpr;

		public AptExpression Reference
		{
			get
			{
				return baseExpr;
			}
		}

		public override void visit(AptVisitor visitor)
		{
			// Visitors receive this node through visitAccessExpression, as there is no separate
			// address-of callback; visitChildren hands only the operand on.
			visitor.visitAccessExpression(this);
		}

		public override void visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(baseExpr);
		}

		public AptAddressOfExpressionImpl(object ast, AptType type, AptExpression baseExpr) : base(178, ast, type)
		{
			this.baseExpr = baseExpr;
		}
	}
}
