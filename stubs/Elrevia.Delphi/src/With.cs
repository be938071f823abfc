namespace Elrevia.Delphi
{
	/// <summary>
	/// With statement; the expression list may be a comma chain.
	/// </summary>
	[System.Serializable]
	public class With : Statement
	{
		public Node expressionList;
		public Statement statement;

		public With(Node expressionList, Statement statement)
			: base(Kind.With)
		{
			this.expressionList = expressionList;
			this.statement = statement;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (expressionList != null)
				visitor(expressionList);

			if (statement != null)
				visitor(statement);
		}
	}
}
