/*
 * Reports methods that are marked native yet have source code, naming the method in the message.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AUN:AuditRuleImpl
	{
		public AUN():base(CHECKER_NOISE)
		{
		}
		
		public override void  visitMethod(AptMethod method)
		{
			if (method.Native && (method.hasSources()))
			{
				message(method, "AuditAUN.1", new System.Object[]{method});
			}
		}
	}
}
