/*
 * Abstract base for all metrics. It holds the analyzer descriptor, reference cache and top scope,
 * which are set from outside through setters. The limit properties and Aggregation read the
 * descriptor's parameter registry on every access, so setDescriptor must run before any of them is
 * used. Subclasses report their scope through Kind and implement measure for that scope.
 */
namespace com.elrevia.sapient.core.metric
{
	using System;
	using ParameterKind = com.elrevia.sapient.core.IParameter_Fields;
	using com.elrevia.sapient.apt;
	
	public abstract class Metric:IMetric
	{
		public int LowerPackageLimit
		{
			get
			{
				// Reads the integer value with 0 passed as the default and narrows it to int.
				return (int) getDescriptor().ParameterRegistry.getIntegerValue("PackageLowerLimit", 0);
			}
			
		}
		virtual public int LowerClassLimit
		{
			get
			{
				return (int) getDescriptor().ParameterRegistry.getIntegerValue("ClassLowerLimit", 0);
			}
			
		}
		virtual public int LowerMethodLimit
		{
			get
			{
				return (int) getDescriptor().ParameterRegistry.getIntegerValue("MethodLowerLimit", 0);
			}
			
		}
		virtual public int UpperPackageLimit
		{
			get
			{
				return (int) getDescriptor().ParameterRegistry.getIntegerValue("PackageUpperLimit", 0);
			}
			
		}
		virtual public int UpperClassLimit
		{
			get
			{
				return (int) getDescriptor().ParameterRegistry.getIntegerValue("ClassUpperLimit", 0);
			}
			
		}
		virtual public int UpperMethodLimit
		{
			get
			{
				return (int) getDescriptor().ParameterRegistry.getIntegerValue("MethodUpperLimit", 0);
			}
			
		}
		abstract public int Kind { get; }
		virtual public IEnumParameter Aggregation
		{
			get
			{
				// Reads the descriptor field directly and casts the parameter found under
				// AGGR_PARAM_ID as an enum kind.
				return (IEnumParameter) descriptor.ParameterRegistry.getParameter(AGGR_PARAM_ID, ParameterKind.ENUM);
			}
			
		}
		private IAnalyzerDescriptor descriptor;
		private IReferenceCache referenceCache;
		private IMetricSurvey topScope;
		/// <summary>
		/// Scope codes returned by Kind, from whole project (0) down to a single method (3).
		/// </summary>
		public const int M_PROJECT = 0;
		public const int M_PACKAGE = 1;
		public const int M_CLASS = 2;
		public const int M_METHOD = 3;
		public const System.String AGGR_PARAM_ID = "Aggregation";
		
		/// <summary>
		/// Identifiers of the aggregation modes, in a fixed order.
		/// </summary>
		public static readonly System.String[] AGGR_IDS = new System.String[]{"None", "Sum", "Average", "Minimum", "Maximum", "Median"};
		
		public IAnalyzerDescriptor getDescriptor()
		{
			return descriptor;
		}
		
		public virtual void  setDescriptor(IAnalyzerDescriptor descriptor)
		{
			this.descriptor = descriptor;
		}
		
		public IReferenceCache getReferenceCache()
		{
			return referenceCache;
		}
		public void  setReferenceCache(IReferenceCache referenceCache)
		{
			this.referenceCache = referenceCache;
		}
		public IMetricSurvey getTopScope()
		{
			return topScope;
		}
		public void  setTopScope(IMetricSurvey topScope)
		{
			this.topScope = topScope;
		}
		
		public abstract void  measure(AptPackage pkg, IMetricResult result);
		public abstract void  measure(AptMethod mth, IMetricResult result);
		public abstract void  measure(AptModel model, IMetricResult result);
		public abstract void  measure(AptClass cls, IMetricResult result);
	}
}
