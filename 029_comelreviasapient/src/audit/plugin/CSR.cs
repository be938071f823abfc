/* CSR.cs - comparison to self - detects cases, where the same expression is
 * used as two operands of a binary operator.
 *
 * $Revision: 1.3 $, $Date: 2005/09/23 15:09:48 $
 */

using System;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.fsa;

namespace com.elrevia.sapient.audit.plugin { 
public class CSR : AuditRuleImpl {         
         
    public CSR() : base(EXPRESSION_GRP | DATAFLOW_REQ) {}
    
    /// <summary>
    /// Reachable equals or Equals calls with a target and exactly one argument report AuditCSR.1
    /// when target and argument are the same expression and the target has no side effect, e.g.
    /// x.equals(x) or x.equals((Object) x). They also report when both values are constant under
    /// dataflow.
    /// </summary>
    public override void visitMethodCallExpression(AptMethodCallExpression call) { 
        if (!call.Reachable) { 
            return;
        }
        AptMethod method = call.Method;
        if (method == null) { 
            return;
        }
        String name = method.Name;
        if ("equals".Equals(name) || "Equals".Equals(name)) {
            AptExpression[] args = call.getArguments();
            AptExpression target = call.Target;
            if (target != null && args.Length == 1) { 
                AptExpression arg = args[0];
                // An explicit class cast on the argument is stripped for the identity test; the
                // constant test below still reads the unstripped argument.
                if (arg.Kind == AptObject_Fields.CLASS_CAST_EXPR) {
                    arg = ((AptCastExpression) arg).Operand;
                }
                if (target.Equals(arg) && !target.hasSideEffect()) {
                    message(call, "AuditCSR.1", null);
                } 
                else
                { 
                    AptValueDomain todom = target.Domain;
                    AptValueDomain argdom = args[0].Domain;
                    if (todom.Constant && argdom.Constant) 
                        message(call, "AuditCSR.1", null);
                }
            }  
        }
    }

    /// <summary>
    /// A reachable comparison whose result the dataflow domain marks as constant, such as one that
    /// is always true or always false, is reported as AuditCSR.1. Other operators return early.
    /// </summary>
    public override void visitBinaryExpression(AptBinaryExpression expr) { 
        AptValueDomain dom = expr.Domain;
        if (!expr.Reachable || !dom.Constant) { 
            return;
        }        
        switch (expr.Kind) { 
            case AptObject_Fields.XGT:
            case AptObject_Fields.XGE:
            case AptObject_Fields.XLT:
            case AptObject_Fields.XLE:
            case AptObject_Fields.XEQ:
            case AptObject_Fields.XNE:
                break;
            default:
                return;
        }                
        message(expr, "AuditCSR.1", null);            
    }
}
}
