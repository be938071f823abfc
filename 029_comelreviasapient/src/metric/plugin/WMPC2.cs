using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{

	/// <summary>
	/// Weighted methods per class 2 metric.
	/// </summary>
	public class WMPC2 : ClassMetric
	{
		/// <summary>
		/// Measure the number of methods and number of parameters to methods
		/// the class has.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="result"></param>
		public override void measure(AptClass type,IMetricResult result)
		{
			// Counts every method plus every parameter, e.g. two methods with 0 and 3 parameters
			// give 2 + 3 = 5.
			AptMethod[] methods = type.Methods;
			var mthLength = methods.Length;
			int value = mthLength;
			for (int i = 0;i < mthLength;i++)
			{
				value += methods[i].getParameters().Length;
			}
			result.setValue(value);
		}
	}
}
