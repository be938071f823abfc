/*
 * Represents an 'as' style expression node that wraps an operand and a target type, and visitors
 * see it as an instanceof expression. Its constant-ness follows the operand, and equality and
 * hashing are structural over kind, operand and type.
 */
namespace com.elrevia.sapient.internals.apt
{
	using System;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptInstanceofExpression = com.elrevia.sapient.apt.AptInstanceofExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptAsExpressionImpl : AptExpressionImpl, com.elrevia.sapient.apt.AptInstanceofExpression
	{
		private com.elrevia.sapient.apt.AptExpression expr;

		/// <summary>
		/// The checked type is the node's own type field, the one passed to the constructor.
		/// </summary>
		public com.elrevia.sapient.apt.AptType CheckedType
		{
			get
			{
				return type;
			}
		}

		public com.elrevia.sapient.apt.AptExpression Expression
		{
			get
			{
				return expr;
			}
		}

		public override bool Constant
		{
			get
			{
				return expr.Constant;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitInstanceofExpression(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitExpression(expr);
		}

		public AptAsExpressionImpl(object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression expr) : base(124, ast, type)
		{
			this.expr = expr;
		}

		public override bool Equals(object o)
		{
			// Only another AptAsExpressionImpl can compare equal; kind, operand and type must all
			// match.
			if (o is AptAsExpressionImpl)
			{
				AptAsExpressionImpl a = (AptAsExpressionImpl) o;
				return a.kind == kind && expr.Equals(a.expr) && type.Equals(a.type);
			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			// XORs the same three parts that Equals compares, so nodes that compare equal hash
			// alike.
			return kind ^ type.GetHashCode() ^ expr.GetHashCode();
		}
	}
}
