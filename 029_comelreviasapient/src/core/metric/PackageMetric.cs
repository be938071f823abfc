/*
 * Base for package-level metrics: Kind is M_PACKAGE, and the model, class and method measure
 * overloads do nothing.
 */
namespace com.elrevia.sapient.core.metric
{
	using com.elrevia.sapient.apt;
	
	public abstract class PackageMetric:Metric
	{
		public override int Kind
		{
			get
			{
				return M_PACKAGE;
			}
		}
		
		public override void  measure(AptModel model, IMetricResult result)
		{
		}
		
		public override void  measure(AptClass cls, IMetricResult result)
		{
		}
		
		public override void  measure(AptMethod mth, IMetricResult result)
		{
		}
	}
}
