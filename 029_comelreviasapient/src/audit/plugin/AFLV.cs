/*
 * Flags assignments to a for loop's own declared variable when they happen inside that loop's
 * body. The visitor keeps only lvalue accesses whose declaration sits in a declaration statement
 * directly owned by a for statement. isViolation then checks where the access lies within that
 * loop.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AFLV:AuditRuleImpl
	{
		public AFLV():base(CHECKER_SIMPLE_BUGS)
		{
		}
		
		public override void  visitVariableAccessExpression(AptVariableAccessExpression expr)
		{
			if (!expr.LValue)
			{
				return ;
			}
			
			AptDeclaration decl = expr.ReferencedDeclaration;
			if (decl == null)
			{
				return ;
			}
			
			AptObject parent = decl.getParent();
			if (!(parent is AptDeclarationStatement))
			{
				return ;
			}
			
			parent = parent.getParent();
			if (parent.Kind != AptStatement_Fields.FOR_STATEMENT)
			{
				return ;
			}
			
			if (isViolation((AptLoopStatement) (AptObject) parent, expr))
			{
				message(expr, "AuditAFLV.1", new System.Object[]{decl.Name});
			}
		}
		
		/// <summary>
		/// Walks up from the access while remembering the child it came from, so only a path that
		/// enters the loop through its body counts. Writes in the loop header return false.
		/// </summary>
		private static bool isViolation(AptLoopStatement stmt, AptExpression expr) 
		{
			AptObject parent = expr.getParent();
			AptObject prev = expr;
			
			while (parent != null)
			{
				if (parent == (AptObject) stmt && stmt.getBody() == (AptObject) prev)
				{
					return true;
				}
				prev = parent;
				parent = parent.getParent();
			}
			
			return false;
		}
	}
}
