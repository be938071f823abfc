/*
 * Base node for one-operand expressions, also extended by casts. It stores the operand, reports a
 * side effect only for increments and decrements, and defines structural equality over kind and
 * operand.
 */
namespace com.elrevia.sapient.internals.apt
{
	using System;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptUnaryExpression = com.elrevia.sapient.apt.AptUnaryExpression;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptUnaryExpressionImpl : AptExpressionImpl, com.elrevia.sapient.apt.AptUnaryExpression
	{
		protected internal com.elrevia.sapient.apt.AptExpression operand;

		public com.elrevia.sapient.apt.AptExpression Operand
		{
			get
			{
				return operand;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitUnaryExpression(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitExpression(operand);
		}

		/// <summary>
		/// Only the four pre- and post-increment and decrement kinds change state; every other
		/// unary kind returns false.
		/// </summary>
		public override bool hasSideEffect()
		{
			return kind == com.elrevia.sapient.apt.AptObject_Fields.PRE_INC_EXPRESSION || kind == com.elrevia.sapient.apt.AptObject_Fields.PRE_DEC_EXPRESSION || kind == com.elrevia.sapient.apt.AptObject_Fields.POST_INC_EXPRESSION || kind == com.elrevia.sapient.apt.AptObject_Fields.POST_DEC_EXPRESSION;
		}

		public AptUnaryExpressionImpl(int kind, object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression operand, bool isChecked) : base(kind, ast, type)
		{
			this.operand = operand;
			// When isChecked is true, bit 64 is set in the inherited mask, as in the binary
			// expression constructor; casts always pass false.
			if (isChecked)
			{
				this.mask |= 64;
			}
		}

		public override bool Equals(object o)
		{
			// Any AptUnaryExpression with the same kind and an equal operand matches; the type is
			// not compared here.
			if (o is AptUnaryExpression)
			{
				AptUnaryExpression toCompare = (AptUnaryExpression) o;
				return kind == toCompare.Kind && operand.Equals(toCompare.Operand);
			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			return kind ^ operand.GetHashCode();
		}
	}
}
