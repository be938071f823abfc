/*
 * Reports explicit downcasts guarded by a condition that compares a method call on the cast
 * operand with a constant, when the overrider returning that constant is declared in a class not
 * derived from the cast type. visitCastExpression walks outward through enclosing then-branches
 * and switch groups, and getQualificator maps each compared constant to an overrider's declaring
 * class. The first report ends the walk.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.core.plugin.audit;

namespace com.elrevia.sapient.audit.plugin
{
	
	/// <summary> DUCOCRV: downcasting using condition on values or references.</summary>
	public class DUCOCRV : AuditRuleImpl
	{
		/// <summary> Creates an instance of DUCOCRV.</summary>
		public DUCOCRV() : base(AuditRuleConstraint.PERSISTENT_SCOPE)
		{
		}
		
		static private AptDeclaration returnsDeclaration(AptMethod method)
		{
			AptExpression expr = Util.getReturnExpression(method);
			if ((expr != null) && (expr.Constant))
				return expr.ExpressionBeforeCast.ReferencedDeclaration;
			else
				return null;
		}
		
		static private AptClass getQualificator(AptExpression qualifier, AptExpression expr, AptDeclaration enumConstant)
		{
			AptMethod met = null;
			if (qualifier is AptMethodCallExpression)
			{
				AptMethodCallExpression mc = (AptMethodCallExpression) qualifier;
				// Only calls made directly on the cast operand are considered, as in o.kind() == K
				// for a cast of o.
				if (!expr.Equals(mc.Target))
					return null;
				met = mc.Method;
				if (met != null)
				{
					AptMethod[] methods = met.getOverriders();
					int i = methods.Length;
					while ((--i) >= 0)
					{
						AptDeclaration d = returnsDeclaration(methods[i]);
						if (d == enumConstant)
							return methods[i].DeclaringClass;
					}
				}
			}
			return null;
		}
		
		public override void  visitCastExpression(AptCastExpression expr)
		{
			if (expr.ImplicitCast)
				return ;
			AptExpression qualifier = expr.Operand;
			AptClass castedtype = expr.Type.ReferencedClass;
			if (castedtype == null)
				return ;
			AptObject ancestor = expr;
			AptObject lower = ancestor;
			while ((ancestor = ancestor.getParent()) != null)
			{
				if (ancestor is AptIfStatement)
				{
					AptIfStatement ifs = (AptIfStatement) ancestor;
					// A cast in the else branch or in the condition itself is not guarded by this
					// test, so the walk just continues outward.
					if (lower == ifs.ThenStatement)
					{
						AptExpression cond = ifs.Condition;
						if (cond.Kind == AptObject_Fields.EQ_EXPRESSION)
						{
							AptBinaryExpression ab = (AptBinaryExpression) cond;
							AptExpression left = ab.LeftOperand;
							AptExpression right = ab.RightOperand;
							
							AptDeclaration enumConstant;
							AptExpression expr2;
							if (left.Constant)
							{
								enumConstant = left.ReferencedDeclaration;
								expr2 = right;
							}
							else
							{
								enumConstant = right.ReferencedDeclaration;
								expr2 = left;
							}
							
							if (enumConstant != null)
							{
								AptClass qualificator = getQualificator(expr2, qualifier, enumConstant);
								// Example: if (o.kind() == Kind.A) ((B) o), with the overrider
								// returning Kind.A declared in C and C not derived from B, reports
								// the cast and cites the if with C.
								if ((qualificator != null) && (!qualificator.isDerivedFrom(castedtype)))
								{
									IAuditMessage msg = message(expr, "AuditDUCOCRV.1", new object[]{castedtype});
									if (msg != null)
										message(msg, ifs, "AuditDUCOCRV.2", new object[]{qualificator});
									return ;
								}
							}
						}
					}
				}
				else if (ancestor is AptSwitchGroup)
				{
					AptSwitchGroup da = (AptSwitchGroup) ancestor;
					AptSwitchStatement sw = (AptSwitchStatement) da.getParent();
					AptExpression expr2 = sw.Selector;
					AptCaseLabel[] cls = da.CaseLabels;
					AptClass qualificator = null;
					AptExpression problem = null;
					// Default labels are skipped. A label without a declaration, without a
					// matching overrider, or mapping to a class derived from the cast type ends
					// the check silently.
					for (int i = 0; i < cls.Length; i++)
					{
						AptExpression ex = cls[i].Condition;
						if (ex == null)
							continue;
						AptDeclaration enumConstant = ex.ReferencedDeclaration;
						if (enumConstant != null)
						{
							qualificator = getQualificator(expr2, qualifier, enumConstant);
							if (qualificator == null)
								return ;
							if (!qualificator.isDerivedFrom(castedtype))
							{
								problem = ex;
								continue;
							}
							return ;
						}
						return ;
					}
					// This is non-null only if every checked label was incompatible, and problem
					// holds the last such label. With only default labels the walk goes on.
					if (qualificator != null)
					{
						IAuditMessage msg = message(expr, "AuditDUCOCRV.1", new object[]{castedtype});
						if (msg != null)
							message(msg, problem, "AuditDUCOCRV.2", new object[]{qualificator});
						return ;
					}
				}
				lower = ancestor;
			}
		}
	}
}
