namespace Elrevia.Delphi
{
	/// <summary>
	/// Statement with a preceding label.
	/// </summary>
	[System.Serializable]
	public class Labeled : Statement
	{
		public Node label;
		public Statement statement;

		public Labeled(Node label,Statement statement)
			: base (Kind.Labeled)
		{
			this.label = label;
			this.statement = statement;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (label != null)
				visitor(label);
			// The labeled statement is walked with its following siblings.
			if (statement != null)
				statement.VisitThisThenSibling(visitor);
		}
	}
}
