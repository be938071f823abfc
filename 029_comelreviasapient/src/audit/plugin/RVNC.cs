using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary> This rule detects return values that are ignored in a method invocation.
	/// </summary>
	public class RVNC:AuditRuleImpl
	{
	    /// <summary> This class represents the audit data saved on AST nodes by
	    /// the RVNC rule. This data is placed on the called methods,
	    /// where it is used to pass information from the call sites
	    /// to the analysis of the method.
	    /// </summary>
		
	    internal class MethodReferences: AptAuditData
	    {
	        /// <summary> This class represents a return value that was ignored
	        /// by the caller. Each time an ignored return value is
	        /// recognized a new node representing this anomaly is
	        /// added to the list of ignored return values.
	        /// </summary>
			
	        internal class ReturnValueIgnored
	        {
	            /// <summary> This field represents a reference to the next
	            /// node on the linked collection of returned values
	            /// ignored.
	            /// </summary>
	            internal ReturnValueIgnored next;
	            /// <summary> This field represents the position information
	            /// of the location where the return value was ignored.
	            /// </summary>
	            internal AptPosition pos;
	        }
	        /// <summary> This field represents a linked list of return values that
	        /// the rule found out to be ignored. During the handing of an
	        /// AST the data structure is lazily built to hold all the
	        /// locations where the return value is ignored.
	        /// </summary> 
	        internal ReturnValueIgnored list;
			
	        /// <summary> This method adds a node representing an ignored return value to
	        /// the beginning of the list. A node is not stored anywhere
	        /// as such, but it can be accessed from the list in the
	        /// method references.
	        /// </summary>
            //* @param pos the position of the location where return value is ignored.
	        internal void  add(AptPosition pos)
	        {
	            // Nodes are prepended, so the list holds call sites newest first.
	            MethodReferences.ReturnValueIgnored node = new MethodReferences.ReturnValueIgnored();
	            node.pos = pos;
	            node.next = list;
	            list = node;
	        }
	    }
		
		public RVNC() : base(AST_MODEL.Value)
		{
		}
		
	    /// <summary> This method checks all method call expressions and if the call
	    /// returns a value, which is not used, is an indication of the Java
	    /// anomaly this rule is checking. 
	    /// </summary>
	    //* @param expr the expression to check
		
	    public override void  visitMethodCallExpression(AptMethodCallExpression expr)
	    {
	        AptMethod method = expr.Method;
	        if (method == null)
	            return ;
	        // Methods without a return type, such as constructors, and void methods have no value
	        // to ignore.
	        if (method.ReturnType == null)
	            return ;
	        if (method.ReturnType.Kind == AptType_Fields.VOID)
	            return ;
	        AptObject parent = expr.getParent();
	        // Only a call used directly as an expression statement counts as ignored; any other
	        // parent means the value is used.
	        if (!(parent is AptExpressionStatement))
	            return ;
	        MethodReferences methodRefs = (MethodReferences) method.getAuditData(typeof(MethodReferences));
	        if (methodRefs == null)
	        {
	            methodRefs = new MethodReferences();
	            method.setAuditData(methodRefs);
	        }
	        methodRefs.add(expr.Position);
	        // The call site is also recorded on the referenced template method, so analyzing the
	        // template reports ignored values from calls to its instantiations.
	        AptTemplate namedRefTemplate = method.getReferencedTemplate();
	        if (namedRefTemplate is AptMethod)
	        {
	            methodRefs = (MethodReferences) namedRefTemplate.getAuditData(typeof(MethodReferences));
	            if (methodRefs == null)
	            {
	                methodRefs = new MethodReferences();
	                namedRefTemplate.setAuditData(methodRefs);
	            }
	            methodRefs.add(expr.Position);
	        }
	    }
	    /// <summary> This method is called after the compilation unit of a method has been
	    /// processed by this rule object visitor. If the return value of any
	    /// call to the method was ignored, a message is reported for the method
	    /// with a sub-message for each location where the value was ignored.
	    /// 
	    /// * @param method the method to check
	    /// </summary>
	    public override void analyzeMethod(AptMethod method)
	    {
	        MethodReferences references = (MethodReferences) method.getAuditData(typeof(MethodReferences));
	        // No audit data means no call to this method discarded its value.
	        if (references == null)
	            return ;
	        // message may return null, in which case no per-site sub-messages are added.
	        IAuditMessage msg = message(method, "AuditRVNC.1", new object[]{method});
	        if (msg != null)
	        {
	            MethodReferences.ReturnValueIgnored references_renamed = references.list;
	            while (references_renamed != null)
	            {
	                message(msg, references_renamed.pos, "AuditRVNC.2");
	                references_renamed = references_renamed.next;
	            }
	        }
	    }
	}
}
