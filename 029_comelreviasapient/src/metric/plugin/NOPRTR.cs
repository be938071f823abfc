/*
 * Runs the operator walk of NUOPRTR but reports the total number of operator occurrences instead
 * of the number of distinct kinds.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// Number of Operators.
	/// </summary>
	public class NOPRTR:NUOPRTR
	{
        public override void measure(AptClass type, IMetricResult result)
		{
			result.setValue(measureNOPRTR(type));
			if (Kind == 3)
				result.setNotAggregate();
		}
		
        public override void measure(AptMethod method, IMetricResult result)
		{
			if (Kind == 3)
				result.setValue(measureNOPRTR(method));
		}
		
		public int measureNOPRTR(AptDeclaration type)
		{
			measureNUOPRTR(type);
			// numOperators is filled by the walk in measureNUOPRTR, so it must be read after that
			// call.
			return numOperators;
		}
	}
}
