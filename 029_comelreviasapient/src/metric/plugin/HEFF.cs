/*
 * Reports the product of the HDIFF and HPVOL values of a class or method, rounded half away from
 * zero. granularityOperation from setDescriptor picks method or class Kind, and method results are
 * set only at method Kind.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class HEFF : com.elrevia.sapient.core.metric.MethodMetric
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
			result.setValue((int) System.Math.Round(measureHEFF(type), MidpointRounding.AwayFromZero));
			if (Kind == M_METHOD)
			{
				result.setNotAggregate();
			}
		}
		
		override public void  measure(AptMethod method, IMetricResult result)
		{
			if (Kind == M_METHOD)
			{
				result.setValue((int) System.Math.Round(measureHEFF(method), MidpointRounding.AwayFromZero));
			}
		}
		
		public  double measureHEFF(AptDeclaration type)
		{
			// Fresh instances are used, so their own descriptors play no part here. Either factor
			// is 0 when its guard fails, which makes the product 0. Example: 7.5 * 72 = 540.
			return new HDIFF().measureHDIFF(type) * new HPVOL().measureHPVOL(type);
		}
		
		public HEFF()
		{
            
		}
	}
}
