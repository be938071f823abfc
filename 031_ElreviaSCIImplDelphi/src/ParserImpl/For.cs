namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// For loop; forKind tells whether the to/downto bounds or the in expression are used.
	/// </summary>
	internal class For : Statement
	{
		internal ForKind	forKind;
		internal Node forSymbol;
		internal Node	initializer;
		internal Node	terminator;
		internal Node	inExpression;
		internal Statement	statement;

		internal For(Node forSymbol) : base(Kind.For)
		{
			this.forSymbol = forSymbol;
		}

		/// <summary>
		/// Unused parts stay null and are skipped, so one node covers both loop forms.
		/// </summary>
		internal override void VisitChildren(Visitor visitor)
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

		internal enum ForKind { To, DownTo, In }
	}
}
