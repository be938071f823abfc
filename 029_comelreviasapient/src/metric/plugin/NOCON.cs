/*
 * Counts a class's constructors that pass the inherited isEligible filter.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Constructors for a class.
	/// </summary>
	public class NOCON:MemberMetric
	{
		public override void  measure(AptClass type, IMetricResult result)
		{
			int res = 0;
			AptMethod[] methods = type.Constructors;
			for (int i = 0; i < methods.Length; i++)
			{
				if (isEligible(methods[i]))
					res++;
			}
			result.setValue(res);
		}
	}
}
