namespace Elrevia.Delphi
{
	/// <summary>
	/// Try statement; either the except clause or the finally chain is used, the other staying
	/// null.
	/// </summary>
	[System.Serializable]
	public class Try : Statement
	{
		public Statement statements;

		public NodeList exceptClause = null;

		public Statement finallyStatements = null;

		public Try(Statement statements,NodeList exceptClause,Statement finallyStatements) : base(Kind.Try)
		{
			this.statements = statements;
			this.exceptClause = exceptClause;
			this.finallyStatements = finallyStatements;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			// The protected statements form a chain, so every one is visited.
			if (statements != null)
				statements.VisitThisThenSibling(visitor);

			// The except clause is visited as one list node.
			if (exceptClause != null)
				visitor(exceptClause);

			if (finallyStatements != null)
				finallyStatements.VisitThisThenSibling(visitor);
		}
	}

	/// <summary>
	/// Exception handler arm pairing a declaration with its statement.
	/// </summary>
	[System.Serializable]
	public class OnStatement : Node
	{
		public OnDeclaration declaration;
		public Statement statement;

		public OnStatement(OnDeclaration declaration, Statement statement)
			: base(Kind.On)
		{
			this.declaration = declaration;
			this.statement = statement;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (declaration != null)
				visitor(declaration);

			if (statement != null)
				visitor(statement);
		}
	}

	/// <summary>
	/// Handler declaration; the name may be absent when only a type is given.
	/// </summary>
	[System.Serializable]
	public class OnDeclaration : NamedNode
	{
		public Node typeName;

		public OnDeclaration(Node name, Node typeName) : base(Kind.OnDecl, name)
		{
			this.typeName = typeName;
		}

		public override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (typeName != null)
				visitor(typeName);
		}
	}

}
