/*
 * Decides whether an expression that refers to a variable is one that changes it, and returns the
 * enclosing expression that makes the change. getChanger climbs from the reference to its parent,
 * stepping over an array access. It accepts a method call when the argument is passed by
 * reference, or an operator of a changing kind whose first operand is the reference. The kind
 * tests and operand helper it relies on are exposed as static methods, and the class cannot be
 * instantiated.
 */
namespace com.elrevia.refactoring.plugins.util.sci
{
	
	using System;
	using SciExpression = Elrevia.SCI.SciExpression;
	using SciExpressionKind = Elrevia.SCI.SciExpressionKind;
	using SciLanguageHelper = Elrevia.SCI.SciLanguageHelper;
	using SciParameterPassingMode = Elrevia.SCI.SciParameterPassingMode;

	public class ChangeMatcher
	{
		private ChangeMatcher()
		{
		}
		
		/// <summary>
		/// Returns null when there is no parent, or when the parent is a field access. For a[i] = 3
		/// with the reference a, the array access a[i] stands in for the name, and the assignment
		/// is returned because a[i] is its first operand. In b = a the reference is not first, so
		/// the result is null.
		/// </summary>
		public static SciExpression getChanger(SciExpression refExpr)
		{
			SciExpression parent = refExpr.Parent;
			if (parent == null)
			{
				return null;
			}
			SciExpression name;
			if (parent.Kind == SciExpressionKind.ARRAY_ACCESS)
			{
				name = parent;
				parent = name.Parent;
				if (parent == null)
				{
					return null;
				}
			}
			else
			{
				name = refExpr;
			}
			if (parent.Kind == SciExpressionKind.FIELD_ACCESS)
			{
				return null;
			}
			else if (parent.Kind == SciExpressionKind.METHOD_INVOCATION)
			{
				SciLanguageHelper langHelper = refExpr.Project.GetLanguageHelper();
				// Arguments passed BY_REF or BY_REF_RESULT make the call itself the changer; other
				// modes fall through to the operator test.
				SciParameterPassingMode param_pass_mode = langHelper.GetParameterPassingMode(refExpr);
				switch (param_pass_mode)
				{
					case SciParameterPassingMode.BY_REF:
					case SciParameterPassingMode.BY_REF_RESULT:
						return parent;
						
					default: 
						break;
					
				}
			}
			
			// Only the first operand counts as changed, so the name must equal it.
			if (isChanger(parent))
			{
				SciExpression first = getFirstOperand(parent);
				if (name.Equals(first))
					return parent;
			}
			return null;
		}
		
		
		///<summary>checks if expr is L value</summary>
		public static bool isExpressionLValue(SciExpression expr)
		{
			switch (expr.Kind)
			{
				
				case SciExpressionKind.UNARY_ASN: 
				case SciExpressionKind.POSTFIX_ASN: 
				case SciExpressionKind.B_ASN: 
				case SciExpressionKind.N_ASN: 
				case SciExpressionKind.X_ASN: 
				case SciExpressionKind.A_ASN: 
				case SciExpressionKind.ARRAY_ACCESS: 
					return true;
				
				default: 
					return false;
				
			}
		}
		
		///<summary>checks if expr or parent(expr) expression is an Changery expression</summary>
		public static bool isExpressionChanging(SciExpression refExpr)
		{
			return getChanger(refExpr) != null;
		}
		
		/// <summary>
		/// Binary, assignment, unary and postfix kinds are listed.
		/// </summary>
		public static bool isChanger(SciExpression ex)
		{
			return isChanger(ex.Kind);
		}
		
		public static bool isChanger(SciExpressionKind expressionKind)
		{
			switch (expressionKind)
			{
				
				case SciExpressionKind.ASN: 
				case SciExpressionKind.ADD: 
				case SciExpressionKind.SUB: 
				case SciExpressionKind.MUL: 
				case SciExpressionKind.DIV: 
				case SciExpressionKind.MOD: 
				case SciExpressionKind.SHL: 
				case SciExpressionKind.SHR: 
				case SciExpressionKind.USR: 
				case SciExpressionKind.AND: 
				case SciExpressionKind.OR: 
				case SciExpressionKind.XOR: 
				case SciExpressionKind.UNARY_ASN: 
				case SciExpressionKind.POSTFIX_ASN: 
				case SciExpressionKind.B_ASN: 
				case SciExpressionKind.N_ASN: 
				case SciExpressionKind.X_ASN: 
				case SciExpressionKind.A_ASN: 
					return true;
				
				default: 
					return false;
				
			}
		}
		
		/// <summary>
		/// Null for a null expression or for one with no operands.
		/// </summary>
		public static SciExpression getFirstOperand(SciExpression expr)
		{
			if (expr != null)
			{
				System.Collections.IEnumerator en = expr.Operands.GetEnumerator();
				if (en.MoveNext())
				{
					return (SciExpression) en.Current;
				}
			}
			return null;
		}
	}
}
