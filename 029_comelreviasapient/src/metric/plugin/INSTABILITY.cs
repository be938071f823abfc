/*
 * Reports a package's NOED count over the sum of its NOED and NCC counts, both read from the
 * shared reference cache.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class INSTABILITY : com.elrevia.sapient.core.metric.PackageMetric
	{
		override public void  measure(AptPackage pack, IMetricResult result)
		{
			int noed = NOED.measureNOED(getReferenceCache(), pack);
			int ncc = NCC.measureNCC(getReferenceCache(), pack);
			
			int sum = noed + ncc;
			// When both counts are 0 the denominator becomes 1, so the result is 0 over 1.
			if (sum == 0)
				sum = 1;
			
			result.setValue(noed, sum);
		}
	}
}
