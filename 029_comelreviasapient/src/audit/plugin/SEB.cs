using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary> This rule detects empty statements and empty blocks which have been
	/// found in the source to process. This rule implements simple element
	/// empty block find bugs defect pattern.
	/// <p>
	/// This rule can be configured to discard empty catch clauses using the "catch-clauses" parameter.
	/// This rule can be configured to discard empty loop bodies using the "loop-bodies" parameter.
	/// This rule can be configured to discard empty method bodies using the "method-bodies" parameter.
	/// </summary>
	public class SEB:AuditRuleImpl
	{
		
		// flags
		private bool catchClauses;
		private bool loopBodies;
		private bool methodBodies;
		
		public SEB():base(AST_MODEL.STMT)
		{
		}
		
	    /// <summary> This method takes the parameter "catch-clauses" and if set
	    /// to "true" it is used to configure the rule to check for
	    /// empty catch clauses. Otherwise the empty clauses are not reported.
	    /// * @param regstry the registry where the parameters are declared and set.
	    /// <p>
	    /// This method also supports parameters "loop-bodies" and "method-bodies"
	    /// for discarding empty loop bodies and empty method bodies, respectively.
	    /// </summary>
		public override void setParameters(IParameterRegistry registry)
		{
	        // All three parameters default to true, so empty catch, loop and method bodies are
	        // reported unless turned off.
	        catchClauses = registry.getBooleanValue("catch-clauses", true);
	        loopBodies = registry.getBooleanValue("loop-bodies", true);
	        methodBodies = registry.getBooleanValue("method-bodies", true);
		}
		
	    /// <summary> This method checks the statement to see if it is a compound statement.
	    /// If the compound statement is empty, meaning that the array holding the
	    /// statements in the block is empty a audit data object is sent to the
	    /// audit context.
	    /// * @param stmt the statement to check
	    /// <p>
	    /// This method also checks for empty loop bodies, catch clauses
	    /// and method bodies.
	    /// </summary>
		public override void  visitCompoundStatement(AptCompoundStatement stmt)
		{
	        // if there are no statements then we have an empty block
	        if (stmt.Statements.Length == 0)
	        {
	            processStmt(stmt, true);
	        }
		}
	    /// <summary> This method checks for empty statements.
	    /// </summary>
		public override void  visitEmptyStatement(AptEmptyStatement stmt)
		{
	        // here we have an empty statement at hand
	        processStmt(stmt, false);
		}
		
	    /// <summary> This method checks for switch statements with no body in it.
	    /// * @param stmt the switch statement being checked
	    /// </summary>
	    public override void  visitSwitchStatement(AptSwitchStatement stmt)
	    {
	        // here we have a switch statement without a body
	        if (stmt.getBody().Length == 0)
	        {
	            message(stmt, "AuditSEB.1");
	        }
	    }
		
	    /// <summary> * Processes an empty statement which may be either an empty statement * or an empty
	    /// block * @param stmt the statement to process * @param isBlock true if
	    /// block
	    /// </summary>
	    private void  processStmt(AptStatement stmt, bool isBlock)
	    {
	        // we don't list empty statements that are in loops unless configured to
	        if (stmt.getParent() is AptLoopStatement && !loopBodies)
	        {
	            return ;
	        }
	        // don't list empty statements in the catch clauses
	        // unless configured to
	        if (stmt.getParent().Kind == AptStatement_Fields.CATCH && catchClauses == false)
	        {
	            return ;
	        }
	        // don't list statements that are method bodies
	        // unless configured to
	        AptObject parent = stmt.getParent();
	        if (parent is AptMethod)
	        {
	            // Only an empty block body of a method is considered; an empty statement there is
	            // not reported.
	            if (!isBlock || methodBodies == false)
	                return ;
	            AptMethod method = (AptMethod) parent;
	            // Empty bodies of virtual methods are not reported.
	            if (method.Virtual)
	            {
	                return ;
	            }
	            if (method.Constructor)
	            {
	                // allow constructors which invoke another constructor or take no arguments
	                if (method.ConstructorInvocation != null || method.getParameters().Length == 0)
	                {
	                    return ;
	                }
	            }
	        }
	        // Labelled empty statements are never reported.
	        if (stmt.Labels != null && stmt.Labels.Length > 0)
	        {
	            // skip labelled statements
	            return ;
	        }
	        // Otherwise report the message
	        message(stmt, "AuditSEB.1");
	    }
	}
}
