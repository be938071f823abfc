using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary> This rule detects when an array or string return value has been used and
	/// may hold the null value. This means that the client trying to use the
	/// value must check that the value is not null and only after the check
	/// use it.
	/// </summary>
	public class RZLA:AuditRuleImpl
	{
	    public RZLA() : base(STATEMENT_GRP | DATAFLOW_REQ)
	    {
	    }

	    /// <summary> This method checks all return statements and makes sure that
	    /// when returning a single String or an array of anything a
	    /// the returned variable does not hold the null value.
	    /// </summary>
	    //* @param stmt the statement being checked
	    public override void visitReturnStatement(AptReturnStatement stmt)
	    {
	        // The rule only looks at returns inside methods whose return type it applies to.
	        AptMethod method = stmt.DeclaringMethod;
	        if (!isApplicable(method))
	            return ;
	        AptExpression expr = stmt.ReturnExpression;
	        if (expr == null)
	            return ;
	        // The return is reported when the value domain of the returned expression may contain
	        // null; non-object domains give null and are skipped.
	        AptObjectDomain domain = expr.Domain.asObject();
	        if (domain == null || (!domain.containsNull()))
	            return ;
			
	        message(stmt, "AuditRZLA.1");
	    }
		
	    /// <summary> Checks whether a method fits the criteria for RZLA
	    /// checking. Java methods returning a String and other
	    /// methods returning an array are allowed.
	    /// </summary>
	    //* @param method the method to check
	    private static bool isApplicable(AptMethod method)
	    {
	        if (method != null && method.ReturnType != null)
	        {
	            // Java methods qualify when returning String, methods in other languages when
	            // returning an array.
	            return method.Language == AptDeclaration_Fields.JAVA ? method.ReturnType.IsString : method.ReturnType.Array;
	        }
	        return false;
	    }	
	}
}
