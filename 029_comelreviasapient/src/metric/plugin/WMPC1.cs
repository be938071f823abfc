using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{

	/// <summary>
	/// Weighted methods per class 1 metric.
	/// </summary>
	public class WMPC1 : ClassMetric
	{
		/// <summary>
		/// Sum up the measured complexity of the bodies of the executable
		/// fragments within the specified <seealso cref="AptClass"></seealso>,
		/// plus one for each of them, skipping initializers.
		/// </summary>
		/// <param name="type"></param>
		/// <param name="result"></param>
		public override void measure(AptClass type,IMetricResult result)
		{
			// Each non-initializer fragment adds its body's measured complexity plus one, e.g.
			// bodies measuring 2 and 0 give 3 + 1 = 4.
			int sum = 0;
			AptMethod[] methods = type.ExecutableFragments;
			var methods_length = methods.Length;
			for (int j = 0;j < methods_length;j++)
			{
				if (methods[j].isInitializer() == false)
				{
					// Relies on setDescriptor having set measurer first; otherwise this
					// dereferences null.
					sum += measurer.measure(methods[j].getBody()) + 1;
				}
			}
			result.setValue(sum);
		}
		private CCMeasurer measurer;

		public override void setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			measurer = new CCMeasurer(descriptor.ParameterRegistry);
		}
	}
}
