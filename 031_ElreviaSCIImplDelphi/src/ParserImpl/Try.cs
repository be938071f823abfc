namespace Elrevia.SCI.Impl.Delphi.ParserImpl
{
	/// <summary>
	/// Try statement; either the except clause or the finally chain is used, the other staying
	/// null.
	/// </summary>
	internal class Try : Statement
	{
		internal Statement statements;

		internal NodeList exceptClause = null;

		internal Statement finallyStatements = null;

		internal Try(Statement statements,NodeList exceptClause,Statement finallyStatements) : base(Kind.Try)
		{
			this.statements = statements;
			this.exceptClause = exceptClause;
			this.finallyStatements = finallyStatements;
		}

		internal override void VisitChildren(Visitor visitor)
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
	internal class OnStatement : Node
	{
		internal OnDeclaration declaration;
		internal Statement statement;

		internal OnStatement(OnDeclaration declaration, Statement statement)
			: base(Kind.On)
		{
			this.declaration = declaration;
			this.statement = statement;
		}

		internal override void VisitChildren(Visitor visitor)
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
	internal class OnDeclaration : NamedNode
	{
		internal Node typeName;

		internal OnDeclaration(Node name, Node typeName) : base(Kind.OnDecl, name)
		{
			this.typeName = typeName;
		}

		internal override void VisitChildren(Visitor visitor)
		{
			base.VisitChildren(visitor);

			if (typeName != null)
				visitor(typeName);
		}
	}

}
