namespace Elrevia.Delphi
{
	/// <summary>
	/// While loop: condition then body.
	/// </summary>
	[System.Serializable]
	public class While : Statement
	{
		public Node expression;
		public Statement statement;

		public While(Node expression,Statement statement)
			: base (Kind.While)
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
