using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.dataflow
{
	/**
	 * Represents an API method that is explicitly known to the analysis; its
	 * behavior can be described in name, where Java class and method signature are
	 * given by Java source analysis description; this is usually used for native
	 * methods that are more or less proxies to well known methods or operations.
	 */

	public interface IKnownMethod 
	{
		/// <summary>
		/// The value domain the method is known to return.
		/// </summary>
		AptValueDomain ReturnValue { get; }
    	
		/// <summary>
		/// When false, a call to the method leaves state unchanged.
		/// </summary>
		bool hasSideEffect();
    	
		/// <summary>
		/// The value domain of the argument at the given index.
		/// </summary>
		AptValueDomain getParameterValue(int arg);
	}
}
