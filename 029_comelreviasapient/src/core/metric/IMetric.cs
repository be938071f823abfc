using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.core.metric
{
	/// <summary>
	/// A metric measured at model, package, class or method scope.
	/// </summary>
	public interface IMetric
	{
		/// <summary>
		/// The kind of this metric.
		/// </summary>
		int Kind { get; }

		/**
		 * Selecting a value out of 'IMetric.ParameterValue'
		 * Usually negative values indicate lower limits and positive ones upper limits
		 */
		int LowerPackageLimit { get; }

		/// <summary>
		/// One limit for each scope, lower and upper, so package, class and method can each have
		/// their own threshold.
		/// </summary>
		int LowerClassLimit { get; }

		int LowerMethodLimit { get; }


		int UpperPackageLimit { get; }

		int UpperClassLimit { get; }

		int UpperMethodLimit { get; }

		/// <summary>
		/// The enum parameter that selects how results are aggregated.
		/// </summary>
		IEnumParameter Aggregation { get; }

		/**
		 * Used to retrieve settings in the metric
		 */
		IAnalyzerDescriptor getDescriptor();

		/**
		 * Sets the metric palary
		 */
		void setDescriptor(IAnalyzerDescriptor descriptor);

		/* 
		 * Returns the reference cache belonging to the metric
		 */
		IReferenceCache getReferenceCache();

		/**
		 * Returns the paren metric survey
		 */
		IMetricSurvey getTopScope();

		/**
		 * WARNING: these calculations don't take the recusive
		 * calculations into account! Use survey-mechanism for those instead
		 */
		void measure(AptModel model, IMetricResult result);
		/// <summary>
		/// Overloads for each scope; none of them adds up nested declarations.
		/// </summary>
		void measure(AptPackage pkg, IMetricResult result);
		void measure(AptClass cls, IMetricResult result);
		void measure(AptMethod mth, IMetricResult result);
	}
}

namespace com.elrevia.sapient.core.metric
{
	/// <summary>
	/// The metric kinds the report tables are split by; the values are Metric's M_ kinds.
	/// </summary>
	public struct IMetric_Fields
	{
		public const int PACKAGE = Metric.M_PACKAGE;
		public const int CLASS = Metric.M_CLASS;
		public const int METHOD = Metric.M_METHOD;
	}
}
