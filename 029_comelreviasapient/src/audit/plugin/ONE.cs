using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
namespace com.elrevia.sapient.audit.plugin
{
	/// <summary>
	/// Reports binary operations with no effect, such as adding zero, multiplying by one, a
	/// remainder that leaves the value unchanged, or assigning a field to itself.
	/// </summary>
	public class ONE : AuditRuleImpl
	{
		public ONE() : base(4098)
		{
		}
		private void checkBinaryOperation(AptExpression expr, AptExpression left, AptExpression right)
		{
			AptValueDomain domain = expr.Domain;
			AptValueDomain domain2 = left.Domain;
			AptValueDomain domain3 = right.Domain;
			// An expression already known to be zero is skipped, as are operations that have a
			// constant operand.
			if (domain == null || !Util.isZero(domain))
			{
				if (!left.Constant && !right.Constant)
				{
					int kind = expr.Kind;
					switch (kind)
					{
					case 107:
					case 118:
						if (Util.isZero(domain2) || Util.isZero(domain3))
						{
							object[] array = new object[2];
							array[0] = 118;
							// The second argument tells which operand is the neutral one: 1 for
							// the left, 2 for the right.
							array[1] = ((!Util.isZero(domain2)) ? 2 : 1);
							this.message(expr, "AuditONE.1", array);
						}
						return;
					case 108:
					case 119:
						if (Util.isZero(domain3))
						{
							object[] array = new object[]
							{
								119
							};
							this.message(expr, "AuditONE.1", array);
						}
						return;
					case 109:
					case 110:
					case 111:
					case 112:
					case 113:
					case 114:
						return;
					case 104:
					case 115:
						if (Util.isOne(domain2) || Util.isOne(domain3))
						{
							object[] array = new object[2];
							array[0] = 115;
							array[1] = ((!Util.isOne(domain2)) ? 2 : 1);
							this.message(expr, "AuditONE.1", array);
						}
						return;
					case 105:
					case 116:
					case 168:
						if (Util.isOne(domain3))
						{
							object[] array = new object[]
							{
								116
							};
							this.message(expr, "AuditONE.1", array);
						}
						return;
					case 106:
					case 117:
						AptIntegralDomain integralDomain = ONE.getIntegralDomain(domain2);
						AptIntegralDomain integralDomain2 = ONE.getIntegralDomain(domain3);
						// Flags x % y when every x has a smaller magnitude than every y. For
						// example, x in [-2,3] with y in [5,9] always gives back x.
						if (integralDomain != null && integralDomain2 != null && !integralDomain.isEmpty() && !integralDomain2.isEmpty() && ((integralDomain2.LowValue > 0L && integralDomain.HighValue < integralDomain2.LowValue && integralDomain.LowValue > -integralDomain2.LowValue) || (integralDomain2.HighValue < 0L && (-integralDomain.HighValue > integralDomain2.HighValue && integralDomain.LowValue > integralDomain2.HighValue))))
						{
							object[] array = new object[]
							{
								integralDomain,
								integralDomain2
							};
							this.message(expr, "AuditONE.1", array);
						}
						return;
					case 103:
						AptVariable referencedVariable = left.ReferencedVariable;
						// Only a field compared with itself through an implicit "this" or an
						// explicit kind-143 "this" reference counts.
						if (referencedVariable != null && referencedVariable == right.ReferencedVariable && ONE.isThisReference(left) && ONE.isThisReference(right))
						{
							object[] array = new object[]
							{
								referencedVariable.Name
							};
							this.message(expr, "AuditONE.2", array);
						}
						return;
					}
				}
			}
		}
		private static AptIntegralDomain getIntegralDomain(AptValueDomain val)
		{
			// A nullable value that may be non-null is unwrapped to its value domain, so its
			// integer range can be checked.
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
			return reference == null || reference.Kind == 143;
		}
	}
}
