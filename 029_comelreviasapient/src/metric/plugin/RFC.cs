using AptClass = com.elrevia.sapient.apt.AptClass;
using IMetricResult = com.elrevia.sapient.core.metric.IMetricResult;
using ClassMetric = com.elrevia.sapient.core.metric.ClassMetric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>  
	/// RFC - Response for a Class.
	/// number of unique methods in the response set of the component's class
	///   where response set made up of it's operations plus those that may be invoked by 
	///   other operations i.e. the operations it calls
	/// method includes constructors, final() method and actualy run-time call,
	/// do not count calls to implicit superclass methods
	/// RFC = NORM + NOO
	/// </summary>
	public class RFC:ClassMetric
	{
		/// <summary>
		/// Computes the NORM and NOO metrics in turn on the same result object, so each value is
		/// read before the next measure overwrites it.
		/// </summary>
		public override void  measure(AptClass type, IMetricResult result)
		{
			NORM normCalc = new NORM();
			normCalc.setDescriptor(this.getDescriptor());
			normCalc.setReferenceCache(getReferenceCache());
			normCalc.measure(type, result);
			
			int normCount = result.getValue();
			
			NOO noo = new NOO();
			noo.setDescriptor(this.getDescriptor());
			noo.setReferenceCache(getReferenceCache());
			noo.measure(type, result);
			
			int rfcCount = normCount + result.getValue();
			
			// For example a NORM of 7 plus a NOO of 5 gives 12.
			result.setValue(rfcCount);
		}
	}
}
