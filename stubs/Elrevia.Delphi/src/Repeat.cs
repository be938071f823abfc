namespace Elrevia.Delphi
{
	/// <summary>
	/// Repeat loop: the body chain precedes the until condition, matching source order.
	/// </summary>
	[System.Serializable]
	public class Repeat : Statement
	{
		public Node expression;
		public Statement statementList;

		public Repeat(Statement statementList, Node expression)
			: base(Kind.Repeat)
		{
			this.statementList = statementList;
			this.expression = expression;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (statementList != null)
				statementList.VisitThisThenSibling(visitor);

			if (expression != null)
				visitor(expression);
		}
	}
}
