namespace Elrevia.Delphi
{
	/// <summary>
	/// Case statement; selectors are created lazily, so the list stays null when none were added.
	/// </summary>
	[System.Serializable]
	public class CaseStatement : Statement
	{
		public Node expression;
		public NodeList caseSelectors = null;
		public Statement elseStatementList = null;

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

		public override void VisitChildren(Visitor visitor)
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
	[System.Serializable]
	public class CaseSelector : Node
	{
		public NodeList	labels;
		public Statement	statement;

		public CaseSelector(NodeList labels,Statement statement)
			: base (Kind.CaseSelector)
		{
			this.labels = labels;
			this.statement = statement;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);
			if (labels != null)
				labels.VisitChildren(visitor);
			if (statement != null)
				visitor(statement);
		}
	}
}
