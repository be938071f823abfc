namespace Elrevia.Delphi
{
	/// <summary>
	/// Expression used as a statement; it takes the expression's source span.
	/// </summary>
	[System.Serializable]
	public class Drop : Statement
	{
		public Node expression;

		public Drop(Node expression)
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

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (expression != null)
				visitor(expression);
		}
	}
}
