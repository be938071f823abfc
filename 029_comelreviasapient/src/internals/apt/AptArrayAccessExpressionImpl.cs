/*
 * Represents an indexed array access as a node: a base expression plus an array of index
 * expressions. Visitors reach it through visitArrayAccessExpression, and its child walk covers the
 * base before each index in order.
 */
namespace com.elrevia.sapient.internals.apt
{
	using System;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptArrayAccessExpressionImpl : AptExpressionImpl, com.elrevia.sapient.apt.AptArrayAccessExpression
	{
		private com.elrevia.sapient.apt.AptExpression baseExpr;

		private com.elrevia.sapient.apt.AptExpression[] index;

		public com.elrevia.sapient.apt.AptExpression Base
		{
			get
			{
				return baseExpr;
			}
		}

		/// <summary>
		/// Reference returns the same stored base expression as Base.
		/// </summary>
		public com.elrevia.sapient.apt.AptExpression Reference
		{
			get
			{
				return baseExpr;
			}
		}

		public com.elrevia.sapient.apt.AptExpression[] Index
		{
			get
			{
				return index;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitArrayAccessExpression(this);
		}

		public override void visitChildren(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitExpression(baseExpr);
			// Index expressions are visited in array order after the base; the index array must be
			// non-null because its Length is read.
			for (int i = 0; i < index.Length; i++)
			{
				visitor.visitExpression(index[i]);
			}
		}

		public AptArrayAccessExpressionImpl(object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression baseExpr, com.elrevia.sapient.apt.AptExpression[] index) : base(102, ast, type)
		{
			this.baseExpr = baseExpr;
			this.index = index;
		}
	}
}
