using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary> This rule detects methods that are declared synchronized but are
	/// called only from synchronized code. The synchronization 
	/// declaration in a method definition is not necessary thus excess delay
	/// is added to the further execution of the method. A message is 
	/// reported for each such violation of good programming practice.
	/// </summary>
	public class SANN:AuditRuleImpl
	{
		
	    /// <summary>
	    /// Marker type carrying no data; its presence on a method means at least one call was made
	    /// from unsynchronized code.
	    /// </summary>
	    internal class NonSynchronizedCall: AptAuditData
	    {
	    }
	    
	    public SANN():base(AST_MODEL.Value)
	    {
	    }
		
	    /// <summary> This method keeps track of reducibility of synchronized methods.
	    /// When a method is called which is synchronized the
	    /// only thing that can be done is to keep track of whether the
	    /// call is made from non-synchronized code. This is done by
	    /// ignoring all the calls within a synchronized statement block
	    /// and if there is a call outside the synchronized code the
	    /// method is marked with a non-reducible marker. If there are a
	    /// call from non-synchronized code that means that the method cannot
	    /// be reduced because the method is called from non-synchronized code.
	    /// </summary>
		
	    public override void  visitMethodCallExpression(AptMethodCallExpression expr)
	    {
	        AptMethod method = expr.Method;
	        // Only calls to synchronized methods matter, and calls outside any method are ignored.
	        if (method == null || expr.DeclaringMethod == null || (!method.Synchronized))
	            return ;
	        // if the calling method is synchronized
	        if (expr.DeclaringMethod.Synchronized)
	        // do not count synchronized-synchronized calls
	            return ;
	        AptObject node1 = expr;
	        AptObject node2 = node1;
	        // Walking up with node2 one step behind tests whether the call is inside a
	        // synchronized statement's body rather than its lock expression.
	        while ((node1 = node1.getParent()) != null)
	        {
	            if ((node1 is AptSynchronizedStatement) && (((AptSynchronizedStatement) node1).Body == node2))
	                return ;
	            // skip calls within synchronized statements
	            node2 = node1;
	        }
	        NonSynchronizedCall markKind = (NonSynchronizedCall) method.getAuditData(typeof(NonSynchronizedCall));
	        if (markKind == null)
	        {
	            // One shared marker instance is enough, since only presence is checked.
	            method.setAuditData(nonSynchronizedFlag);
	            // the method cannot be reduced - mark as non-reducible
	        }
	    }
				
		//* Non-reducible marker 
		static readonly NonSynchronizedCall nonSynchronizedFlag = new NonSynchronizedCall();
		
		
	    /// <summary> This method is called after the compilation unit of a method has been
	    /// processed by this rule object visitor. The rule checks if the method
	    /// is not marked with a non-reducible marker and the method is synchronized.
	    /// If this condition holds, the method is reported a violation of
	    /// excess synchronization and can be changed into non-synchronized.
	    /// </summary>
	    //* @param method the method to check
	    public override void  analyzeMethod(AptMethod method)
	    {
	        // Reporting needs full information on the method; otherwise unseen callers could make
	        // the synchronization necessary.
	        if ((!method.Synchronized) || (!Util.hasFullInfo(method)) || (method.getAuditData(typeof(NonSynchronizedCall)) != null))
	        // the method has been marked non-reducible
	            return ;
	        IAuditMessage msg = message(method, "AuditSANN.1", new object[]{method});
	        //  the method is synchronized - report it
	        if (msg != null)
	        {
	            // The autofix removes the synchronized modifier from the method.
	            RefactoringAutofixFactory.changeModifiers(msg, getAutoFixName(msg), method, AptModifier_Fields.SYNCHRONIZED, 0);
	        }
	    }
	}
}
