/*
 * Reports the integer sum of the NOPRND and NOPRTR counts for a class or method, so no rounding is
 * needed. granularityOperation from setDescriptor selects method or class Kind, and at class Kind
 * the method overload leaves its result unset.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class HPLEN : com.elrevia.sapient.core.metric.MethodMetric
	{
		public  override int Kind
		{
			get
			{
				return granularityOperation ? M_METHOD : M_CLASS;
			}
			
		}
		private bool granularityOperation;
		public  override void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
            base.setDescriptor(descriptor);
            granularityOperation = descriptor.ParameterRegistry.getBooleanValue("granularityOperation", false);
		}
		
		override public void  measure(AptClass type, IMetricResult result)
		{
			result.setValue(measureHPLEN(type));
			if (Kind == M_METHOD)
			{
				result.setNotAggregate();
			}
		}
		
		override public void  measure(AptMethod method, IMetricResult result)
		{
			if (Kind == M_METHOD)
			{
				result.setValue(measureHPLEN(method));
			}
		}
		
		public  int measureHPLEN(AptDeclaration type)
		{
			// Example: 10 + 14 = 24. HPVOL multiplies this sum by a base-2 logarithm.
			return new NOPRND().measureNOPRND(type) + new NOPRTR().measureNOPRTR(type);
		}
		
		public HPLEN()
		{
            
		}
	}
}
