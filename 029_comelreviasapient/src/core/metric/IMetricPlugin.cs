/*
 * Code inspector that makes a metric from an analyzer descriptor and measures a project, from
 * ready metrics or from descriptors, returning a metric survey.
 */
namespace com.elrevia.sapient.core.metric
{
	public interface IMetricPlugin : ICodeInspector
	{
		/**
		 * Metric creation
		 */
		IMetric getMetric(IAnalyzerDescriptor descriptor);

		/**
		 * Analyzers the metric
		 */
		IMetricSurvey measure(IProject project, IMetric[] metrics, JobControl jobControl);

		/**
		 * Analyzers the metric
		 */
		IMetricSurvey measure(IProject project, IAnalyzerDescriptor[] analyzers, JobControl jobControl);
	}
}
