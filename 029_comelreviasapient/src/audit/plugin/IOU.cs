namespace com.elrevia.sapient.audit.plugin
{
	using com.elrevia.sapient.apt;
	using com.elrevia.sapient.audit.impl;
	using com.elrevia.sapient.dataflow.values;
	
	/// <auditrule>
	///   <name>Integer overflow</name>
	///   <abbreviation>IOU</abbreviation>
	///   <group>Design</group>
	///   <appliesto>Unary and Binary expressions with numeric operands.</appliesto>
	///   <category>Numeric</category>
	/// 
	///   <description>
	/// 	Reports all expressions with integer overflow.
	///   </description>
	/// 
	///   <tutorial id="AuditIOU.tut"/>
	/// </auditrule>
	public class IOU:AuditRuleImpl
	{
		public IOU():base(EXPRESSION_GRP | DATAFLOW_REQ)
		{
		}
		
		/// <summary>
		/// 	Checks the binary expression in the code.
		/// </summary>
		/// <param name="expr">Expression which is being checked by this audit rule.</param>
		public override void  visitBinaryExpression(AptBinaryExpression expr)
		{
			// Only the innermost overflowing expression is reported; an operand that already
			// overflows would make its parent overflow too.
			if (integerOverflow(expr)
						&& !integerOverflow(expr.LeftOperand)
						&& !integerOverflow(expr.RightOperand))
			{
				message(expr, "AuditIOU.1", null);
			}
		}
		
		/// <summary>
		/// 	Checks the unary expression in the code.
		/// </summary>
		/// <param name="expr">Expression which is being checked by this audit rule.</param>
		public override void  visitUnaryExpression(AptUnaryExpression expr)
		{
			if (integerOverflow(expr)
						&& !integerOverflow(expr.Operand))
			{
				message(expr, "AuditIOU.1", null);
			}
		}
		
		/// <summary>
		/// Uses the dataflow value domain; nullable integers are unwrapped first. Only overflow
		/// beyond the upper bound counts, never below the lower.
		/// </summary>
		private static bool integerOverflow(AptExpression expr)
		{
			AptValueDomain domain = expr.Domain;
			AptIntegralDomain asi;
			if (domain is AptNullableDomain)
				asi = ((AptNullableDomain) domain).nullableAsIntegral();
			else
				asi = domain.asIntegral();
			
			if (asi != null)
			{
				if (asi.getOutOfBounds() == AptIntegralDomain_Fields.IS_OUT_OF_BOUNDS)
					return true;
			}			
			return false;
		}		
	}
}
