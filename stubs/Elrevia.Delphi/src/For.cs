namespace Elrevia.Delphi
{
	/// <summary>
	/// For loop; forKind tells whether the to/downto bounds or the in expression are used.
	/// </summary>
	[System.Serializable]
	public class For : Statement
	{
		public ForKind	forKind;
		public Node forSymbol;
		public Node	initializer;
		public Node	terminator;
		public Node	inExpression;
		public Statement	statement;

		public For(Node forSymbol) : base(Kind.For)
		{
			this.forSymbol = forSymbol;
		}

		/// <summary>
		/// Unused parts stay null and are skipped, so one node covers both loop forms.
		/// </summary>
		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (forSymbol != null)
				visitor(forSymbol);
			if (initializer != null)
				visitor(initializer);
			if (terminator != null)
				visitor(terminator);
			if (inExpression != null)
				visitor(inExpression);
			if (statement != null)
				visitor(statement);
		}

		public enum ForKind { To, DownTo, In }
	}
}
