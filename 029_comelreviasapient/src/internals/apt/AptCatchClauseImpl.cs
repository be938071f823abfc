/*
 * Holds one catch clause: the caught exception variable and the compound statement that runs for
 * it. Visitors dispatch it through visitCatchClause and walk the parameter as a declaration before
 * the body as a statement.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptCatchClause = com.elrevia.sapient.apt.AptCatchClause;
	using AptCompoundStatement = com.elrevia.sapient.apt.AptCompoundStatement;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptCatchClauseImpl : AptObjectWithCachedPosition, com.elrevia.sapient.apt.AptCatchClause
	{
		private com.elrevia.sapient.apt.AptVariable parameter;
		private com.elrevia.sapient.apt.AptCompoundStatement body;

		public com.elrevia.sapient.apt.AptVariable Parameter
		{
			get
			{
				return parameter;
			}
		}

		public com.elrevia.sapient.apt.AptCompoundStatement Body
		{
			get
			{
				return body;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitCatchClause(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitDeclaration(parameter);
			visitor.visitStatement(body);
		}

		/// <summary>
		/// Both parts are stored as given; a fixed kind code and the source AST go to the
		/// cached-position base.
		/// </summary>
		public AptCatchClauseImpl(object ast, com.elrevia.sapient.apt.AptVariable parameter, com.elrevia.sapient.apt.AptCompoundStatement body) : base(15, ast)
		{
			this.parameter = parameter;
			this.body = body;
		}
	}
}
