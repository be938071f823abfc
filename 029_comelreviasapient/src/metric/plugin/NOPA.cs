using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Public Attributes = number of public, non-constant attributes declared
	/// in the class.
	/// </summary>
	public class NOPA:ClassMetric
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			// Public, non-constant, non-inherited fields only.
			result.setValue(NOA.countAttributes(type, true, false, false, false, false, false));
		}
	}
}
