/*
 * Checks method call arguments against what is known about the callee. For substring and indexOf
 * style calls on Java or C# strings, it first looks for suspicious argument patterns. Then, for
 * any method that has known-method info, either on itself or on a method it overrides, it compares
 * each argument's dataflow domain with the domain the parameter requires. Integral ranges are
 * reported when they lie wholly or partly outside the required range, and object domains are
 * reported through bit tests on their masks.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AVI:AuditRuleImpl
	{
		public AVI():base(CHECKER_MULTITHREADED_CORRECTNESS|CHECKER_BAD_PRACTICE)
		{
		}
		
        private void checkSubstringMethod(AptMethodCallExpression call)
		{
			AptExpression[] arguments = call.getArguments();
			if (arguments.Length != 2)
				return ;
			
			// Something.substring(i, end-start)
			AptExpression arg0 = arguments[0];
			AptExpression arg1 = arguments[1];
			// Matches substring(i, x - i), where the second argument subtracts the first; a
			// literal first argument is exempt. The early return keeps the range check below from
			// adding a second report.
			if (arg1.Kind == AptObject_Fields.SUB_EXPRESSION && arg0.Equals(((AptBinaryExpression) arg1).RightOperand) && !(arg0 is AptLiteralExpression))
			{
				message(call, "AuditAVI.5", (System.Object) null);
				return ;
			}
			AptIntegralDomain dom0 = arg0.Domain.asIntegral();
			AptIntegralDomain dom1 = arg1.Domain.asIntegral();
			
			// Reported when the whole second range lies below the first, for example a first
			// argument of 5..8 with a second of 0..3.
			if (dom1 != null && (dom0 != null && dom1.HighValue < dom0.LowValue))
			{
				message(call, "AuditAVI.6", (System.Object) null);
			}
		}
		
		private void  checkIndexOfMethod(AptMethodCallExpression call)
		{
			AptExpression[] arguments = call.getArguments();
			if (arguments.Length != 2)
				return ;
			
			AptExpression arg0 = arguments[0];
			AptExpression arg1 = arguments[1];
			// Reports a call whose arguments are an integral followed by a char, matched from
			// their runtime types.
			if (arg0.RuntimeType.Kind == AptType_Fields.INTEGRAL_TYPE && arg1.RuntimeType.Kind == AptType_Fields.CHAR_TYPE)
			{
				message(call, "AuditAVI.6", (System.Object) null);
			}
		}
		
		/// <summary>
		/// Falls back to the overridden methods in order and takes the first one that has known
		/// info.
		/// </summary>
		private static IKnownMethod getAnyKnownInfo(AptMethod method)
		{
			IKnownMethod km = method.KnownInfo;
			if (km != null)
				return km;
			AptMethod[] mms = method.getOverridden();
			for (int i = 0; i < mms.Length; i++)
			{
				km = mms[i].KnownInfo;
				if (km != null)
					return km;
			}
			
			return null;
		}
		
		public override void  visitMethodCallExpression(AptMethodCallExpression expr)
		{
			if (!expr.Reachable)
			{
				return ;
			}
			
			AptMethod method = expr.Method;
			if (method == null)
			{
				return ;
			}
			
			String qname = method.QualifiedName;
			if (method.Language == AptElement_Fields.LANGUAGE_JAVA)
			{
				if ("java.lang.String.substring".Equals(qname))
				{
					checkSubstringMethod(expr);
				}
				else if ("java.lang.String.indexOf".Equals(qname) || "java.lang.String.lastIndexOf".Equals(qname))
				{
					checkIndexOfMethod(expr);
				}
			}
			else
			{
				// Methods in any language other than Java are matched by the C# string names.
				if ("string.Substring".Equals(qname))
				{
					checkSubstringMethod(expr);
				}
				else if ("string.IndexOf".Equals(qname) || "string.LastIndexOf".Equals(qname))
				{
					checkIndexOfMethod(expr);
				}
			}
			
			com.elrevia.sapient.dataflow.IKnownMethod kma = getAnyKnownInfo(method);
			if (kma == null)
			{
				return ;
			}
			
			AptExpression[] args = expr.getArguments();
			for (int i = 0; i < args.Length; i++)
			{
				AptValueDomain given = args[i].Domain;
				// Argument i is paired with the required domain of parameter i.
				AptValueDomain req = kma.getParameterValue(i);
				if (given is AptIntegralDomain && req is AptIntegralDomain)
				{
					// Disjoint ranges give AVI.1; for example, a required 0..10 with a given
					// 20..30 has the required high end below the given low end.
					if (((AptIntegralDomain) req).HighValue < ((AptIntegralDomain) given).LowValue || ((AptIntegralDomain) req).LowValue > ((AptIntegralDomain) given).HighValue)
					{
						message(expr, "AuditAVI.1", new System.Object[]{i, method, given, req});
					}
					else if (((AptIntegralDomain) req).HighValue < ((AptIntegralDomain) given).HighValue || (((AptIntegralDomain) req).LowValue > ((AptIntegralDomain) given).LowValue && ((AptIntegralDomain) given).LowValue > - 128))
					{
						message(expr, "AuditAVI.2", new System.Object[]{i, method, given, req});
					}
				}
				else if (given is AptObjectDomain && req is AptObjectDomain)
				{
					int reqMask = ((AptObjectDomain) req).getMask();
					if ((reqMask & 4) == 0)
					{
						int givenMask = ((AptObjectDomain) given).getMask();
						if ((givenMask & 8) == 0)
						{
							message(expr, "AuditAVI.3", new System.Object[]{i, method});
						}
						else if ((givenMask & 1) != 0)
						{
							message(expr, "AuditAVI.4", new System.Object[]{i, method});
						}
					}
				}
			}
		}
	}
}
