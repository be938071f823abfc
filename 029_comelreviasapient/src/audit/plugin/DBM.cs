/*
 * Checks == and != comparisons between integral operands using the dataflow zero-bit masks, and
 * reports when the two inverted masks are both nonzero but share no bit.
 */
using System;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.audit.plugin;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class DBM:AuditRuleImpl
	{
		
		public DBM():base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		
		public override void  visitBinaryExpression(AptBinaryExpression expr)
		{
			switch (expr.Kind)
			{
				case AptObject_Fields.EQ_EXPRESSION:
				case AptObject_Fields.NE_EXPRESSION:
					AptIntegralDomain left = getIntegralDomain(expr.LeftOperand);
					AptIntegralDomain right = getIntegralDomain(expr.RightOperand);
					if (left == null || right == null)
						return ;
					// For example, a left ZeroBitMask of ~0x0F and a right ZeroBitMask of ~0xF0
					// give 0x0F and 0xF0; both are nonzero and their AND is 0, so the comparison
					// is reported.
					long neverSet = ~ left.ZeroBitMask;
					long neverUnSet = ~ right.ZeroBitMask;
					if (neverSet != 0 && neverUnSet != 0 && (neverSet & neverUnSet) == 0)
						message(expr, "AuditDBM.1", new System.Object[]{neverSet, neverUnSet});
					
					
					return ;
				
				default:
					return ;
				
			}
		}
		
		private static AptIntegralDomain getIntegralDomain(AptExpression expr)
		{
			AptValueDomain domain = expr.Domain;
			// A nullable domain that may be non-null is unwrapped to its value domain. Anything
			// that is not integral after that gives null, and the comparison is skipped.
			if (domain is AptNullableDomain && ((AptNullableDomain) domain).mayBeNonNull())
			{
				domain = ((AptNullableDomain) domain).ValDomain;
			}
			if (domain is AptIntegralDomain)
			{
				return (AptIntegralDomain) domain;
			}
			return null;
		}
	}
}
