/*
 * Models a cast as a unary expression whose kind separates implicit casts from explicit ones. For
 * implicit casts most type queries fall through to the operand, while explicit casts report their
 * own type. Constant-ness, the referenced variable and structural equality are also decided here.
 */
namespace com.elrevia.sapient.internals.apt
{
	using System;
	using AptCastExpression = com.elrevia.sapient.apt.AptCastExpression;
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptVariable = com.elrevia.sapient.apt.AptVariable;
	using AptVisitor = com.elrevia.sapient.apt.AptVisitor;
	using AptIntegralDomain = com.elrevia.sapient.dataflow.values.AptIntegralDomain;

	public class AptCastExpressionImpl : AptUnaryExpressionImpl, com.elrevia.sapient.apt.AptCastExpression
	{
		public bool ImplicitCast
		{
			get
			{
				return kind == com.elrevia.sapient.apt.AptObject_Fields.IMPLICIT_CAST_EXPRESSION;
			}
		}

		public override com.elrevia.sapient.apt.AptType RuntimeType
		{
			get
			{
				// For an implicit cast, the operand's runtime type is reported. The exception is
				// C++ when the operand's integral domain is the constant zero: there the cast's
				// own runtime type from the base is kept, so an implicit cast of the literal 0
				// reports the cast type.
				if (kind == com.elrevia.sapient.apt.AptObject_Fields.IMPLICIT_CAST_EXPRESSION)
				{
					if (Language == com.elrevia.sapient.apt.AptObject_Fields.CPP_LANGUAGE && operand.Domain is AptIntegralDomain)
					{
						AptIntegralDomain d = (AptIntegralDomain) operand.Domain;
						if (d.HighValue == 0 && d.Constant)
						{
							return base.RuntimeType;
						}
					}
					return operand.RuntimeType;
				}
				else
				{
					return base.RuntimeType;
				}
			}
		}

		public override com.elrevia.sapient.apt.AptType DeclaredType
		{
			get
			{
				return ImplicitCast ? operand.Type : Type;
			}
		}

		public override com.elrevia.sapient.apt.AptVariable ReferencedVariable
		{
			get
			{
				// A cast to a builtin type yields no referenced variable; other casts pass through
				// the operand's variable.
				return type.BuitlinType ? null : Operand.ReferencedVariable;
			}
		}

		public override com.elrevia.sapient.apt.AptExpression ExpressionBeforeCast
		{
			get
			{
				return Operand;
			}
		}

		public override bool Constant
		{
			get
			{
				com.elrevia.sapient.apt.AptType castType = type;

				// A nullable cast type is unwrapped to its first template parameter, so a cast to
				// a nullable int is judged as a cast to int.
				if (castType.isNullable())
				{
					castType = (AptType) type.getTemplateParameters()[0];
				}

				return (castType.BuitlinType || castType.Kind == com.elrevia.sapient.apt.AptObject_Fields.ENUM_TYPE) && operand.Constant;
			}
		}

		public override void visit(com.elrevia.sapient.apt.AptVisitor visitor)
		{
			visitor.visitCastExpression(this);
		}

		public override bool Equals(object o)
		{
			if (o is AptCastExpressionImpl)
			{
				AptCastExpressionImpl toCompare = (AptCastExpressionImpl) o;
				// Unlike the inherited unary Equals, the cast type must also match.
				return kind == toCompare.kind && operand.Equals(toCompare.operand) && type.Equals(toCompare.type);
			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			return kind ^ operand.GetHashCode() ^ type.GetHashCode();
		}

		public AptCastExpressionImpl(int kind, object ast, com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression expr) : base(kind, ast, type, expr, false)
		{
		}

		/// <summary>
		/// Takes its AST from the operand and copies the operand's cached information, so the
		/// operand must be an AptObjectWithCachedComment or the cast throws.
		/// </summary>
		public AptCastExpressionImpl(com.elrevia.sapient.apt.AptType type, com.elrevia.sapient.apt.AptExpression expr) : this(145, expr.getUnderlyingObject(), type, expr)
		{
			copyInfo((AptObjectWithCachedComment) expr);
		}
	}
}
