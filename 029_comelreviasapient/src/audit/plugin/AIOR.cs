/*
 * Reports array indexes that dataflow ranges show to be out of bounds, both for direct element
 * access and for indirect access through a pointer with a shift. Both visitors skip unreachable
 * code, pointer-typed bases and bases without an object domain, then pass each index and its
 * dimension number to processArrayAccess. That method reports a negative low end of the index
 * range. Otherwise it checks the index against the known length range if there is one, or else
 * against the static bounds of the compile-time type.
 */
using System;

using com.elrevia.sapient.apt;
using com.elrevia.sapient.audit.impl;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.util;

namespace com.elrevia.sapient.audit.plugin
{
	public class AIOR:AuditRuleImpl
	{
		public AIOR():base(CHECKER_MULTITHREADED_CORRECTNESS|CHECKER_BAD_PRACTICE)
		{
		}
		
		public override void  visitArrayAccessExpression(AptArrayAccessExpression expr)
		{
			if (!expr.Reachable)
			{
				return ;
			}
			
			AptExpression baseExpr = expr.Base;
			if (baseExpr.Type.Pointer)
			{
				return ;
			}
			
			AptValueDomain arrayDomain = baseExpr.Domain;
			if (!(arrayDomain is AptObjectDomain))
			{
				return ;
			}
			
			for (int i = 0; i < expr.Index.Length; i++)
			{
				processArrayAccess(expr, arrayDomain, expr.Index[i], i);
			}
		}
		
		public override void  visitIndirectExpression(AptIndirectExpression expr)
		{
			if (!expr.Reachable)
			{
				return ;
			}
			
			// A cast of an address-of is unwrapped so the bounds come from the array whose address
			// was taken; any other pointer expression is used as it is.
			AptExpression arrayExpr = getArrayExpression(expr.Pointer);
			
			if (arrayExpr.Type.Pointer)
			{
				return ;
			}
			AptExpression index = expr.Shift; 
			if (index == null)
			{
				return ;
			}
			
			AptValueDomain arrayDomain = arrayExpr.Domain;
			if (!(arrayDomain is AptObjectDomain))
			{
				return ;
			}
			
			processArrayAccess(expr, arrayDomain, index, 0);
		}
		
		private static AptExpression getArrayExpression(AptExpression baseExpr)
		{
			if (baseExpr.Kind == AptExpression_Fields.CAST_EXPRESSION)
			{
				AptExpression reference = ((AptCastExpression) baseExpr).Operand;
				if (reference.Kind == AptExpression_Fields.ADDRESS_OF)
				{
					return ((AptAddressOfExpression) reference).Reference;
				}
			}
			return baseExpr;
		}
		
		private void  processArrayAccess(AptExpression expr, AptValueDomain arrayDomain, AptExpression index, int i)
		{
			AptValueDomain indexDomain = index.Domain;
			// An empty integral domain has no bounds to compare, so it is skipped.
			if (indexDomain is AptIntegralDomain && !indexDomain.isEmpty())
			{
				AptIntegralDomain intdom = (AptIntegralDomain) indexDomain;
				long indexLo = intdom.LowValue;
				long indexHi = intdom.HighValue;
				
				if (indexLo < 0)
				{
					message(expr, "AuditAIOR.1", new System.Object[]{intdom});
				}
				else
				{
					AptIntegralDomain lenDom = ((AptObjectDomain) arrayDomain).arrayLengthDomain();
					
					if (lenDom != null)
					{
						long lenHi = lenDom.HighValue;
						// Compares with the highest possible length, so only indexes that overflow
						// every possible length are reported; length 10 with index range 10..12
						// triggers.
						if (indexLo >= lenHi)
						{
							message(expr, "AuditAIOR.1", (System.Object) null);
						}
					}
					else
					{
						AptType elementType = ((AptObjectDomain) arrayDomain).CompileTimeType;
						// Static bounds are used only when the type has more than i dimensions.
						if (elementType != null && elementType.NumberOfArrayDimensions > i)
						{
							// Delphi high bounds are inclusive and those of other languages
							// exclusive: with high bound 10, a low index of 10 is reported outside
							// Delphi, but in Delphi only 11 or more is. A range wholly below the
							// low bound is reported in both cases.
							if (expr.Language == AptObject_Fields.DELPHI_LANGUAGE)
							{
								if (indexLo > elementType.getHighArrayBound(i))
								{
									message(expr, "AuditAIOR.1", (System.Object) null);
								}
								else if (indexHi < elementType.getLowArrayBound(i))
								{
									message(expr, "AuditAIOR.1", (System.Object) null);
								}
							}
							else
							{
								if (indexLo >= elementType.getHighArrayBound(i))
								{
									message(expr, "AuditAIOR.1", (System.Object) null);
								}
								else if (indexHi < elementType.getLowArrayBound(i))
								{
									message(expr, "AuditAIOR.1", (System.Object) null);
								}
							}
						}
					}
				}
			}
		}
	}
}
