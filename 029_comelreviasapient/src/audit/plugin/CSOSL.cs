/* CSOSL.cs - creation of unnecessary String objects from literal value.
 *
 * $Revision: 1.4 $, $Date: 2006/06/05 15:29:43 $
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
public class CSOSL : AuditRuleImpl {         
         
    public CSOSL() : base(EXPRESSION_GRP) {} 
      
    /// <summary>
    /// Reports AuditCSOSL.1 when a string is constructed from exactly one string constant, e.g. new
    /// String("abc"); other argument lists and other types pass.
    /// </summary>
    public override void visitObjectCreationExpression(AptObjectCreationExpression expr) { 
        AptType et = expr.Type;
        if (et != null && et.IsString && holdStringLiteral(expr.getArguments())) {
            message(expr, "AuditCSOSL.1", null);
        }
    }

    /// <summary>
    /// An empty argument list, or more than one argument, gives false.
    /// </summary>
    static bool holdStringLiteral(AptExpression[] args) { 
        return args.Length == 1 && args[0].Kind == AptObject_Fields.STRING_CONSTANT;
    }            
}

}
