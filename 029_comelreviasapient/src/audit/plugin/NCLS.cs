/*
 * Reports every label attached to a statement inside a switch statement's groups, giving the
 * label's name.
 */
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;


namespace com.elrevia.sapient.audit.plugin {

	public class NCLS : AuditRuleImpl {

		public NCLS() : base(STATEMENT_GRP) {
		}
		
		public override void visitSwitchStatement(AptSwitchStatement stmt) {
			AptSwitchGroup[] body = stmt.getBody();
			for (int i = 0; i < body.Length; i++) {
				AptStatement[] stmts = body[i].Statements;
				for (int j = 0; j < stmts.Length; j++) {
					// A statement can carry several labels, and each one gets its own message.
					AptLabel[] labels = stmts[j].Labels;
					for (int k = 0; k < labels.Length; k++) {
						message(labels[k], "AuditNCLS.1", labels[k].LabelName);
					}
				}
			}
		}

	}
}
