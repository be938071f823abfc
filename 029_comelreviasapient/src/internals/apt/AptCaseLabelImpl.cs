/*
 * A switch case label whose condition expression selects the case; a null condition marks the
 * default case.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptCaseLabelImpl : AptLabelImpl, com.elrevia.sapient.apt.AptCaseLabel
	{
		private com.elrevia.sapient.apt.AptExpression condition;

		public com.elrevia.sapient.apt.AptExpression Condition
		{
			get
			{
				return condition;
			}
		}

		public bool Default
		{
			get
			{
				return condition == null;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitCaseLabel(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitExpression(condition);
		}

		/// <summary>
		/// Passes a null name to the base label, so LabelName is null for every case label.
		/// </summary>
		public AptCaseLabelImpl(object ast, com.elrevia.sapient.apt.AptExpression condition) : base(14, ast, null)
		{
			this.condition = condition;
		}
	}
}
