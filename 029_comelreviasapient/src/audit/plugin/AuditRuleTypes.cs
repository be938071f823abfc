namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.core.audit;

	/// <summary>
	/// Rule groups under the names some rules use: class and interface declarations, method bodies,
	/// and the data-flow requirement.
	/// </summary>
	public class AuditRuleTypes
	{
		public const int AUDIT_CLASS_INTERFACE = AuditRule.DECLARATION_GRP;
		public const int AUDIT_METHOD_BODY = AuditRule.STATEMENT_GRP | AuditRule.EXPRESSION_GRP;
		public const int AUDIT_CHECK_DATA_FLOW = AuditRule.DATAFLOW_REQ;
	}
}
