/*
 * Reports each variable that is an object field, is static and is not final.
 */
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;


namespace com.elrevia.sapient.audit.plugin {

	public class NFSF : AuditRuleImpl {

		public NFSF() : base(DECLARATION_GRP) {
		}
		
		public override void visitVariable(AptVariable field) {
			if (field.ObjectField && field.Static && !field.Final) {
				message(field, "AuditNFSF.1", field);
			}
		}
	}
}
