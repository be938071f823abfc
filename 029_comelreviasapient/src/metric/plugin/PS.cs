/*
 * Reports a package's size as the length of its Classes array, with nothing filtered out or
 * weighted.
 */
using AptPackage = com.elrevia.sapient.apt.AptPackage;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using PackageMetric = com.elrevia.sapient.core.metric.PackageMetric;

namespace com.elrevia.sapient.metric.plugin
{
	public class PS:PackageMetric
	{
		public override void  measure(AptPackage pkg, IMetricResult result)
		{
			result.setValue(pkg.Classes.Length);
		}
	}
}
