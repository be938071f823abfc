using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> 
	/// <para>CL - <i>Class Locality Metric</i> measures the locality of a class.</para>
	/// <para>CL = ( (num-import-couplings-of-class) - NOED ) / (num-import-couplings-of-class)</para>
	/// </summary>
	public class CL : ClassMetric
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			int importCouplings = getReferenceCache().numImportCouplings(type);
			// Locality is the share of import couplings that are not external dependencies; with
			// none the denominator is 0.
			result.setValue(importCouplings - NOED.measureNOED(getReferenceCache(), type), importCouplings);
		}
	}
}
