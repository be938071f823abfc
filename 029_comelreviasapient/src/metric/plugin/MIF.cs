/*
 * Accumulates method counts in total and inherited across every class measure call. The project
 * measure reports inherited over total and then resets both, so all class measures must run before
 * it.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class MIF : com.elrevia.sapient.core.metric.ProjectMetric
	{
		override public void  measure(AptModel model, IMetricResult  result)
		{
			if (total > 0)
			{
				result.setValue(inherited, total);
			}
			else
			{
				result.setValue(0);
			}
			total = 0;
			inherited = 0;
		}
		
		override public void  measure(AptClass type, IMetricResult  result)
		{
			AptMethod[] aMethods = type.AllMethods;
			AptMethod[] methods = type.Methods;
			int ai = aMethods.Length;
			int TMinusRN = methods.Length;
			if (type.Interface)
			{
				ai = TMinusRN;
			}
			else
			{
				// Methods declared in interfaces are removed. Example: AllMethods 10, two of them
				// from interfaces, and Methods 5 give ai 8 and inherited 3.
				for (int i = 0; i < aMethods.Length; i++)
				{
					if (aMethods[i].DeclaringClass.Interface)
					{
						ai--;
					}
				}
			}
			total += ai;
			inherited += ai - TMinusRN;
		}
		
		private int total;
		private int inherited;
	}
}
