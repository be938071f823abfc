/*
 * Reports if, else and loop bodies that are not enclosed in braces, and attaches an autofix that
 * adds the braces.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class PSIB : AuditRuleImpl
	{
		private const int IF_STATEMENT = 9;
		private const int EMPTY_STATEMENT = 17;
		private const int BLOCK_STATEMENT = 18;

		public PSIB():base(STATEMENT_GRP){}

		public override void  visitIfStatement(AptIfStatement stmt)
		{
			checkBody(stmt.ThenStatement);
			AptStatement elseStm = stmt.ElseStatement;
			// An else branch that is itself an if is the else-if form and is not flagged; that if
			// is visited on its own.
			if (elseStm != null && elseStm.Kind != IF_STATEMENT)
			{
				checkBody(elseStm);
			}
		}
		
		public override void  visitLoopStatement(AptLoopStatement stmt)
		{
			checkBody(stmt.getBody());
		}
		
		private void  checkBody(AptStatement stmt)
		{
			if (stmt == null)
				return ;
			int kind = stmt.Kind;
			// An empty statement or a block passes; any other statement is reported.
			if (kind != EMPTY_STATEMENT && kind != BLOCK_STATEMENT)
			{
				IAuditMessage m = message(stmt, "AuditPSIB.1");
				// message can return null, and then no autofix is attached.
				if (m != null)
					RefactoringAutofixFactory.addBraces(m, getAutoFixName(m), stmt);
			}
		}
	}
}
