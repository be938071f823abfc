/*
 * Reports repeated calls to the same declaration within one expression tree when the call's
 * operands have no side effects. invocations maps each called declaration to the last call stored
 * for it. It is cleared whenever the visited expression's parent is not an expression.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using Elrevia.Together.InternalAPI.Util;
using System.Collections.Generic;

namespace com.elrevia.sapient.audit.plugin
{
	public class SRVLV:AuditRuleImpl
	{
		private Dictionary<AptDeclaration, AptObject>  invocations = new Dictionary<AptDeclaration, AptObject>();
		
		public SRVLV():base(EXPRESSION_GRP)
		{
		}
		
		public override void  visitExpression(AptExpression expr)
		{
            if (!(expr.getParent() is AptExpression))
            {
                invocations.Clear();
            }

            if (expr is AptMethodCallExpression)
            {
                AptExpression[] operands = expr.Operands;
                for (int i = 0; i < operands.Length; i++)
                {
                    // A call with any side-effecting operand is neither reported nor recorded.
                    if (operands[i].hasSideEffect())
                    {
                        return;
                    }
                }

                AptDeclaration d = expr.ReferencedDeclaration;
                if (d != null)
                {
                    AptObject item;
                    invocations.TryGetValue(d, out item);
                    if (item is AptMethodCallExpression)
                    {
                        message(item, "AuditSRVLV.1");
                        // After a report, the entry is set to the declaration, which is not a
                        // call. So calls 1, 2, 3 and 4 of one method report call 1 and call 3,
                        // once per pair.
                        invocations[d] = d;
                    }
                    else
                    {
                        invocations[d] = expr;
                    }
                }
            }
		}
	}
}
