/*
 * Specializes binary expressions for assignments, deciding whether writing to the left operand
 * counts as a side effect outside the current method.
 */
namespace com.elrevia.sapient.internals.apt
{
	using AptAssignmentExpression = com.elrevia.sapient.apt.AptAssignmentExpression;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AptVariableAccessExpression = com.elrevia.sapient.apt.AptVariableAccessExpression;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;

	public class AptAssignmentExpressionImpl : AptBinaryExpressionImpl, com.elrevia.sapient.apt.AptAssignmentExpression
	{
		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitAssignmentExpression(this);
		}

		/// <summary>
		/// Decides by the kind code of the left operand. For kind 141, an OUTPUT or BY_REF flag
		/// makes it a side effect; otherwise only a variable declared in another method counts. For
		/// kind 140, a static variable or one declared elsewhere counts. Every other left kind is
		/// treated as a side effect.
		/// </summary>
		public override bool hasSideEffect()
		{
			com.elrevia.sapient.apt.AptExpression left = LeftOperand;
			int op = left.Kind;
			if (op == 141)
			{
				if (((AptExpressionImpl) left).areBitsSet(OUTPUT) || ((AptExpressionImpl) left).areBitsSet(BY_REF))
				{
					return true;
				}
				else
				{
					com.elrevia.sapient.apt.AptVariable var = ((com.elrevia.sapient.apt.AptVariableAccessExpression) left).Variable;

					// A null variable means no side effect is reported.
					return var != null && var.DeclaringMethod != DeclaringMethod;
				}
			}
			else if (op == 140)
			{
				com.elrevia.sapient.apt.AptVariable var = ((com.elrevia.sapient.apt.AptVariableAccessExpression) left).Variable;
				return var != null && (var.Static || var.DeclaringMethod != DeclaringMethod);
			}
			else
			{
				return true;
			}
		}

		public AptAssignmentExpressionImpl(int kind, object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression dst, com.elrevia.sapient.apt.AptExpression src, bool isChecked) : base(kind, ast, type, dst, src, isChecked)
		{
		}
	}
}
