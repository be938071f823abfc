/*
 * Reports, for a class, the highest complexity the measurer computes over the bodies of its
 * executable fragments. setDescriptor must run before measure, because the measurer is only
 * created there from the parameter registry.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Maximum McCabe complexity of methods
	/// </summary>
	public class MSOO:ClassMetric
	{
		private CCMeasurer measurer;
	

		public override void  measure(AptClass type, IMetricResult result)
		{
			// Starting at -1 means a class with no executable fragments reports -1, not 0.
			int maximum = -1;
			AptMethod[] methods = type.ExecutableFragments;
			for (int i = 0; i < methods.Length; i++)
			{
				int complx = measurer.measure(methods[i].getBody());
				if (complx > maximum)
				{
					maximum = complx;
				}
			}
			result.setValue(maximum);
		}
		
		public override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
			base.setDescriptor(descriptor);
			measurer = new CCMeasurer(descriptor.ParameterRegistry);
		}
	}
}
