namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Expression used as a statement; it takes the expression's source span.
	/// </summary>
	internal class Drop : Statement
	{
		internal Node expression;

		internal Drop(Node expression)
			: base(Kind.Drop)
		{
			this.expression = expression;
			// With no expression the locations keep their defaults.
			if (expression != null)
			{
				startLoc = expression.startLoc;
				endLoc   = expression.endLoc;
			}
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (expression != null)
				visitor(expression);
		}
	}
}
