/*
 * Reports an if statement whose condition is a logical negation when it has an else branch. It is
 * also reported when the negated operand is a GT, GE, LT or LE comparison, or an EB_EQUAL_Y or
 * EB_NOT_EQUAL whose translated kind is EB_INSTANCEOF_Y.
 */
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using static com.elrevia.sapient.apt.AptRuleKinds;



namespace com.elrevia.sapient.audit.plugin {

	public class NOIS : AuditRuleImpl {

		public NOIS() : base(STATEMENT_GRP) {
		}
		
		public override void visitIfStatement(AptIfStatement stmt) {
			AptExpression cond = stmt.Condition;
			if (cond.Kind == EB_LOG_NOT) {
				AptExpression operand = ((AptUnaryExpression)stmt.Condition).Operand;
				int kind = operand.Kind;
				if (!(stmt.ElseStatement == null && 
					!(kind == EB_NOT_EQUAL && operand.getTranslatedKind() == EB_INSTANCEOF_Y) && 
					!(kind == EB_EQUAL_Y && operand.getTranslatedKind() == EB_INSTANCEOF_Y) &&
					kind != EB_GT && kind != EB_GE && kind != EB_LT && kind != EB_LE)) {
						message(cond, "AuditNOIS.1");
				}
			}
		}

	}
}
