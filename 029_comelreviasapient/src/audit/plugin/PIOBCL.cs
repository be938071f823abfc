/*
 * Flags int or uint additions, subtractions, multiplications and left shifts whose result is cast
 * to long or ulong while the dataflow domain says the value may be out of bounds. Because the
 * operation completes in 32 bits before the cast, the autofix casts the left operand to long
 * instead. For example, (long)(a * b) with int a and b becomes (long)a * b.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.misc.audit;
using com.elrevia.sapient.core.plugin.audit;
using com.elrevia.sapient.dataflow.values;
namespace com.elrevia.sapient.audit.plugin
{
public class PIOBCL : AuditRuleImpl
{
	public PIOBCL()
		: base(EXPRESSION_GRP | DATAFLOW_REQ)
	{
	}
	
	public override void visitCastExpression(AptCastExpression expr)
	{
		AptExpression operand = expr.Operand;
		if (operand != null)
		{
            int kind = operand.Kind;
            // Only these four operators are considered; division and the other operators are
            // ignored.
            bool mayOverflow = kind == AptObject_Fields.ADD_EXPRESSION || kind == AptObject_Fields.SUB_EXPRESSION || kind == AptObject_Fields.MUL_EXPRESSION || kind == AptObject_Fields.SL_EXPRESSION;
			
			if (!mayOverflow)
			{
				return ;
			}
			if (!isTypeInt(operand.Type) || !isTypeLong(expr.Type))
			{
				return ;
			}
			// A missing integral domain, or any bounds state other than may-be-out-of-bounds,
			// suppresses the report.
			AptIntegralDomain integralDomain = getAsIntegral(operand.Domain);
			if (integralDomain == null || integralDomain.getOutOfBounds() != AptIntegralDomain_Fields.MAY_BE_OUT_OF_BOUNDS)
			{
				return ;
			}
			IAuditMessage message = this.message(operand, "AuditPIOBCL.1", null);
			if (message != null)
			{
				// The cast to AptBinaryExpression relies on the kind check above, which has
				// already limited the operand to binary operators.
				RefactoringAutofixFactory.addCast(message, this.getAutoFixName(message), ((AptBinaryExpression) operand).LeftOperand, "long");
			}
		}
	}
	
	private static AptIntegralDomain getAsIntegral(AptValueDomain domain)
	{
		if (domain is AptNullableDomain)
		{
			return ((AptNullableDomain) domain).nullableAsIntegral();
		}
		return domain.asIntegral();
	}
	
	private static bool isTypeLong(AptType type)
	{
		if (type.isNullable())
		{
			// A nullable type is unwrapped through its first template parameter, so int? is
			// checked as int.
			type = (AptType) type.getTemplateParameters()[0];
		}
		int kind = type.Kind;
		return kind == AptObject_Fields.LONG_TYPE || kind == AptObject_Fields.ULONG_TYPE;
	}
	
	private static bool isTypeInt(AptType type)
	{
		if (type.isNullable())
		{
			type = (AptType) type.getTemplateParameters()[0];
		}
		int kind = type.Kind;
		return kind == AptObject_Fields.INT_TYPE || kind == AptObject_Fields.UINT_TYPE;
	}
}
}
