using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary> This rule checks that static variables are declared final
	/// to avoid any potential problem with the order the modifications
	/// are made
	/// </summary>
	public class SAUI:AuditRuleImpl
	{
	    public SAUI() : base(AST_MODEL.DECL)
	    {
	    }

	    /// <summary> This method checks the static fields and visits
	    /// initialization values. This method is necessary because
	    /// we need to catch access expressions outside methods.
	    /// </summary>
	    //* @param field the field declaration being visited
	    public override void  visitDeclaration(AptDeclaration field)
	    {
	        // Only static fields are visited here; their initializers lie outside any method and
	        // would otherwise not reach the access check.
	        if (field.Kind != AptDeclaration_Fields.FIELD || (!field.Static))
	            return ;
	        AptExpression e = ((AptVariable) field).InitValue;
	        if (e != null)
	        {
	            // Static field initializers are walked by hand so accesses in them are reported
	            // too.
	            visitExpression(e);
	        }
	    }
	    
	    /// <summary> This method checks the expression for any expressions that
	    /// are visited from outside a method context. It does so by
	    /// invoking visitVariableAccessExpression for all
	    /// variable accesses. Since the expression passed to the method
	    /// is in an initialization value and not in a method it must be
		/// in a field declaration.
	    /// </summary>
	    //* @param expr the expression to visit
	    //* @see #visitVariableAccessExpression
	    public override void  visitExpression(AptExpression expr)
	    {
	        if (expr is AptVariableAccessExpression)
	            visitVariableAccessExpression((AptVariableAccessExpression) expr);
	        
	        // Recursing into every operand finds accesses nested at any depth in the initializer.
	        AptExpression[] operands = expr.Operands;
	        for (int k = 0; k < operands.Length; k++)
	            visitExpression(operands[k]);
	    }
	    
	    
	    /// <summary> This method checks all variable access expressions.
	    /// If the variable referenced is a static field that is not
	    /// declared final the message is output. This method is called
	    /// BOTH from a method context AND from an initialization
	    /// context (visitExpression). 
	    /// 
	    /// * @param expr the expression to visit must be a
	    /// variable access expression.
	    /// </summary>
	    public override void  visitVariableAccessExpression(AptVariableAccessExpression expr)
	    {
	        AptVariable var = expr.Variable;
	        
	        if (var == null)
	            return ;
	        
	        // Reported only for static non-final fields; locals, parameters and instance fields
	        // are skipped.
	        if (var.Kind != AptDeclaration_Fields.FIELD || (!var.Static) || var.Final)
	            return ;
	        
	        message(expr, "AuditSAUI.1", new object[]{var});
	    }
	}
}
