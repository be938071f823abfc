/*
 * Reports static members accessed through an instance expression rather than a class, using one
 * message for variables and another for other members. It attaches an autofix that rewrites the
 * access to the static form. checkAccess rejects members that are unresolved or not static, and
 * qualifiers that are a class identifier or base. In C# it also rejects declarations whose parent
 * is missing or is a foreach statement, catch parameter or local variable.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class ASMO:AuditRuleImpl
	{
		public ASMO():base(CHECKER_SIMPLE_BUGS)
		{
		}
		
		public override void  visitAccessExpression(AptAccessExpression expr)
		{
			AptExpression baseExpr = expr.Reference;
			if (baseExpr == null)
			{
				return ;
			}
			
			AptDeclaration decl = expr.ReferencedDeclaration;
			if (!checkAccess(decl, baseExpr))
			{
				return ;
			}
			
			IAuditMessage msg;
			if (decl is AptVariable)
			{
				msg = message(expr, "AuditASMO.1", new System.Object[]{decl});
			}
			else
			{
				msg = message(expr, "AuditASMO.2", new System.Object[]{decl});
			}
			
			if (msg != null)
			{
				RefactoringAutofixFactory.changeAccesToStaticBase(msg, getAutoFixName(msg), expr, decl);
			}
		}
		
		private static bool checkAccess(AptDeclaration decl, AptExpression baseExpr)
		{
			if (decl == null || !decl.Static)
			{
				return false;
			}
			
			AptExpression expr = baseExpr.ExpressionBeforeCast;
			if (expr.Kind == AptExpression_Fields.CLASS_IDENTIFIER_EXPRESSION || baseExpr.Kind == AptExpression_Fields.BASE_EXPRESSION)
			{
				return false; // reference from class static context
			}
			
			if (decl.Language == AptElement_Fields.LANGUAGE_SHARP)
			{
				AptObject parent = decl.getParent();
				// A missing parent maps to -1, so it falls into the same rejecting case.
				switch (parent != null ? parent.Kind : - 1)
				{
					
					case - 1: 
					case AptStatement_Fields.FOREACH_STATEMENT: 
					case AptDeclaration_Fields.CATCH_PARAMETER: 
					case AptDeclaration_Fields.LOCAL_VARIABLE: 
						return false;
					
					default: 
						break;
					
				}
			}
			
			AptDeclaration refDecl = baseExpr.ReferencedDeclaration;
			// Any access still left is reported unless the qualifier resolves to a class.
			return !(refDecl is AptClass);
		}
	}
}
