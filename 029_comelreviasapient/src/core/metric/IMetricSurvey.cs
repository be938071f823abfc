using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.core.metric
{
	/// <summary>
	/// A tree of surveys, one per declaration, each holding the results for its subject.
	/// </summary>
	public interface IMetricSurvey
	{
		/**
		 * Nested metric surveys
		 */
		IMetricSurvey[] Children { get; }

		/**
		 * The corresponding scope (declaration) for a given metric
		 */
		AptDeclaration Subject { get; }

		/**
		 * All of the results for a given metric survey
		 */
		IMetricResult [] Results { get; }

		/**
		 * Some metric survey are nested, therefor also needs some nested measures
		 */
		IMetricResult[] getNestedResults(string id);

		/**
		 * Surveys the given metrics
		 */
		void survey(IMetric[] metrics, JobControl jobControl);

		/**
		 * Access store result given a certain id 
		 */
		IMetricResult getResult(string id);

		/**
		 * Returns the total number of classes within any particular metric declaration
		 */
		int numClasses();
	}
}
