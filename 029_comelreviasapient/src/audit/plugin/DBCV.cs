/*
 * Reports assert statements whose condition can never be true according to its dataflow value
 * domain; conditions whose domain is not a boolean domain are left alone.
 */
using System;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class DBCV:AuditRuleImpl
	{
		
		public DBCV():base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		
		public override void  visitAssertStatement(AptAssertStatement stmt)
		{
			AptExpression cond = stmt.Condition;
			AptValueDomain dom = cond.Domain;
			if (dom is com.elrevia.sapient.dataflow.values.AptBooleanDomain && !((com.elrevia.sapient.dataflow.values.AptBooleanDomain) dom).mayBeTrue())
				message(cond, "AuditDBCV.1", (System.Object) null);
		}
	}
}
