/*
 * Reports binary operations whose result equals one operand, and self-assignments, using the
 * operands' value domains from dataflow. visitBinaryExpression hands each binary expression to
 * checkBinaryOperation, which chooses a test by expression kind.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
namespace com.elrevia.sapient.audit.plugin
{
	public class ONE : AuditRuleImpl
	{
		public ONE() : base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		private void checkBinaryOperation(AptExpression expr, AptExpression left, AptExpression right)
		{
			AptValueDomain domain = expr.Domain;
			AptValueDomain leftDomain = left.Domain;
			AptValueDomain rightDomain = right.Domain;
			// Skipped when the result domain is known to be zero, or when either operand is a
			// constant.
			if (domain == null || !Util.isZero(domain))
			{
				if (!left.Constant && !right.Constant)
				{
					int kind = expr.Kind;
					switch (kind)
					{
					case AptObject_Fields.ASSIGNMENT_ADD_EXPRESSION:
					case AptObject_Fields.ADD_EXPRESSION:
						if (Util.isZero(leftDomain) || Util.isZero(rightDomain))
						{
							object[] args = new object[2];
							args[0] = AptObject_Fields.ADD_EXPRESSION;
							// args[1] names the neutral operand: 1 when the left side is zero,
							// else 2.
							args[1] = ((!Util.isZero(leftDomain)) ? 2 : 1);
							this.message(expr, "AuditONE.1", args);
						}
						return;
					case AptObject_Fields.ASSIGNMENT_SUB_EXPRESSION:
					case AptObject_Fields.SUB_EXPRESSION:
						if (Util.isZero(rightDomain))
						{
							object[] args = new object[]
							{
								AptObject_Fields.SUB_EXPRESSION
							};
							this.message(expr, "AuditONE.1", args);
						}
						return;
					// Shift and bitwise compound assignments are never reported.
					case AptObject_Fields.ASSIGNMENT_SL_EXPRESSION:
					case AptObject_Fields.ASSIGNMENT_SR_EXPRESSION:
					case AptObject_Fields.ASSIGNMENT_BSR_EXPRESSION:
					case AptObject_Fields.ASSIGNMENT_BAND_EXPRESSION:
					case AptObject_Fields.ASSIGNMENT_BXOR_EXPRESSION:
					case AptObject_Fields.ASSIGNMENT_BOR_EXPRESSION:
						return;
					case AptObject_Fields.ASSIGNMENT_MUL_EXPRESSION:
					case AptObject_Fields.MUL_EXPRESSION:
						if (Util.isOne(leftDomain) || Util.isOne(rightDomain))
						{
							object[] args = new object[2];
							args[0] = AptObject_Fields.MUL_EXPRESSION;
							args[1] = ((!Util.isOne(leftDomain)) ? 2 : 1);
							this.message(expr, "AuditONE.1", args);
						}
						return;
					case AptObject_Fields.ASSIGNMENT_DIV_EXPRESSION:
					case AptObject_Fields.DIV_EXPRESSION:
					case AptObject_Fields.INT_DIV_EXPRESSION:
						if (Util.isOne(rightDomain))
						{
							object[] args = new object[]
							{
								AptObject_Fields.DIV_EXPRESSION
							};
							this.message(expr, "AuditONE.1", args);
						}
						return;
					case AptObject_Fields.ASSIGNMENT_MOD_EXPRESSION:
					case AptObject_Fields.MOD_EXPRESSION:
						AptIntegralDomain leftIntegral = ONE.getIntegralDomain(leftDomain);
						AptIntegralDomain rightIntegral = ONE.getIntegralDomain(rightDomain);
						// Reported when every left value is strictly smaller in magnitude than
						// every right value, so the remainder equals the left operand. Example:
						// left [0,3] with right [5,9] gives 3 < 5 and 0 > -5, so it is reported.
						// Left [-2,3] with right [-9,-5] gives -3 > -5 and -2 > -5, so it is also
						// reported.
						if (leftIntegral != null && rightIntegral != null && !leftIntegral.isEmpty() && !rightIntegral.isEmpty() && ((rightIntegral.LowValue > 0L && leftIntegral.HighValue < rightIntegral.LowValue && leftIntegral.LowValue > -rightIntegral.LowValue) || (rightIntegral.HighValue < 0L && (-leftIntegral.HighValue > rightIntegral.HighValue && leftIntegral.LowValue > rightIntegral.HighValue))))
						{
							object[] args = new object[]
							{
								leftIntegral,
								rightIntegral
							};
							this.message(expr, "AuditONE.1", args);
						}
						return;
					case AptObject_Fields.ASSIGNMENT_EXPRESSION:
						AptVariable referencedVariable = left.ReferencedVariable;
						// Self-assignment counts only when both sides name the same variable with
						// no qualifier or through this, so assignments between fields of different
						// objects are not reported.
						if (referencedVariable != null && referencedVariable == right.ReferencedVariable && ONE.isThisReference(left) && ONE.isThisReference(right))
						{
							object[] args = new object[]
							{
								referencedVariable.Name
							};
							this.message(expr, "AuditONE.2", args);
						}
						return;
					}
				}
			}
		}
		private static AptIntegralDomain getIntegralDomain(AptValueDomain val)
		{
			// Unwraps a nullable domain that may be non-null to its value domain; returns null
			// when no integral domain results.
			if (val is AptNullableDomain && ((AptNullableDomain)val).mayBeNonNull())
			{
				val = ((AptNullableDomain)val).ValDomain;
			}
			if (val is AptIntegralDomain)
			{
				return (AptIntegralDomain)val;
			}
			return null;
		}
		public override void visitBinaryExpression(AptBinaryExpression expr)
		{
			this.checkBinaryOperation(expr, expr.LeftOperand, expr.RightOperand);
		}

		private static bool isThisReference(AptExpression expr)
		{
			if (!(expr is AptVariableAccessExpression))
			{
				return false;
			}
			AptExpression reference = ((AptVariableAccessExpression)expr).Reference;
			return reference == null || reference.Kind == AptObject_Fields.THIS_EXPRESSION;
		}
	}
}
