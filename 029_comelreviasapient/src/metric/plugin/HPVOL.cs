/*
 * Multiplies the HPLEN sum by the base-2 logarithm of the HPVOC sum and reports the result rounded
 * half away from zero. granularityOperation from setDescriptor selects method or class Kind, and
 * method results are set only at method Kind.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class HPVOL : com.elrevia.sapient.core.metric.MethodMetric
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
			result.setValue((int) System.Math.Round(measureHPVOL(type), MidpointRounding.AwayFromZero));
			if (Kind == M_METHOD)
			{
				result.setNotAggregate();
			}
		}
		
		override public void  measure(AptMethod method, IMetricResult result)
		{
			if (Kind == M_METHOD)
			{
				result.setValue((int) System.Math.Round(measureHPVOL(method), MidpointRounding.AwayFromZero));
			}
		}
		
		public  double measureHPVOL(AptDeclaration type)
		{
			int n = new HPVOC().measureHPVOC(type);
			// A non-positive HPVOC sum returns 0 instead of a negative-infinity logarithm. A sum
			// of 1 also yields 0, because log 1 is 0.
			if (n > 0)
			{
				// Log(n) / Log(2) is the base-2 logarithm: an HPLEN sum of 24 and n = 8 give 24 *
				// 3 = 72.
				return new HPLEN().measureHPLEN(type) * ((System.Math.Log(n)) / (System.Math.Log(2)));
			}
			return 0;
		}
		
		public HPVOL()
		{
		    
		}
	}
}
