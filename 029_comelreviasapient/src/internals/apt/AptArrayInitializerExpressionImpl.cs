/*
 * Holds the element expressions of an array initializer list. It dispatches itself to
 * visitArrayInitializerExpression and passes its elements to visitors as one batch through
 * visitExpressions.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptArrayInitializerExpressionImpl : AptExpressionImpl, com.elrevia.sapient.apt.AptArrayInitializerExpression
	{
		private com.elrevia.sapient.apt.AptExpression[] initializers;

		public com.elrevia.sapient.apt.AptExpression[] Initializers
		{
			get
			{
				return initializers;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitArrayInitializerExpression(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitExpressions(initializers);
		}

		public AptArrayInitializerExpressionImpl(object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression[] initializers) : base(156, ast, type)
		{
			// Stores the caller's array itself, not a copy, so later changes to that array show
			// through Initializers.
			this.initializers = initializers;
		}
	}
}
