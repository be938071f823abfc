using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary> 
	/// <para>CF - Coupling Factor - computes the coupling factor of the whole
	/// analyzed design. A couling factor is defined as the number of
	/// actually existing coupling links of an object oriented design over
	/// the number of all possible couplings.
	/// 
	/// <p> CF = sum CBO(current-class-index) / N 
	/// 
	/// <p> where N = (NoC)*(NoC-1) and NoC = number of measured classes
	/// </para>
	/// </summary>
	public class CF : ProjectMetric
	{
		private int totalClasses;
		private int totalCouplings;
		
		public override void  measure(AptModel model, IMetricResult result)
		{
			if (totalClasses > 0)
			{
				// N*(N-1) possible directed couplings; 5 classes allow 20.
				result.setValue(totalCouplings, totalClasses * (totalClasses - 1));
			}
			else
			{
				result.setValue(0);
			}
			totalClasses = 0;
			totalCouplings = 0;
		}
		
		public override void  measure(AptClass type, IMetricResult result)
		{
			// Accumulates across class visits, so it relies on class measures running before the
			// project measure.
			totalClasses++;
			totalCouplings += CBO.measureCBO(getReferenceCache(), type);
		}
	}
}
