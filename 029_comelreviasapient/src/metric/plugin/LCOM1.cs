using System;
using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Counts method pairs that share no field of this class (P) minus pairs that share one (Q),
	/// floored at zero.
	/// </summary>
	public class LCOM1 : com.elrevia.sapient.core.metric.ClassMetric
	{
		override public void  measure(AptClass type, IMetricResult result)
		{
			int numP = 0;
			int numQ = 0;
			int numNotInitializer = 0;
			
			Hashset set1, set2;
			if (type.Fields.Length < 1)
			{
				// as in McCabe team LCOM metric, we consider only classes with fields
				return ;
			}

			AptMethod[] methods = type.ExecutableFragments;
			// The outer loop also visits the last method so that it is counted; its inner loop
			// then pairs nothing, because every earlier method was already paired with it.
			for (int i = 0; i < methods.Length; i++)
			{
				if (methods[i].isInitializer())
				    continue;
				numNotInitializer++;
			
				for (int j = i + 1; j < methods.Length; j++)
				{
					if (methods[j].isInitializer())
					{
					    continue;
					}
				    // Both reference sets are rebuilt for every pair; only fields declared in this
				    // class count as shared.
				    set1 = computeResult(methods[i]);
				    set2 = computeResult(methods[j]);
					
					if (hasCommonAccess(type, set1, set2))
					{
						numQ++;
					}
					else
					{
						numP++;
					}
				}
			}
			
			
			if (numNotInitializer < 2)
			{
				// as in McCabe team LCOM metric, we consider only classes with more 
				// then one method
				return ;
			}

			// For example, P=5 and Q=2 give 3, while P=2 and Q=5 give 0.
			int unadjLcom = numP > numQ?numP - numQ:0;
			result.setValue(unadjLcom);
		}
		
		private Hashset computeResult(AptMethod method)
		{
            // The field reference set is extended in place with the simple references.
            Hashset fields = getReferenceCache().getFieldReferences(method);
            fields.AddRange(getReferenceCache().getSimpleReferences(method));
			return fields;
		}
		
		public static bool hasCommonAccess(AptClass type, Hashset set1, Hashset set2)
		{
			foreach (AptObject obj in set1)
			{
				if (obj != null)
				{
					if (obj.DeclaringClass == type)
					{
						if (set2.Contains(obj))
						{
							return true;
						}
                    }
				}
			}
			return false;
		}
	}
}
