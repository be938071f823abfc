/*
 * Reports a static member reached through a class other than the one that declares it, and
 * attaches an autofix that rewrites the access to go through the declaring class. The visitor only
 * acts on accesses that have a qualifier, and checkAccess decides whether that qualifier names a
 * different class.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class ASMDCN:AuditRuleImpl
	{
		public ASMDCN():base(CHECKER_SIMPLE_BUGS)
		{
		}
		
		public override void  visitVariableAccessExpression(AptVariableAccessExpression expr)
		{
			AptExpression varRef = expr.Reference;
			if (varRef == null)
			{
				return ;
			}
			
			AptDeclaration decl = expr.ReferencedDeclaration;
			if (!checkAccess(decl, varRef))
			{
				return ;
			}
			
			IAuditMessage msg = 
				(message(expr, "AuditASMDCN.1", new System.Object[]{decl}));
			// The autofix is attached only when message returned a message object.
			if (msg != null)
			{
				RefactoringAutofixFactory.changeStaticAccesToBase(msg, getAutoFixName(msg), varRef, decl.DeclaringClass);
			}
		}
		
		private static bool checkAccess(AptDeclaration decl, AptExpression baseExpr)
		{
			if (decl == null || (!decl.Static))
			{
				return false;
			}
			
			AptExpression expr = baseExpr.ExpressionBeforeCast;
			if (expr.Kind == AptExpression_Fields.CLASS_IDENTIFIER_EXPRESSION
				|| baseExpr.Kind == AptExpression_Fields.BASE_EXPRESSION)
			{
				return false;
			}
			
			AptDeclaration refDecl;
			// For a type expression the class comes from its type; otherwise it comes from the
			// declaration the qualifier resolves to. For example, a static field of A accessed as
			// B.f is flagged when B resolves to a class other than A.
			if (baseExpr.Kind == AptExpression_Fields.TYPE_EXPRESSION)
			{
				refDecl = baseExpr.Type.ReferencedDeclaration;
			}
			else
			{
				refDecl = baseExpr.ReferencedDeclaration;
			}
			
			return (refDecl != null) && (refDecl is AptClass) && decl.DeclaringClass != refDecl;
		}
	}
}
