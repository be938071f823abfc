/*
 * Holds one metric's value for one survey node as a numerator and denominator: a zero denominator
 * means a plain value, otherwise the value is the rounded percentage of numerator over
 * denominator, and any negative value means void. MetricSurvey creates one result per metric per
 * node, and the metric fills it. aggregate then combines it with the same metric's results on
 * child nodes, according to the metric's Aggregation ordinal.
 */
namespace com.elrevia.sapient.metric.impl {
	using IMetric = com.elrevia.sapient.core.metric.IMetric;
	using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
	using AptClass = com.elrevia.sapient.apt.AptClass;
	using AptDeclaration = com.elrevia.sapient.apt.AptDeclaration;
	using AptMethod = com.elrevia.sapient.apt.AptMethod;
	using AptPackage = com.elrevia.sapient.apt.AptPackage;
	using System;
	using System.Text;
	
	public class MetricResult : IMetricResult {
		
		/// <summary>
		/// Aggregation ordinals handled by aggregate; ordinal 0 means none and returns early.
		/// </summary>
		private const int AGGR_SUM = 1;
		
		private const int AGGR_AVG = 2;
		
		private const int AGGR_MIN = 3;
		
		private const int AGGR_MAX = 4;
		
		public IMetric Metric {
			get {
				return this.metric;
			}
			
		}
		
		public com.elrevia.sapient.core.metric.IMetricSurvey Survey {
			get {
				return survey;
			}
			
		}
		
		public AptDeclaration Subject {
			get {
				return subject;
			}
			
		}
		
		/// <summary>
		/// True only for values set as a fraction, which getValue reports as a percentage.
		/// </summary>
		public bool Fraction {
			get {
				return denominator != 0;
			}
			
		}
		
		public int LowerLimit {
			get {
				// A null subject counts as package level; declaration types other than package,
				// class and method get -1.
				if (subject == null || subject is AptPackage) {
					return metric.LowerPackageLimit;
				} else if (subject is AptClass) {
					return metric.LowerClassLimit;
				} else if (subject is AptMethod) {
					return metric.LowerMethodLimit;
				} else {
					return - 1;
				}
			}
			
		}
		
		public int UpperLimit {
			get {
				if (subject == null || subject is AptPackage) {
					return metric.UpperPackageLimit;
				} else if (subject is AptClass) {
					return metric.UpperClassLimit;
				} else if (subject is AptMethod) {
					return metric.UpperMethodLimit;
				} else {
					return - 1;
				}
			}
			
		}
		
		private IMetric metric;
		
		private com.elrevia.sapient.core.metric.IMetricSurvey survey;
		
		private AptDeclaration subject;
		
		private int numerator;
		
		private int denominator;
		
		/// <summary>
		/// Set through setNotAggregate; once set, aggregate leaves the value unchanged.
		/// </summary>
		private bool notAggregate = false;
		
		public MetricResult(IMetric metric, com.elrevia.sapient.core.metric.IMetricSurvey survey, AptDeclaration subject) {
			this.metric = metric;
			this.survey = survey;
			this.subject = subject;
			// Starts void (numerator -1, denominator 0) until a metric sets a value.
			setVoid();
		}
		
		public bool isVoid() {
			// Any negative value counts as void, not only the -1 from setVoid.
			return getValue() < 0;
		}
		
		public int getValue() {
			if (denominator == 0) {
				return numerator;
			} else {
				// Rounds half up. For 2/3, 200/3 = 66 remainder 2, and 2*2 >= 3 adds 1, giving 67;
				// for 1/3, the remainder is 1 and 2 < 3, so the result stays 33.
				int percent = 100 * numerator;
				int result = percent / denominator;
				if (percent % denominator * 2 >= Math.Abs(denominator)) {
					result ++;
				}
				return result;
			}
		}
		
		public void  setVoid() {
			numerator = - 1;
			denominator = 0;
		}
		
		public void  setValue(int value) {
			numerator = value;
			denominator = 0;
		}
		
		public void  setValue(int numerator, int denominator) {
			this.numerator = numerator;
			this.denominator = denominator;
		}
		
		public override String ToString() {
			StringBuilder buff = new StringBuilder(subject.QualifiedName);
			// A void result prints the qualified name alone, with no value.
			if (isVoid()) {
				return buff.ToString();
			} else {
				return buff.Append(": ").Append(System.Convert.ToString(getValue())).ToString();
			}
		}
		
		public void  aggregate() {
			if (notAggregate || metric.Aggregation == null) {
				return ;
			}
			int aggregation = metric.Aggregation.OrdinalValue;
			// Nested results are the same metric's stored results on child nodes; MetricSurvey
			// measures and stores the children before the parent.
			com.elrevia.sapient.core.metric.IMetricResult[] nested = Survey.getNestedResults(Metric.getDescriptor().Id);
			if (aggregation < 1 || nested.Length == 0) {
				return ;
			}
			com.elrevia.sapient.core.metric.IMetricResult[] values;
			// A void own value is left out; otherwise it is counted along with the children.
			if (isVoid()) {
				values = nested;
			} else {
				values = new com.elrevia.sapient.core.metric.IMetricResult[nested.Length + 1];
				for (int i = 0; i < nested.Length; i ++) {
					values[i] = nested[i];
				}
				values[values.Length - 1] = this;
			}
			
			// Stays -1 if every value is void, and setValue then stores a void result.
			int result = - 1;
			switch (aggregation) {
				
				case AGGR_SUM:
					
					for (int i = 0; i < values.Length; i ++) {
						if (values[i].getValue() >= 0) {
							// ignore void measares
							if (result >= 0) {
								result += values[i].getValue();
							} else {
								result = values[i].getValue();
							}
						}
					}
					break;
				
				
				case AGGR_AVG: {
						/*
						* NOTE: The sum and the number of measured values are kept as a
						* fraction, so that getValue() yields their rounded average.
						*/
						int numResults = 0;
						int fractionDenominator = 0;
						// Example: values 3 and 4 give setValue(7, 200); getValue computes 700/200
						// = 3 remainder 100, and 200 >= 200 rounds up to 4.
						for (int i = 0; i < values.Length; i ++) {
							if (values[i].getValue() >= 0) {
								// ignore void measures
								fractionDenominator += values[i].getValue();
								numResults ++;
							}
						}
						if (numResults > 0) {
							setValue(fractionDenominator, numResults * 100);
						}
						// Returns before the final setValue, so with no measured values the own
						// value is unchanged.
						return ;
					}
				
				
				case AGGR_MAX:
					
					for (int i = 0; i < values.Length; i ++) {
						if (values[i].getValue() >= 0) {
							// ignore void measares
							if (result >= 0) {
								if (values[i].getValue() > result) {
									result = values[i].getValue();
								}
							} else {
								result = values[i].getValue();
							}
						}
					}
					break;
				
				
				case AGGR_MIN:
					
					for (int i = 0; i < values.Length; i ++) {
						if (values[i].getValue() >= 0) {
							// ignore void measares
							if (result >= 0) {
								if (values[i].getValue() < result) {
									result = values[i].getValue();
								}
							} else {
								result = values[i].getValue();
							}
						}
					}
					break;
				
			}
			setValue(result);
		}
		
		public void  setNotAggregate() {
			notAggregate = true;
		}
	}
}
