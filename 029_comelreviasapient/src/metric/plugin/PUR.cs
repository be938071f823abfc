/*
 * Reports the share of a package's classes used from other packages, as the PIS count over the
 * class count.
 */
using AptClass = com.elrevia.sapient.apt.AptClass;
using AptPackage = com.elrevia.sapient.apt.AptPackage;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;

namespace com.elrevia.sapient.metric.plugin
{
	public class PUR:PIS
	{
		public override void  measure(AptPackage pkg, IMetricResult result)
		{
			AptClass[] types = pkg.Classes;
			int total = types.Length;
			// An empty package gets no value set at all.
			if (total == 0)
				return;
			int numCoupled = getPIS(pkg, types);
			
			result.setValue(numCoupled, total);
		}
	}
}
