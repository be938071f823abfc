/*
 * Represents a jump statement that targets either a named label or a directly supplied statement.
 * It registers itself with the label so that the label can list the branches referring to it.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptLabel = com.elrevia.sapient.apt.AptLabel;
	using AptStatement = com.elrevia.sapient.apt.AptStatement;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptBranchStatementImpl : AptStatementImpl, com.elrevia.sapient.apt.AptBranchStatement
	{
		private com.elrevia.sapient.apt.AptLabel myLabel;
		private com.elrevia.sapient.apt.AptStatement myTarget;

		public com.elrevia.sapient.apt.AptLabel Label
		{
			get
			{
				return myLabel;
			}
		}

		public com.elrevia.sapient.apt.AptStatement Target
		{
			get
			{
				// The label takes priority, and its target is read on each access, so a target set
				// on the label after construction is still seen; the stored target is used only
				// when there is no label.
				return myLabel != null ? myLabel.getTarget() : myTarget;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitBranchStatement(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visit(myLabel);
		}

		public AptBranchStatementImpl(int kind, object ast, com.elrevia.sapient.apt.AptLabel label, com.elrevia.sapient.apt.AptStatement target) : base(kind, ast)
		{
			this.myLabel = label;
			this.myTarget = target;
			// The label must be an AptLabelImpl, because the cast is needed to reach addReference.
			if (label != null)
			{
				((AptLabelImpl) label).addReference(this);
			}
		}
	}
}
