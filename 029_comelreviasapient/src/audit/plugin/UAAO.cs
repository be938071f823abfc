/*
 * Flags plain assignments of the form x = x op y that could use a compound operator. Only simple
 * assignments with a binary right side are considered. If the target matches the binary's left
 * operand, any listed arithmetic, shift, bitwise or power operator qualifies. If it matches the
 * right operand, only multiply, add and the bitwise and, xor and or operators qualify.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	public class UAAO:AuditRuleImpl
	{
		public UAAO():base(EXPRESSION_GRP)
		{
		}
		
		public override void  visitAssignmentExpression(AptAssignmentExpression expr)
		{
			switch (expr.Kind)
			{
				
				case AptExpression_Fields.ASSIGN: 
					break;
				
				default: 
					return ;
				
			}
			if (!(expr.RightOperand is AptBinaryExpression))
			{
				return ;
			}
			AptBinaryExpression operand = (AptBinaryExpression) expr.RightOperand;
			// For example a = a - b is reported, while a = b - a falls through to the
			// right-operand check and is rejected there.
			if (accessSameInstance(operand.LeftOperand, expr.LeftOperand))
			{
				switch (operand.Kind)
				{
					
					case AptObject_Fields.MUL_EXPRESSION: 
					case AptObject_Fields.DIV_EXPRESSION: 
					case AptObject_Fields.MOD_EXPRESSION: 
					case AptObject_Fields.ADD_EXPRESSION: 
					case AptObject_Fields.SUB_EXPRESSION: 
					case AptObject_Fields.SL_EXPRESSION: 
					case AptObject_Fields.SR_EXPRESSION: 
					case AptObject_Fields.BSR_EXPRESSION: 
					case AptObject_Fields.BAND_EXPRESSION: 
					case AptObject_Fields.BXOR_EXPRESSION: 
					case AptObject_Fields.BOR_EXPRESSION: 
					case AptObject_Fields.POWER_EXPRESSION: 
						break;
					
					default: 
						return ;
					
				}
			}
			else if (accessSameInstance(operand.RightOperand, expr.LeftOperand))
			{
				switch (operand.Kind)
				{
					
					case AptObject_Fields.ADD_EXPRESSION: 
						// For strings s = t + s differs from s += t, which would give s + t, so it
						// is not reported.
						if (expr.Type.IsString)
						{
							// do not except a string adding which can be commuted.
							return ;
						}
						break;

					case AptObject_Fields.MUL_EXPRESSION: 
					case AptObject_Fields.BAND_EXPRESSION: 
					case AptObject_Fields.BXOR_EXPRESSION: 
					case AptObject_Fields.BOR_EXPRESSION: 
						break;
					
					default: 
						return ;
					
				}
			}
			else
			{
				return ;
			}
			message(expr, "AuditUAAO.1");
		}
		
		// Checks if the expressions access the same instance member (field, method)
		private static bool accessSameInstance(AptExpression expr1, AptExpression expr2)
		{
			if (expr1 == null || expr2 == null)
			{
				return false;
			}
			if (expr1.Kind == AptObject_Fields.INDIRECT_EXPRESSION && expr2.Kind == AptObject_Fields.INDIRECT_EXPRESSION)
			{
				expr1 = ((AptAccessExpression) expr1).Reference;
				expr2 = ((AptAccessExpression) expr2).Reference;
				if (expr1 == null || expr2 == null)
				{
					return false;
				}
			}
			AptDeclaration decl1 = expr1.ReferencedDeclaration;
			AptDeclaration decl2 = expr2.ReferencedDeclaration;
			if (decl1 != null && decl1 == decl2)
			{
				if (expr1.Equals(expr2))
				{
					return true;
				}
				int kind1 = expr1.Kind;
				int kind2 = expr2.Kind;
				if (kind1 == AptExpression_Fields.VARIABLE_ACCESS_EXPRESSION && kind1 == kind2)
				{
					AptExpression parent1 = ((AptVariableAccessExpression) expr1).Reference;
					AptExpression parent2 = ((AptVariableAccessExpression) expr2).Reference;
					return (parent1 == null || parent1 is AptSelfExpression) && (parent2 == null || parent2 is AptSelfExpression);
				}
			}
			return false;
		}
	}
}
