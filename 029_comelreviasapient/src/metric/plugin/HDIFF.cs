/*
 * Computes (n2 / 2) * (N2 / n1) from the NUOPRTR, NOPRND and NUOPRND counts of a class or method
 * and reports it rounded half away from zero. The granularityOperation parameter read in
 * setDescriptor switches Kind between method and class level. Method results are set, and the
 * class result is marked not to aggregate, only at method level.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	public class HDIFF : com.elrevia.sapient.core.metric.MethodMetric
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
			result.setValue((int) System.Math.Round(measureHDIFF(type), MidpointRounding.AwayFromZero));
			if (Kind == M_METHOD)
			{
				result.setNotAggregate();
			}
		}
		
		override public void  measure(AptMethod method, IMetricResult result)
		{
			if (Kind == M_METHOD)
			{
				result.setValue((int) System.Math.Round(measureHDIFF(method), MidpointRounding.AwayFromZero));
			}
		}
		
		public  double measureHDIFF(AptDeclaration type)
		{
			int n1 = new NUOPRND().measureNUOPRND(type);
			if (n1 > 0)
			{
                int n2 = new NUOPRTR().measureNUOPRTR(type);
				int N2 = new NOPRND().measureNOPRND(type);
				// Example: n2 = 6, N2 = 10 and n1 = 4 give 3 * 2.5 = 7.5, which measure rounds to
				// 8. An n1 of 0 or less returns 0 before any division.
				return ((int) n2 / 2.0) * ((int) N2 / (double) n1);
			}
			return 0;
		}
		
		public HDIFF()
		{
            
		}
	}
}
