using AptClass = com.elrevia.sapient.apt.AptClass;
using AptMethod = com.elrevia.sapient.apt.AptMethod;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using ClassMetric = com.elrevia.sapient.core.metric.ClassMetric;
using Hashset = Elrevia.Together.InternalAPI.Util.Hashset;

namespace com.elrevia.sapient.metric.plugin
{
    /// <summary>  
    /// TCC - Tight Class Cohesion.
    /// Strong version of LCOM. Tries to counter some inadequacies of LCOM
    /// 
    /// "The TCC of a class is defined as the relative number of directly
    ///  connected methods. Two methods are directly connected if they both
    ///  access a common instance variable of the class directly or indirectly.
    ///  This means that in addition to methods referencing the same variables,
    ///  methods are directly connected if they, for example, reference the same
    ///  variable or they call the same methods or another pair of methods that
    ///  references the same variable."
    /// </summary>
    public class TCC:ClassMetric
	{
        public override void  measure(AptClass type, IMetricResult result)
		{
			AptMethod[] methods = type.Methods;
			int numMethods = methods.Length;
            // Classes without methods leave the result unset.
            if (numMethods == 0)
            {
                return ;
            }

			int numCoherents = 0;
			
			// Each unordered pair is visited once, which matches the denominator n(n-1)/2.
			for (int i = 0; i < methods.Length - 1; i++)
			{
				for (int j = i + 1; j < methods.Length; j++)
				{ 
					//for every pair i-j local unordered method references compute set intersection
					Hashset refs1 = getReferenceCache().getSimpleReferences(methods[i]);
					Hashset refs2 = getReferenceCache().getSimpleReferences(methods[j]);
					//if set intersection nonempty, increment counter
					if (LCOM1.hasCommonAccess(type, refs1, refs2))
					{
						numCoherents++;
					}
				}
			}
			
			// One method yields a denominator of zero; for example four methods give six pairs, so
			// three connected pairs report 3/6.
			result.setValue(numCoherents,(numMethods * (numMethods - 1)) / 2);
		}
	}
}
