using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary> This rule checks whether socket.setTCPNoDelay(true) is called when using
	/// sockets. This addresses the problem of when a socket read hangs for 200ms
	/// while waiting for the single ack.
	/// A violation results in a message printed with the rule name and the position where the
	/// violation was is printed.
	/// </summary>
	public class SIOP:AuditRuleImpl
	{
	    /// <summary> Audit data used for marking input streams obtained from sockets.
	    /// </summary>
	    internal class SocketInputStream: AptAuditData
	    {
	    }
	    
	    //* The marker object
	    static readonly SocketInputStream socketAuditData = new SocketInputStream();
		// the defining method and the default socket constructor
		private bool setTcpNoDelay;
		/// <summary>
		/// Only the last socket constructor call seen is kept for the report.
		/// </summary>
		private AptMethodCallExpression socketInstantiation;

		public SIOP():base(AST_MODEL.Value)
		{
		}
		
		/// <summary> This method is called for each method call. The method collects the places where
	    /// * a InputStream value is assigned from a Socket.getInputStream() cal. Other
	    /// methods, which are visited for this rule are read() methods
	    /// * from an InputStream variable. The read() methods are signaled as possible problems.
	    /// * @param call the method call to check <p> 
		/// * This method also collects the presense of setTCPNoDelay calls and socket constructor
		/// * calls. After the model has been processed this rule also asserts whether setTCPNoDelay
		/// * has been called.
		/// </summary>
		public override void  visitMethodCallExpression(AptMethodCallExpression call)
		{
	        AptMethod method = (AptMethod) call.ReferencedDeclaration;
	        if (method != null)
	        {
				
	            String qname = method.QualifiedName;
				
	            // if this is a call of the method
	            if ("java.io.InputStream.read".Equals(qname))
	            {
	                AptExpression[] args = call.getArguments();
	                if (args.Length > 0)
	                {
	                    // then check whether the call is part of an assignment or an if statement
	                    AptObject parent = call.getParent();
	                    if (parent != null)
	                    {
	                        int pkind = parent.Kind;
	                        // A read with arguments is only reported when its result is used in an
	                        // assignment or in an if statement.
	                        if (pkind == AptExpression_Fields.ASSIGNMENT || pkind == AptStatement_Fields.IF_ELSE)
	                        {
	                            AptExpression target = call.Target;
	                            if (target != null)
	                            {
	                                AptDeclaration decl = target.ReferencedDeclaration;
	                                if (decl != null)
	                                {
	                                    // The stream variable must have been marked when assigned
	                                    // from Socket.getInputStream.
	                                    if (decl.getAuditData(typeof(SocketInputStream)) != null)
	                                    {
	                                        // is the caller variable the result of Socket.getInputStream()
	                                        message(call, "AuditSIOP.1");
	                                    }
	                                }
	                            }
	                        }
	                    }
	                }
	            }
				// mark the input stream with necessary metadata
	            else if ("java.net.Socket.getInputStream".Equals(qname))
	            {
	                // if this is a call of the method that gets the input stream
	                AptObject parent = call.getParent();
	                // The marker is only set when getInputStream's result is assigned to a
	                // variable.
	                if (parent is AptAssignmentExpression)
	                {
	                    // and is found as part of an assignment
	                    AptExpression left = ((AptAssignmentExpression) parent).LeftOperand;
	                    AptDeclaration decl = left.ReferencedDeclaration;
	                    // mark the InputStream variable with
	                    // the marker
	                    if (decl != null)
	                    {
	                        decl.setAuditData(socketAuditData);
	                    }
	                }
	            }
	            else if ("java.net.Socket.setTcpNoDelay".Equals(qname))
	            {
	                // if this is the tcp no delay setter rule is not broken
	                setTcpNoDelay = true;
	                return ;
	            }
	            else if ("java.net.Socket.Socket".Equals(qname))
	            {
	                // if this is the socket instantiation, save the reference to the call for error reporting
	                socketInstantiation = call;
	            }
	        }
	    }
		
		/// <summary> This method is used after the whole AST model has been processed by
	    /// the SIOP rule. If a socket has been created and setTCPNoDelay has
	    /// not been called, a message is reported at the socket creation.
	    /// </summary>
	    //* @param model the tree being checked
	    public override void  analyzeModel(AptModel model)
	    {
	        // Reported once per model, at the last recorded socket creation, when no setTcpNoDelay
	        // call was seen.
	        if (!setTcpNoDelay && socketInstantiation != null)
	        {
	            message(socketInstantiation, "AuditSIOP.2");
	        }
	    }
	}
}
