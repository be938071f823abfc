/*
 * Reports fields of a class that are static, final and not private; other declarations, fields
 * without a declaring class, and fields of types that are not classes are skipped.
 */
using System;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class DCI:AuditRuleImpl
	{
		
		public DCI():base(DECLARATION_GRP)
		{
		}
		
		public override void  visitVariable(AptVariable field)
		{
			if (field.Kind != AptObject_Fields.FIELD_DECLARATION || field.DeclaringClass == null)
				return ;
			
			if (field.DeclaringClass.Class && !field.Private && field.Static && field.Final)
				message(field, "AuditDCI.1", new System.Object[]{field});
		}
	}
}
