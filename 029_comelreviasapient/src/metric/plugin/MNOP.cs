/*
 * Reports each method's parameter count. For a class it reports the largest nested method result
 * under this metric's id, marked not to aggregate.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class MNOP : com.elrevia.sapient.core.metric.MethodMetric
	{
		override public void  measure(AptClass type, IMetricResult  result)
		{
			int maxNumParams = 0;
			IMetricResult[] nestedResults = result.Survey.getNestedResults(getDescriptor().Id);
			for (int i = 0; i < nestedResults.Length; i++)
			{
				int numParams = nestedResults[i].getValue();
				// Starting from 0 means a class without methods reports 0. Example: results 2, 0
				// and 3 give 3.
				if (numParams > maxNumParams)
				{
					maxNumParams = numParams;
				}
			}
			result.setValue(maxNumParams);
			result.setNotAggregate();
		}
		
		override public void  measure(AptMethod method, IMetricResult result)
		{
			result.setValue(method.getParameters().Length);
		}
	}
}
