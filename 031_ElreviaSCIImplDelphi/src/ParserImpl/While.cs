namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// While loop: condition then body.
	/// </summary>
	internal class While : Statement
	{
		internal Node expression;
		internal Statement statement;

		internal While(Node expression,Statement statement)
			: base (Kind.While)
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
