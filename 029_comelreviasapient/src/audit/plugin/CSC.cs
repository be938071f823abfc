/* CSC.cs - sign comparison.
 *
 * $Revision: 1.4 $, $Date: 2006/06/05 15:29:39 $
 * 
 */
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.dataflow.fsa;

namespace com.elrevia.sapient.audit.plugin {
public class CSC : AuditRuleImpl {         
         
    public CSC() : base(EXPRESSION_GRP) {} 
                
    /// <summary>
    /// Reports AuditCSC.1 for a relational or equality comparison whose declared operand types mix
    /// signed and unsigned integers in either order, e.g. uint against int. Two signed or two
    /// unsigned operands pass, and other operators are not checked.
    /// </summary>
    public override void visitBinaryExpression(AptBinaryExpression expr) { 
        switch (expr.Kind) { 
          case AptObject_Fields.XGT:
          case AptObject_Fields.XGE:
          case AptObject_Fields.XLT:
          case AptObject_Fields.XLE:
          case AptObject_Fields.XEQ:
          case AptObject_Fields.XNE:
            if ((isUnsignedIntegerType(expr.LeftOperand.DeclaredType)
                 && isSignedIntegerType(expr.RightOperand.DeclaredType))
                || (isSignedIntegerType(expr.LeftOperand.DeclaredType)
                    && isUnsignedIntegerType(expr.RightOperand.DeclaredType)))
            { 
                message(expr, "AuditCSC.1", null);
            }
            break;
        }                
    }

    /// <summary>
    /// A nullable type is unwrapped to its first template parameter, so uint? counts as unsigned;
    /// anything else is false.
    /// </summary>
    static bool isUnsignedIntegerType(AptType type) { 
        if (type.UnsignedIntegerType) { 
            return true;
        }
        if (type.isNullable()) { 
            type = (AptType)type.getTemplateParameters()[0];
            return type.UnsignedIntegerType;
        }
        return false;
    }
        
    /// <summary>
    /// Uses the same unwrapping for signed types, so int? counts as signed.
    /// </summary>
    static bool isSignedIntegerType(AptType type) { 
        if (type.SignedIntegerType) { 
            return true;
        }
        if (type.isNullable()) { 
            type = (AptType)type.getTemplateParameters()[0];
            return type.SignedIntegerType;
        }
        return false;
    }
}

}
