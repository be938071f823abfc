/*
 * Reports casts that change nothing and attaches an autofix that replaces the cast. A cast counts
 * when its type equals the operand's type, with a nullable cast over a non-nullable operand
 * compared by its wrapped type. It also counts when the operand already converts to a non-builtin
 * cast type outside comparison, conditional, call and variable-access parents. The third case is a
 * cast that only qualifies a member the operand's class already reaches. Under local-variable,
 * call or return parents the cast is dropped from consideration unless both type objects are
 * identical.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class UC:AuditRuleImpl
	{
		public UC():base(EXPRESSION_GRP)
		{
		}
		
		
		/// <summary>
		/// True when decl is a method overriding one declared in a class that type derives from.
		/// </summary>
		private static bool implementsMethod(AptClass type, AptDeclaration decl)
		{
			if (!(decl is AptMethod))
			{
				return false;
			}
            AptMethod[] overridden = ((AptMethod)decl).getOverridden();
			for (int i = 0; i < overridden.Length; i++)
			{
				if (type.isDerivedFrom(overridden[i].DeclaringClass))
				{
					return true;
				}
			}
			return false;
		}
		
		public override void  visitCastExpression(AptCastExpression expr)
		{
            if (expr.ImplicitCast || expr.Operand == null)
            {
                return ;
            }
			AptType castType = expr.Type;
			AptType exprType = expr.Operand.Type;
			AptObject parent = expr.getParent();
			if (castType.isBad() || exprType.isBad() || parent == null)
			{
				return ;
			}
			switch (parent.Kind)
			{
				
				case AptExpression_Fields.LOCAL_VARIABLE: 
				case AptExpression_Fields.METHOD_CALL: 
				case AptExpression_Fields.RETURN: 
					if (castType != exprType)
					{
						return ;
					}
					break;
				
			}
			if (isEqualsCast(exprType, castType) || (exprType.isAssignableTo(castType) && !isBuiltinType(castType) && parent.Kind != AptObject_Fields.CONDITIONAL_EXPRESSION && parent.Kind != AptObject_Fields.EQ_EXPRESSION && parent.Kind != AptObject_Fields.NE_EXPRESSION && parent.Kind != AptExpression_Fields.METHOD_CALL && parent.Kind != AptExpression_Fields.VARIABLE_ACCESS_EXPRESSION))
			{
				createMessage(expr);
			}
			else
			{
				// From here on only a cast used as the target of an access expression can be
				// reported.
				if (!(parent is AptAccessExpression && ((AptAccessExpression) parent).Reference == expr))
				{
					return ;
				}
				AptDeclaration pdecl = ((AptExpression) parent).ReferencedDeclaration;
				if (pdecl == null)
				{
					return ;
				}
				// cast is not necessary only if accessed member is defined in the cast type.
				if (exprType.ReferencedClass == null || (!exprType.ReferencedClass.isDerivedFrom(pdecl.DeclaringClass) && !implementsMethod(exprType.ReferencedClass, pdecl)))
				{
					return ;
				}
                // Casting away const on this is kept when the called method is const, or when the
                // accessed variable is assigned and not mutable.
                if (exprType.isConst() && !castType.isConst() && expr.Operand.Kind == AptExpression_Fields.THIS_EXPRESSION)
                {
                    if (parent.Kind == AptExpression_Fields.METHOD_CALL)
                    {
                        if (((AptMethodCallExpression)parent).Method.Const)
                        {
                            return;
                        }
                    }
                    else if (parent.Kind == AptExpression_Fields.VARIABLE_ACCESS_EXPRESSION)
                    {
                        AptVariable referenced = ((AptVariableAccessExpression)parent).Variable;
                        if (((AptExpression)parent).LValue && !referenced.Mutable)
                        {
                            return;
                        }
                    }
                }
				createMessage(expr);
			}
		}
		
		/// <summary>
		/// For example a cast to int? over an int operand compares int with int and counts as
		/// equal.
		/// </summary>
		private static bool isEqualsCast(AptType exprType, AptType castType)
		{
			if (castType.isNullable() && !exprType.isNullable())
			{
                castType = (AptType)castType.getTemplateParameters()[0];
			}
			return exprType.Equals(castType);
		}
		
		private static bool isBuiltinType(AptType type)
		{
			return type.BuitlinType || type.isNullable();
		}
		
		private void  createMessage(AptCastExpression expr)
		{
			com.elrevia.sapient.core.plugin.audit.IAuditMessage mesg = message(expr, "AuditUC.1");
			// message can return null; the autofix is attached only to a created message.
			if (mesg != null)
			{
				RefactoringAutofixFactory.replaceCast(mesg, getAutoFixName(mesg), expr, null);
			}
		}
	}
}
