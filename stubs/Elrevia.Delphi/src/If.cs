namespace Elrevia.Delphi
{
	/// <summary>
	/// The else part is null when no else is written.
	/// </summary>
	[System.Serializable]
	public class If : Statement
	{
		public Node expression;
		public Statement thenPart;
		public Statement elsePart;

		public If(Node expression,Statement thenPart,Statement elsePart)
			: base (Kind.If)
		{
			this.expression = expression;
			this.thenPart = thenPart;
			this.elsePart = elsePart;
		}

		/// <summary>
		/// Visits condition, then branch, then else, in source order.
		/// </summary>
		public override void VisitChildren(Visitor visitor)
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
