namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// The else part is null when no else is written.
	/// </summary>
	internal class If : Statement
	{
		internal Node expression;
		internal Statement thenPart;
		internal Statement elsePart;

		internal If(Node expression,Statement thenPart,Statement elsePart)
			: base (Kind.If)
		{
			this.expression = expression;
			this.thenPart = thenPart;
			this.elsePart = elsePart;
		}

		/// <summary>
		/// Visits condition, then branch, then else, in source order.
		/// </summary>
		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (expression != null)
				visitor(expression);
			if (thenPart != null)
				visitor(thenPart);
			if (elsePart != null)
				visitor(elsePart);
		}
	}
}
