using com.elrevia.sapient.core.audit;

namespace com.elrevia.sapient.audit.impl
{
	/// <summary>
	/// The model a rule visits, as the rules name it: statements, declarations, or the values of
	/// expressions, which a method's analysis (run for the declaration group) hands to the rule.
	/// </summary>
	public static class AST_MODEL
	{
		public const int STMT = AuditRule.STATEMENT_GRP;
		public const int DECL = AuditRule.DECLARATION_GRP;
		public const int Value = AuditRule.EXPRESSION_GRP | AuditRule.DECLARATION_GRP;
	}

	/// <summary>
	/// The scope a rule checks, as the rules name it: expressions on persistent values, or declarations.
	/// </summary>
	public static class AuditRuleConstraint
	{
		public const int PERSISTENT_SCOPE = AuditRule.EXPRESSION_GRP;
		public const int DECLARATION_SCOPE = AuditRule.DECLARATION_GRP;
	}
}
