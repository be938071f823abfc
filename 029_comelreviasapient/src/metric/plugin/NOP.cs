using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Parameters of a method.
	/// </summary>
	public class NOP:MethodMetric
	{
		public override void  measure(AptMethod method, IMetricResult result)
		{
			// A parameterless method reports zero.
			result.setValue(method.getParameters().Length);
		}
	}
}
