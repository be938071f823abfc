/*
 * Reports a variable whose live area, computed from the requested dataflow data, is disjoint,
 * passing its name to the message.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	public class TVUSP:AuditRuleImpl
	{
		public TVUSP():base(DECLARATION_GRP | DATAFLOW_REQ)
		{
		}
		
		public override void  visitVariable(AptVariable var)
		{
			if (var.OutParameter || var.RefParameter)
			{
				// we do not check out or ref variables
				return ;
			}
			if (var.hasDisjointLiveArea())
			{
				message(var, "AuditTVUSP.1", var.Name);
			}
		}
	}
}
