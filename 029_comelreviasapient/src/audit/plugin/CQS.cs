/* CQS.cs - command/query separation.
 *
 * $Revision: 1.3 $, $Date: 2005/09/23 15:09:09 $
 */

using System;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;
using Elrevia.Together.InternalAPI.Util;

namespace com.elrevia.sapient.audit.plugin { 
public class CQS : AuditRuleImpl {    
    /// <summary>
    /// When true, which is the default, a null-guarded assignment of a field is not recorded as a
    /// modification.
    /// </summary>
    private bool ignoreLazyInitialization = true;

    public CQS() : base(EXPRESSION_GRP | DATAFLOW_REQ) {}

    public override void setParameters(IParameterRegistry registry) {
        ignoreLazyInitialization = registry.getBooleanValue("ignoreLazyInitialization", true);
    }
    
    /// <summary>
    /// Tracks accesses to fields through the self variable, per method, keeping the returned and
    /// modified fields in AccessedFields stored as the method's audit data. Accesses outside a
    /// method are ignored.
    /// </summary>
    public override void visitVariableAccessExpression(AptVariableAccessExpression expr) {
        if (expr.SelfVariable) { 
            AptVariable var = expr.ReferencedVariable;
            if (var != null) { 
                AptMethod method = expr.DeclaringMethod;
                if (method == null) {
                    return;                    
                }
                // Created on the first access and reused for later ones in the same method, so
                // both sets build up over the method body.
                AccessedFields fields = (AccessedFields)method.getAuditData(typeof(AccessedFields));
                if (fields == null) {
                    fields = new AccessedFields();
                    method.setAuditData(fields);
                }
                // A write reports if the field was already recorded as returned, e.g. a return of
                // count visited before an assignment to count.
                if (expr.LValue) { 
                    if (fields.returnedFields.Contains(var)) { 
                        message(expr, "AuditCQS.1", null);
                    } 
                    // A lazy write is still checked above but not recorded, so a later return of
                    // the field does not report.
                    if (!isLazy(expr, var)) { 
                        fields.modifiedFields.Add(var);
                    }
                } else { 
                    // A read counts as returned only when the access is the direct child of a
                    // return statement, so returning count + 1 is not recorded.
                    AptObject parent = expr.getParent();
                    if (parent is AptReturnStatement) { 
                        if (fields.modifiedFields.Contains(var)) { 
                            message(expr, "AuditCQS.1", null);
                        } 
                        fields.returnedFields.Add(var);
                    } else if (expr.Language == AptObject_Fields.JCSHARP 
                               && parent is AptAssignmentExpression) { 
                        // assignment of "result" variable is considered as method tail
                        AptExpression target = ((AptAssignmentExpression)parent).LeftOperand;
                        // In JCSHARP code, assigning the field to a variable named result, in any
                        // letter case, counts as returning it.
                        if (target is AptVariableAccessExpression) { 
                            AptVariable ret 
                                = ((AptVariableAccessExpression)target).ReferencedVariable;
                            if (ret != null && "result"
                                .Equals(ret.Name.ToLower()))
                            { 
                                if (fields.modifiedFields.Contains(var)) { 
                                    message(expr, "AuditCQS.1", null);
                                } 
                                fields.returnedFields.Add(var);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// True for a write like if (f == null) f = x, with or without braces, where the assignment's
    /// statement sits directly in the then-branch and the condition tests that same field against
    /// null. Else branches and deeper nesting give false.
    /// </summary>
    bool isLazy(AptVariableAccessExpression expr, AptVariable field) { 
        AptObject parent = expr.getParent();
        if (ignoreLazyInitialization && parent is AptAssignmentExpression) { 
            parent = parent.getParent();
            if (parent is AptExpressionStatement) { 
                AptExpressionStatement then = (AptExpressionStatement)parent;
                parent = parent.getParent();
                if (parent is AptCompoundStatement) {
                    AptCompoundStatement c = (AptCompoundStatement)parent;
                    parent = parent.getParent();
                    if (parent is AptIfStatement 
                        && c.Equals(((AptIfStatement)parent).ThenStatement))
                    { 
                        return checkNull(((AptIfStatement)parent).Condition, 
                                         field);
                    }
                } else if (parent is AptIfStatement 
                           && then.Equals(((AptIfStatement)parent).ThenStatement))
                { 
                    return checkNull(((AptIfStatement)parent).Condition, 
                                     field);
                }
            }
        }
        return false;
    }
    

    /// <summary>
    /// Accepts f == null or !(f != null); combined conditions such as f == null &amp;&amp; g give
    /// false.
    /// </summary>
    static bool checkNull(AptExpression e, AptVariable field) {
        if (e is AptBinaryExpression && e.Kind == AptObject_Fields.XEQ) { 
            return isNullAndField((AptBinaryExpression)e, field);
        } 
        if (e is AptUnaryExpression && e.Kind == AptObject_Fields.NOT) { 
            AptExpression op = ((AptUnaryExpression)e).Operand;
            if (op is AptBinaryExpression && op.Kind == AptObject_Fields.XNE) { 
                return isNullAndField((AptBinaryExpression)op, field);
            }
        }        
        return false;
    }


    /// <summary>
    /// The field may be on either side; the other operand must have an object value domain whose
    /// Null flag is set.
    /// </summary>
    static bool isNullAndField(AptBinaryExpression e, AptVariable field) {
        AptExpression op1 = e.LeftOperand;
        AptExpression op2 = e.RightOperand;
        AptValueDomain d;
        if (op1 is AptVariableAccessExpression && field.Equals(op1.ReferencedVariable)) { 
            d = op2.Domain;
            if (d is AptObjectDomain) { 
                return ((AptObjectDomain)d).Null;
            }
        } else if (op2 is AptVariableAccessExpression && field.Equals(op2.ReferencedVariable)) { 
            d = op1.Domain;
            if (d is AptObjectDomain) { 
                return ((AptObjectDomain)d).Null;
            }
        }
        return false;
    }

    /// <summary>
    /// Per-method audit data holding the two field sets, stored on the method with setAuditData and
    /// looked up by its type.
    /// </summary>
    private class AccessedFields : AptAuditData {
        internal Hashset/*<AptVariable>*/ returnedFields = new Hashset();
        internal Hashset/*<AptVariable>*/ modifiedFields = new Hashset();
    }
}

}
