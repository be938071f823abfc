/*
 * Base for method-level metrics: Kind is M_METHOD, and the model, class and package measure
 * overloads do nothing.
 */
namespace com.elrevia.sapient.core.metric
{
	using com.elrevia.sapient.apt;
	
	public abstract class MethodMetric:Metric
	{
		public override int Kind
		{
			get
			{
				return M_METHOD;
			}
		}
		
		public override void  measure(AptModel model, IMetricResult result)
		{
		}
		public override void  measure(AptClass cls, IMetricResult result)
		{
		}
		public override void  measure(AptPackage pkg, IMetricResult result)
		{
		}
		
		/// <summary>
		/// Adds only the positive nested results for this metric's descriptor Id, so 3, -1 and 2
		/// give 5. It then marks the result as not aggregated.
		/// </summary>
		protected void  measureNestedSum(AptClass type, IMetricResult result)
		{
			int sum = 0;
			IMetricResult[] nested = result.Survey.getNestedResults(getDescriptor().Id);
			for (int i = 0; i < nested.Length; i++)
			{
				if (nested[i].getValue() > 0)
				{
					sum += nested[i].getValue();
				}
			}
			result.setValue(sum);
			result.setNotAggregate();
		}
	}
}
