namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// With statement; the expression list may be a comma chain.
	/// </summary>
	internal class With : Statement
	{
		internal Node expressionList;
		internal Statement statement;

		internal With(Node expressionList, Statement statement)
			: base(Kind.With)
		{
			this.expressionList = expressionList;
			this.statement = statement;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (expressionList != null)
				visitor(expressionList);

			if (statement != null)
				visitor(statement);
		}
	}
}
