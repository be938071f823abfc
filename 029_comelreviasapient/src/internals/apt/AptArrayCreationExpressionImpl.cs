/*
 * Models an array creation expression that holds one size expression per dimension and an
 * initializer. Visitors dispatch it through visitArrayCreationExpression and walk the dimensions
 * first, then the initializer.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptArrayInitializerExpression = com.elrevia.sapient.apt.AptArrayInitializerExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptArrayCreationExpressionImpl : AptExpressionImpl, com.elrevia.sapient.apt.AptArrayCreationExpression
	{
		private com.elrevia.sapient.apt.AptExpression[] dimensions;

		private com.elrevia.sapient.apt.AptArrayInitializerExpression initializer;

		/// <summary>
		/// Equals the length of the dimensions array, so two stored dimension expressions give 2.
		/// </summary>
		public int NumberOfDimensions
		{
			get
			{
				return this.dimensions.Length;
			}
		}

		public com.elrevia.sapient.apt.AptExpression[] Dimensions
		{
			get
			{
				return dimensions;
			}
		}

		public com.elrevia.sapient.apt.AptArrayInitializerExpression Initializer
		{
			get
			{
				return initializer;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitArrayCreationExpression(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitExpressions(dimensions);
			// The initializer is passed to visitExpression whatever was stored, including null
			// when the constructor received none.
			visitor.visitExpression(initializer);
		}

		public AptArrayCreationExpressionImpl(object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression[] dimensions, com.elrevia.sapient.apt.AptArrayInitializerExpression initializer) : base(101, ast, type)
		{
			this.dimensions = dimensions;
			this.initializer = initializer;
		}
	}
}
