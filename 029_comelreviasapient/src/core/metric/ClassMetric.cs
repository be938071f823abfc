/*
 * Base for class-level metrics: Kind is M_CLASS, and the model, method and package measure
 * overloads do nothing, so subclasses supply only the class overload.
 */
namespace com.elrevia.sapient.core.metric
{
	using com.elrevia.sapient.apt;
	
	public abstract class ClassMetric:Metric
	{
		public override int Kind
		{
			get
			{
				return M_CLASS;
			}
		}
		
		public override void  measure(AptModel model, IMetricResult result)
		{
		}
		public override void  measure(AptMethod mth, IMetricResult result)
		{
		}
		public override void  measure(AptPackage pkg, IMetricResult result)
		{
		}
	}
}
