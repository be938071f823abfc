/*
 * Represents a range between a low bound expression and a high bound expression, with a type
 * supplied by the caller. visitChildren visits the low bound and then the high bound, passing each
 * to the visitor's expression hook without a null check.
 */
using System;

using AptKinds = com.elrevia.sapient.apt.AptKinds;
using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptRangeExpression = com.elrevia.sapient.apt.AptRangeExpression;
using AptType = com.elrevia.sapient.apt.AptType;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

namespace com.elrevia.sapient.internals.apt
{				
	public class AptRangeExpressionImpl:AptExpressionImpl, AptRangeExpression
	{
		private AptExpression low;
		private AptExpression high;
		
		public AptExpression LowExpression
		{
			get
			{
				return low;
			}
			
		}
		public AptExpression HighExpression
		{
			get
			{
				return high;
			}
			
		}

		public override void visit(AptVisitor visitor)
		{
			visitor.visitRangeExpression(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(low);
			visitor.visitExpression(high);
		}
		
		/// <summary>
		/// The kind is fixed to AptRangeExpression, and the type is passed through to the base
		/// expression.
		/// </summary>
		public AptRangeExpressionImpl(System.Object ast, AptType type, AptExpression low, AptExpression high):base(AptKinds.AptRangeExpression, ast, type)
		{
			this.low = low;
			this.high = high;
		}
	}
}
