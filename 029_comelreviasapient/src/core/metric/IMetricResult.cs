namespace com.elrevia.sapient.core.metric
{
	/// <summary>
	/// One metric value for one subject, checked against the lower and upper limits.
	/// </summary>
	public interface IMetricResult
	{
		/**
		 * Returns the metric used to generate the result
		 */
		IMetric Metric { get; }

		/**
		 * Returns associated metric survey
		 */
		IMetricSurvey Survey { get; }

		/**
		 * The upper limit that determines a false positive
		 */
		int UpperLimit { get; }

		/**
		 * The lower limit that determines a false positive
		 */
		int LowerLimit { get; }


		/**
		 * Does the measurement neither return a positive nor a negative mesure?
		 * Useful when logging unique metric result ranges
		 */
		void setVoid();

		/**
		 * Sets simple value as result-value
		 */
		void setValue(int val);

		/**
		 * Sets fraction value (numerator/demoninator) as result-value
		 */
		void setValue(int numerator, int denominator);

		/**
		 * Gets a result value, useful for aggregation etc.
		 */
		int getValue();

		/**
		 * Does the measurement neither return a positive nor a negative mesure?
		 * Useful when logging unique metric result ranges
		 */
		void setNotAggregate();
	}
}
