/*
 * Reports explicit casts by kind: every CAST, and CCAST or RCAST only while its parameter is on,
 * default true. Implicit casts and other kinds are never reported.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class UCSC:AuditRuleImpl
	{
		private bool avoidConstCast;
		private bool avoidReinterpretCast;
		
		public UCSC():base(EXPRESSION_GRP)
		{
		}
		
		public override void  setParameters(IParameterRegistry registry)
		{
			avoidConstCast = registry.getBooleanValue("const-cast", true);
			avoidReinterpretCast = registry.getBooleanValue("reinterpret-cast", true);
		}
		
		public override void  visitCastExpression(AptCastExpression expr)
		{
			if (expr.ImplicitCast)
			{
				return ;
			}
			// Each branch returns after its message, so a cast yields at most one report.
			if (expr.Kind == AptExpression_Fields.CAST)
			{
				message(expr, "AuditUCSC.1");
				return ;
			}
			if (expr.Kind == AptExpression_Fields.CCAST && avoidConstCast)
			{
				message(expr, "AuditUCSC.2");
				return ;
			}
			if (expr.Kind == AptExpression_Fields.RCAST && avoidReinterpretCast)
			{
				message(expr, "AuditUCSC.3");
				return ;
			}
		}
	}
}
