namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Node of kind Do holding an expression and a statement, visited in that order.
	/// </summary>
	internal class Do : Statement
	{
		internal Node expression;
		internal Node statement;

		internal Do(Node expression, Node statement)
			: base(Kind.Do)
		{
			this.expression = expression;
			this.statement = statement;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (expression != null)
				visitor(expression);

			if (statement != null)
				visitor(statement);
		}
	}
}
