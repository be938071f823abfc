namespace Elrevia.Delphi
{
	/// <summary>
	/// Node of kind Do holding an expression and a statement, visited in that order.
	/// </summary>
	[System.Serializable]
	public class Do : Statement
	{
		public Node expression;
		public Node statement;

		public Do(Node expression, Node statement)
			: base(Kind.Do)
		{
			this.expression = expression;
			this.statement = statement;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (expression != null)
				visitor(expression);

			if (statement != null)
				visitor(statement);
		}
	}
}
