using Elrevia.Together.InternalAPI.Util;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.core.metric;

namespace com.elrevia.sapient.metric.plugin
{
	/// <summary>
	/// The Message Passing Coupling(MPC) for a method is defined as the number of sent messages 
	/// implemented in the source code of the method. It counts the methods, default constructors
	/// and properties referenced by the method, other than the method itself, and object creations.
	/// Both static and dynamic messages are counted.
	/// </summary>
	public class MPC:MethodMetric
	{
		public override void  measure(AptMethod method, IMetricResult result)
		{
			result.setValue(computeResult(method, getReferenceCache()));
		}
		
		/// <summary>
		/// Counts distinct method, default-constructor and property references, excluding the
		/// method itself, plus object creations. Two references to one method count once if the set
		/// holds them once.
		/// </summary>
		private static int computeResult(AptMethod method, IReferenceCache cache)
		{
			int res = 0;
			Hashset refs = cache.getMethodReferences(method);
			// The set returned for the method is extended in place, so constructor and property
			// references join the same pass.
			refs.AddRange(cache.getDefaultConstructorReferences(method));
			refs.AddRange(cache.getPropertyReferences(method));
            AptObject referenced;
			foreach (var item in refs)
			{
			    referenced = (AptObject)item;
				if (referenced is AptMethod)
				{
					AptMethod m = (AptMethod) referenced;
					// A recursive call is not a sent message, so the method itself is skipped.
					if (m != method)
					{
						res++;
					}
				}
				else if (referenced is AptObjectCreationExpression)
				{
					res++;
				}
			}
			return res;
		}
	}
}
