using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary> This class defines the SCOR rule that checks for all shift binary
	/// expressions whethe the right operand is always outside the interval 
	/// represented by the size of the left operand (the number of bits representing
	/// int or long values, respectively)
	/// </summary>
	public class SCOR:AuditRuleImpl
	{
	    public SCOR() : base(EXPRESSION_GRP | DATAFLOW_REQ)
	    {
	    }

	    /// <summary> This method is called by the audit tool to visit binary expressions. When the found
	    /// expression is a shift binary expression the following conditions are
	    /// checked: 
	    /// <ol>
	    /// <li> is the statement reachables (and the shift has an associated
	    /// integral domain)
	    /// <li> is the shift value a negative integer, which as per java spec
	    /// is dealt with as a masked number
	    /// <li> is the shift value greater than or equal to the constent value
	    /// </ol>
	    /// * @param expr the binary expression being visited.
	    /// </summary>
	    public override void  visitBinaryExpression(AptBinaryExpression expr)
	    {
	        if (!expr.Reachable)
	            return ;
	        switch (expr.Kind)
	        {
				
	            case AptExpression_Fields.SHIFT_LEFT: 
	            case AptExpression_Fields.SHIFT_RIGHT: 
	            case AptExpression_Fields.SHIFT_RIGHT_LOGICAL: 
	            case AptExpression_Fields.SHIFT_LEFT_ASSIGNMENT: 
	            case AptExpression_Fields.SHIFT_RIGHT_ASSIGNMENT: 
	            case AptExpression_Fields.SHIFT_RIGHT_LOGICAL_ASSIGNMENT: 
	                
	                // A nullable shift amount is unwrapped to its integral domain; empty or
	                // missing domains are not reported.
	                AptIntegralDomain idomain = getAsIntegral(expr.RightOperand.Domain);
	                if (idomain != null && (!idomain.isEmpty()))
	                {
	                    // The width follows the expression type: 64 bits for long or Long, else
	                    // 32.
	                    int n = isTypeLong(expr.Type)?64:32;
	                    long high = idomain.HighValue, low = idomain.LowValue;
	                    // Reported only when every possible value is out of range: all negative,
	                    // or all at least the width, e.g. all of 32..40 for an int.
	                    if (high < 0 || low >= n)
	                    {
	                        message(expr, "AuditSCOR.1", new System.Object[]{expr.Type, n, idomain});
	                    }
	                }
	                break;
	                
	            
	        }
	    }
		
	    /// <summary> This method returns an AptIntegralDomain
	    /// object if the given value domain object is an
	    /// AptIntegralDomain or an AptNullableDomain
	    /// object. If the given object is neither, null is returned.
	    /// </summary>
	    //* @param domain must be an AptIntegralDomain or an AptNullableDomain
	    private static AptIntegralDomain getAsIntegral(AptValueDomain domain)
	    {
	        if (domain is AptNullableDomain)
	            return ((AptNullableDomain) domain).nullableAsIntegral();
	        return domain.asIntegral();
	    }
		
	    /// <summary> Determines whether the given type is a long or Long type instance
	    /// * @param type the AptType to check, it must not be null
	    /// </summary>
	    private static bool isTypeLong(AptType type)
	    {
	        // A nullable type is replaced by its first template parameter before the kind check.
	        if (type.isNullable())
	            type = (AptType) type.getTemplateParameters()[0];
	        int tkind = type.Kind;
	        
	        return tkind == AptType_Fields.LONG || tkind == AptType_Fields.LONG_OBJECT;
	    }
	}
}
