/*
 * Base node for two-operand expressions, also extended by assignment. It treats the expression as
 * constant only when both operands are constant, walks the left operand before the right, and
 * defines equality by kind and operands.
 */
namespace com.elrevia.sapient.internals.apt
{
	using System;
	using AptBinaryExpression = com.elrevia.sapient.apt.AptBinaryExpression;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptObject = com.elrevia.sapient.apt.AptObject;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptBinaryExpressionImpl : AptExpressionImpl, com.elrevia.sapient.apt.AptBinaryExpression
	{
		private com.elrevia.sapient.apt.AptExpression left;

		private com.elrevia.sapient.apt.AptExpression right;

		public com.elrevia.sapient.apt.AptExpression LeftOperand
		{
			get
			{
				return left;
			}
		}

		public com.elrevia.sapient.apt.AptExpression RightOperand
		{
			get
			{
				return right;
			}
		}

		public override bool Constant
		{
			get
			{
				return left.Constant && right.Constant;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitBinaryExpression(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitExpression(left);
			visitor.visitExpression(right);
		}

		public AptBinaryExpressionImpl(int kind, object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression left, com.elrevia.sapient.apt.AptExpression right, bool isChecked) : base(kind, ast, type)
		{
			this.left = left;
			this.right = right;
			if (isChecked)
			{
				// When isChecked is true, bit 64 is set in the inherited mask; assignment passes
				// its flag through unchanged.
				this.mask |= 64;
			}
		}

		public override bool Equals(object o)
		{
			// Accepts any AptBinaryExpression, not only this class, and ignores the result type:
			// two nodes with the same kind and equal operands but different types compare equal.
			if (o is AptBinaryExpression)
			{
				AptBinaryExpression toCompare = (AptBinaryExpression) o;
				return kind == toCompare.Kind && left.Equals(toCompare.LeftOperand) && right.Equals(toCompare.RightOperand);
			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			// XORs kind and operand hashes, matching the fields Equals compares.
			return kind ^ left.GetHashCode() ^ right.GetHashCode();
		}
	}
}
