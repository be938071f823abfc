namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Case statement; selectors are created lazily, so the list stays null when none were added.
	/// </summary>
	internal class CaseStatement : Statement
	{
		internal Node expression;
		internal NodeList caseSelectors = null;
		internal Statement elseStatementList = null;

		public CaseStatement(Node expression)
			: base(Kind.Case)
		{
			this.expression = expression;
		}

		/// <summary>
		/// Appends selectors in the order the parser finds them.
		/// </summary>
		public void AddSelector(CaseSelector n)
		{
			if(caseSelectors == null)
				caseSelectors = new NodeList();
			caseSelectors.Add(n);
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (expression != null)
				visitor(expression);
			// Visits each selector directly rather than the list node itself.
			if (caseSelectors != null)
				caseSelectors.VisitChildren(visitor);
			// Else statements form a chain and are all visited.
			if (elseStatementList != null)
				elseStatementList.VisitThisThenSibling(visitor);
		}
	}

	/// <summary>
	/// One case arm: its labels and the statement they select.
	/// </summary>
	internal class CaseSelector : Node
	{
		internal NodeList	labels;
		internal Statement	statement;

		internal CaseSelector(NodeList labels,Statement statement)
			: base (Kind.CaseSelector)
		{
			this.labels = labels;
			this.statement = statement;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (labels != null)
				labels.VisitChildren(visitor);
			if (statement != null)
				visitor(statement);
		}
	}
}
