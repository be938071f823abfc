/*
 * Reports the integer sum of the NUOPRND and NUOPRTR counts for a class or method.
 * granularityOperation from setDescriptor selects method or class Kind. Method results are set,
 * and the class result is marked not to aggregate, only at method Kind.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class HPVOC : com.elrevia.sapient.core.metric.MethodMetric
	{
		public  override int Kind
		{
			get
			{
				return granularityOperation? M_METHOD : M_CLASS;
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
			result.setValue(measureHPVOC(type));
			if (Kind == M_METHOD)
			{
				result.setNotAggregate();
			}
		}
		
		override public void  measure(AptMethod method, IMetricResult result)
		{
			if (Kind == M_METHOD)
			{
				result.setValue(measureHPVOC(method));
			}
		}
		
		public  int measureHPVOC(AptDeclaration type)
		{
			// Example: 3 + 5 = 8. HPVOL takes the base-2 logarithm of this sum, so a sum of 0
			// makes HPVOL 0.
			return new NUOPRND().measureNUOPRND(type) + new NUOPRTR().measureNUOPRTR(type);
		}
		
		public HPVOC()
		{
            
		}
	}
}
