namespace Elrevia.Delphi
{
	/// <summary>
	/// Statement node whose kind is supplied by the caller, with optional expression.
	/// </summary>
	[System.Serializable]
	public class Special : Statement
	{
		public Node expression;
		public Node statement;

		public Special(Kind kind,Node statement)
			: this (kind,null,statement)
		{
		}

		public Special(Kind kind,Node expression,Node statement)
			: base(kind)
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
