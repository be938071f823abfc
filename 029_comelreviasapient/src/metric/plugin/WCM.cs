/*
 * Gets the changing methods from CM.changingMethods using the reference cache. For each method it
 * adds three measureWeight counts, one for each kind of reference the cache returns: simple, field
 * and method.
 */
using System.Collections;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{

	/// <summary>
	/// Sums, over the changing methods of a class, the references they make
	/// to members declared by the class itself.
	/// </summary>
	public class WCM : ClassMetric
	{
		public override void measure(AptClass type,IMetricResult result)
		{
			int total = 0;
			IEnumerator changingMethodsIt = CM.changingMethods(type,getReferenceCache()).GetEnumerator();
			
			while(changingMethodsIt.MoveNext())
			{
				var method = (AptMethod)changingMethodsIt.Current;

				total += measureWeight(type,getReferenceCache().getSimpleReferences(method).GetEnumerator());
				total += measureWeight(type,getReferenceCache().getFieldReferences(method).GetEnumerator());
				total += measureWeight(type,getReferenceCache().getMethodReferences(method).GetEnumerator());
			}
			result.setValue(total);
		}

		private static int measureWeight(AptClass type,IEnumerator i)
		{
			int ret = 0;
			while (i.MoveNext())
			{
				// Only members declared directly in type count. A reference to a member declared
				// in a base class adds nothing, even when it is reached through type.
				if (((AptObject) i.Current).DeclaringClass == type)
				{
					ret++;
				}
			}
			return ret;
		}
	}
}
