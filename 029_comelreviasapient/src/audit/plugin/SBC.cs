using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;

namespace com.elrevia.sapient.audit.plugin
{
	/// <summary> This rule checks that all switch (case) statements which
	/// have an enclosing loop and return/break/continue happens directly from
	/// the last statement of the case clause dont actually
	/// break the loop. 
	/// <p>
	/// An example of this is the
	/// following:
	/// <pre>
	/// while (...) {
	///     switch (srcaChar) {
	///     case '*':
	///             break;
	///     }
	/// }
	/// </pre>   
	/// <p>    
	/// Techically this rule check that all branch statements that have
	/// a target statement are not found below the current statement in
	/// the tree, found by traversing upwards in the tree using
	/// getParent()-methods.
	/// <p>
	/// Furthermore switch statements inside loop statements are checked to
	/// see whether the case clauses end both with break statements targeting
	/// the switch statement and with continue statements targeting the
	/// enclosing loop. Such a statement construction is reported to the developer.
	/// </summary>
	public class SBC:AuditRuleImpl 
    {
	    public SBC()
            : base(AST_MODEL.STMT)
        {
	    }

    	/// <summary> This method returns the statement which is either the last
	    /// if the group contains a single compound statement that has
	    /// statements in it or since the Java grammar allows multiple
	    /// statements to be put into a case clause with the last
	    /// statement being the last argument to this method.
	    /// <p>
	    /// This method processes statements that are compound statements
	    /// like this:
	    /// <pre>
	    /// case '*':
	    ///  {
	    ///    // something
	    ///    break;
	    ///  }
	    /// </pre>
	    /// </summary>
	    private static AptStatement getLastSwitchGroupStatement(AptSwitchGroup group)
	    {
	        AptStatement[] list = group.Statements;
	        // Case bodies wrapped in a single block, possibly nested, are unwrapped to find the
	        // real last statement.
	        while (list.Length == 1 && (list[0] is AptCompoundStatement))
	            list = ((AptCompoundStatement) list[0]).Statements;
	        // An empty group yields null.
	        return (list.Length > 0)?list[list.Length - 1]:null;
	    }
		
	    public override void  visitSwitchStatement(AptSwitchStatement stmt)
	    {
	        AptObject parent = stmt.getParent();
	        // Enclosing blocks are skipped so a switch directly inside a loop body is still seen
	        // as inside the loop.
	        while (parent is AptCompoundStatement)
	            parent = parent.getParent();
	        if (parent is AptLoopStatement)
	        {
	            AptSwitchGroup[] groups = stmt.getBody();
	            int breakCount = 0, continueCount = 0;
	            for (int j = 0; j < groups.Length; j++)
	            {
	                AptStatement lastStatement = getLastSwitchGroupStatement(groups[j]);
	                if (lastStatement is AptBranchStatement)
	                {
	                    AptStatement targetStatement = ((AptBranchStatement) lastStatement).Target;
	                    switch (lastStatement.Kind)
	                    {
						
	                        case AptStatement_Fields.BREAK: 
	                            // Only a break that leaves this switch and a continue that targets
	                            // the enclosing loop are counted.
	                            if (targetStatement == stmt)
	                                breakCount++;
	                            break;
						
	                        case AptStatement_Fields.CONTINUE: 
	                            if (targetStatement == parent)
	                                continueCount++;
	                            break;
						
	                    }
	                }
	            }
	            // Reported only when both kinds appear, i.e. cases end in a mix of break and
	            // continue.
	            if (breakCount > 0 && continueCount > 0)
	            {
	                message(stmt, "AuditSBC.3");
	            }
	            
	        }
	    }
	    
	    /// <summary> If the branch expression is a break command and the target
	    /// is not zero, i.e. there is a label to the target statement, and
	    /// the target is not above the break command - which makes it
	    /// definatley a bug - the message will be printed. Also if the
	    /// target is below a search for the switch statement containing
	    /// a case clause, where the last statement is the break statement
	    /// is done. If the following checks after the first to hold the
	    /// message is sent:
	    /// <ul>
	    /// <li>there is a next enclosing switch group, which is in
	    /// a switch statement
	    /// <li>the assertion is about beggining of a new group
	    /// <li>the target of the break violates the assertion. Note 
	    /// that if the target is null, a convenient break statement 
	    /// is assumed. 
	    /// </ul>
	    /// <p>
	    /// For continue-statements the search for the target starts normally
	    /// from the next statement until a loop statement is reached. If
        /// the target is defined and the target is not found during the search
	    /// the message is not sent, since the target may not even be on the
	    /// currently examined branch of the tree.
	    /// </summary>
	    public override void  visitBranchStatement(AptBranchStatement stmt)
	    {
	        AptObject node = stmt;
	        AptLabel label = stmt.Label;
	        AptStatement target = stmt.Target;
			
	        switch (stmt.Kind)
	        {
				
	            case (AptStatement_Fields.BREAK): 
	                AptSwitchGroup prevGroup = null;
	                while ((node = node.getParent()) != null)
	                {
	                    // A labelled break that reaches its target while walking up means the
	                    // target encloses the break.
	                    if (label != null && node == target)
	                    {
	                        message(stmt, "AuditSBC.2");
	                        break;
	                    }
	                    if (node is AptSwitchGroup)
	                    {
	                        // Only the innermost switch group is remembered, as that is the case
	                        // clause the break ends.
	                        if (prevGroup == null)
	                            prevGroup = (AptSwitchGroup) node;
	                    }
	                    else if (node is AptLoopStatement)
	                    {
	                        if (prevGroup != null)
	                        {
	                            // An unlabelled break inside a switch inside a loop is reported
	                            // when it is not the last statement of its case.
	                            if (label == null)
	                            {
	                                AptStatement group = getLastSwitchGroupStatement(prevGroup);
	                                if (group != stmt)
	                                {
	                                    message(stmt, "AuditSBC.1");
	                                }
	                            }
	                        }
	                        // The walk stops at the first enclosing loop, whether or not a switch
	                        // group was found.
	                        break;
	                    }
	                }
	                break;
					
	            case (AptStatement_Fields.CONTINUE): 
	                while ((node = node.getParent()) != null)
	                {
	                    if (node is AptLoopStatement)
	                    {
	                        // A labelled continue whose target is the nearest enclosing loop is
	                        // reported, as is a labelled break reaching its target.
	                        if (label != null)
	                        {
	                            if (node == target)
	                                message(stmt, "AuditSBC.2");
	                        }
	                        break;
	                    }
	                }
	                break;
	        }
	    }
	}
}
