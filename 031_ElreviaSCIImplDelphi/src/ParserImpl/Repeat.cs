namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Repeat loop: the body chain precedes the until condition, matching source order.
	/// </summary>
	internal class Repeat : Statement
	{
		internal Node expression;
		internal Statement statementList;

		internal Repeat(Statement statementList, Node expression)
			: base(Kind.Repeat)
		{
			this.statementList = statementList;
			this.expression = expression;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (statementList != null)
				statementList.VisitThisThenSibling(visitor);

			if (expression != null)
				visitor(expression);
		}
	}
}
