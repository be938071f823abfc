/*
 * Base for project-wide metrics: Kind is M_PROJECT, and the package, class and method measure
 * overloads do nothing.
 */
namespace com.elrevia.sapient.core.metric
{
	using com.elrevia.sapient.apt;
	
	public abstract class ProjectMetric:Metric
	{
		public override int Kind
		{
			get
			{
				return M_PROJECT;
			}
		}
		
		public override void  measure(AptPackage pkg, IMetricResult result)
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
