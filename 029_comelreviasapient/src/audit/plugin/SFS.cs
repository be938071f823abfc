using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;

namespace com.elrevia.sapient.audit.plugin
{
	/// <summary> This rule detects standard for-loops whose increment part does not
	/// use the iterator or index variable declared or assigned in the
	/// initialization part. In this case the rule reports "increment not
	/// using iterator" -message.
	/// <p>
	/// This rule supports a parameter "check-condition" which when set to true
	/// streches the effect of this rule by checking the terminating condition
    /// against the iterator. Iterating in increments of a fixed step and not
	/// checking the terminating boolean expression against an iterator indicates
	/// a faulty loop. In this mode the rule reports "condition not using iterator"
	/// -message and the terminating condition's position. After checking the
	/// terminating condition the rule still checks for the increment-part and
	/// keeps reporting "increment not using iterator" -message when the increment
	/// part does not use the iterator.
	/// </summary>
	public class SFS:AuditRuleImpl
	{
	    /// <summary> This visitor checks for an iterator usage inside some AST.
	    /// </summary>
	    private class ExpressionVisitor:AptVisitor
	    {
	        private AptDeclaration[] iterators;
	        public bool iteratorUsed = false;
	        public override void  visitVariableAccessExpression(AptVariableAccessExpression access)
	        {
	            AptDeclaration decl = access.ReferencedDeclaration;
	            // Iterators are matched by declaration identity; once true, the flag stays set
	            // until reset by the caller.
	            for (int i = 0; i < iterators.Length; i++)
	            {
	                if (iterators[i] == decl)
	                {
	                    iteratorUsed = true;
	                    return ;
	                }
	            }
	        }
			
	        internal ExpressionVisitor(AptDeclaration[] iterators)
	        {
	            this.iterators = iterators;
	        }
	    }
		
		private bool checkCondition;
		
		public SFS():base(AST_MODEL.STMT)
		{
		}
		
	    /// <summary> This method gets the flag from the registry.
	    /// 
	    /// If the check-condition parameter is set to "true" then the rule's
	    /// coverage gets extended so that it verifies that the terminating
	    /// condition uses the iterator.
	    /// </summary>
		public override void  setParameters(IParameterRegistry registry)
		{
	        // Defaults to false, so the condition is only checked when asked.
	        checkCondition = registry.getBooleanValue("check-condition", false);
		}
		
		/// <summary> This method looks at the for-statements and collects the iterators
	    /// declared or assigned in the initialization part of the loop.
	    /// <p>
	    /// If the check-condition parameter is set to true and the loop has a
	    /// terminating condition, the condition is visited and if it does not use
	    /// any of the iterators a message is reported.
	    /// <p>
	    /// Otherwise the expression statements of the iteration part are visited
	    /// and if none of them uses any of the iterators a message is reported.
	    /// Loops with initializers other than declarations or assignments are
	    /// not checked.
		/// * @param forStmt the loop statement being visited
		/// </summary>
		public override void  visitLoopStatement(AptLoopStatement forStmt)
		{
	        
	        // do not process do-while or while
	        if (forStmt.Kind != AptLoopStatement_Fields.FOR)
	            return ;
			
	        AptExpression cond = forStmt.Condition;
	        AptStatement[] inits = forStmt.Initializers;
	        AptStatement[] incrs = forStmt.UpdateStatements;
	        AptDeclaration[] decls = null;
			
	        // If there is something wrong with the given for statement - no check makes any sense. 
	        // Also if there is nothing to check, abort the check to save resources.
	        if (inits.Length == 0 || (incrs.Length == 0 && cond == null))
	        {
	            return ;
	        }
	        // If there is only one initializer statement then make sure if there are 
	        // any declarations inside the statement using AptDeclarationStatement to
	        // get those declarations.
	        if (inits.Length == 1 && (inits[0] is AptDeclarationStatement))
	        {
	            decls = ((AptDeclarationStatement) inits[0]).Declarations;
	        }
	        // otherwise make up the declarations assuming there are only expression statements
	        if (decls == null)
	        {
	            decls = new AptDeclaration[inits.Length];
	            for (int i = 0; i < inits.Length; i++)
	            {
	                if (inits[i] is AptExpressionStatement)
	                {
	                    AptExpression e = ((AptExpressionStatement) inits[i]).Expression;
	                    if (e is AptAssignmentExpression)
	                    {
	                        AptExpression le = ((AptAssignmentExpression) e).LeftOperand;
	                        // Each assignment initializer contributes the declaration of its left
	                        // side.
	                        decls[i] = le.ReferencedDeclaration;
	                        continue;
	                    }
	                }
	                // Any initializer that is not an assignment expression statement stops the
	                // check.
	                return ;
	                // there are statements other than assignments as initializers
	            }
	        }
			
	        // First we'll visit the terminating condition and if the condition
	        // is not checked against the iterator - a hit is reported.
	        ExpressionVisitor cv = new ExpressionVisitor(decls);
	        if (checkCondition && cond != null)
	        {
	            cond.visit(new AptRecursiveVisitor(cv));
	            if (!cv.iteratorUsed)
	            {
	                message(forStmt, "AuditSFS.1");
	                // A condition report ends the check, so at most one message is reported per
	                // loop.
	                return ;
	            }
	            // The flag is reset so a hit in the condition does not count as a use in the
	            // updates.
	            cv.iteratorUsed = false;
	        }
	        // If no hit was found even if the check against the terminating condition was
	        // required, visit the iteration part and report a hit if the iterator is not
	        // used in any of the increment statements.
	        if (incrs.Length != 0)
	        {
	            for (int i = 0; i < incrs.Length; i++)
	            {
	                if (incrs[i] is AptExpressionStatement)
	                {
	                    AptExpression incr = ((AptExpressionStatement) incrs[i]).Expression;
	                    // Any one update statement using an iterator is enough; updates that are
	                    // not expression statements are skipped.
	                    incr.visit(new AptRecursiveVisitor(cv));
	                    if (cv.iteratorUsed)
	                        return ;
	                }
	            }
				
	            message(forStmt, "AuditSFS.2");
	        }
	    }
	}
}
