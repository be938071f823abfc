using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;

namespace com.elrevia.refactoring.plugins.changes
{
	/// <summary>
	/// Replaces a reference inside the initial value of a variable: the whole initializer is
	/// built again with the new text in the reference's place. When the reference is part of a
	/// larger expression (a call or an access), that expression stands for it.
	/// </summary>
	public class VariableInitializerChange : Change
	{
		private SciExpression expression;
		private SciExpression topExpression;
		private string topExpressionText;
		private SciVariable variable;
		private string newText;

		public VariableInitializerChange(SciReferenceExpression refer, SciExpression parent, SciExpression topExpression, SciVariable variable, string newText)
		{
			expression = parent == null ? refer : parent;
			this.topExpression = topExpression;
			topExpressionText = topExpression.GetText();
			this.variable = variable;
			this.newText = newText;
		}

		public virtual SciFile[] AffectedFiles
		{
			get
			{
				return new SciFile[] { variable.ContainingFile };
			}
		}

		public virtual void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault)
		{
			vault.registerPreviewNode(builder.addNode(expression, false), this);
		}

		public virtual void perform(Changer changer, NodesKeeper vault)
		{
			SciTextPositions pos = changer.changeReferenceInInitializer(expression, topExpression, topExpressionText, variable, newText);
			vault.changeOpenInfo(this, variable.ContainingFile, pos);
		}
	}
}
