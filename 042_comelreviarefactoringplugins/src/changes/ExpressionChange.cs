using Elrevia.SCI;
using com.elrevia.refactoring.plugins.changer;
using com.elrevia.refactoring.plugins.util.preview;

namespace com.elrevia.refactoring.plugins.changes
{
	/// <summary>
	/// Replaces the text of an expression.
	/// </summary>
	public class ExpressionChange : Change
	{
		private SciExpression expression;
		private string newText;

		public ExpressionChange(SciExpression expression, string newText)
		{
			this.expression = expression;
			this.newText = newText;
		}

		public virtual string NewText
		{
			get
			{
				return newText;
			}
		}

		public virtual SciFile[] AffectedFiles
		{
			get
			{
				return new SciFile[] { expression.ContainingFile };
			}
		}

		public virtual void createPreviewNode(PreviewTreeBuilder builder, NodesKeeper vault)
		{
			vault.registerPreviewNode(builder.addNode(expression, false), this);
		}

		public virtual void perform(Changer changer, NodesKeeper vault)
		{
			SciFile file = expression.ContainingFile;
			vault.changeOpenInfo(this, file, changer.replaceExpression(expression, newText));
		}
	}
}
