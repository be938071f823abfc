/*
 * Represents a runtime type test of an expression against a type; the result is typed as boolean
 * and is never constant. Only the tested expression is visited as a child, not the checked type.
 * Equality is structural: two nodes are equal when kind, expression and type all match, and the
 * hash code mixes the same three values.
 */
using System;

using AptExpression = com.elrevia.sapient.apt.AptExpression;
using AptInstanceofExpression = com.elrevia.sapient.apt.AptInstanceofExpression;
using AptType = com.elrevia.sapient.apt.AptType;
using AptVisitor = com.elrevia.sapient.apt.AptVisitor;
								
namespace com.elrevia.sapient.internals.apt
{				
	public class AptInstanceofExpressionImpl:AptExpressionImpl, AptInstanceofExpression
	{
		private AptType type;
		private AptExpression expr;
		
		public AptType CheckedType
		{
			get
			{
				return type;
			}
			
		}
		public AptExpression Expression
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
				return false;
			}
			
		}
		
		public override void  visit(AptVisitor visitor)
		{
			visitor.visitInstanceofExpression(this);
		}
		
		public override void  visitChildren(AptVisitor visitor)
		{
			visitor.visitExpression(expr);
		}
		
		/// <summary>
		/// The kind code comes from the caller, while the result type is always the shared boolean
		/// type.
		/// </summary>
		public AptInstanceofExpressionImpl(int code, System.Object ast, AptType type, AptExpression expr):base(code, ast, AptTypeImpl.Boolean)
		{
			this.expr = expr;
			this.type = type;
		}
		
		public  override bool Equals(System.Object o)
		{
			if (o is AptInstanceofExpressionImpl)
			{
				AptInstanceofExpressionImpl a = (AptInstanceofExpressionImpl) o;
				return a.kind == this.kind && expr.Equals(a.expr) && type.Equals(a.type);
			}
			else
				return false;
		}
		
		public  override int GetHashCode()
		{
			return kind ^ type.GetHashCode() ^ expr.GetHashCode();
		}
	}
}
