namespace com.elrevia.sapient.dataflow.values
{
 
	/// <summary>
	/// A boolean domain with a single known value.
	/// </summary>
	public interface AptBooleanConstant : AptBooleanDomain 
	{
		/** Getter for the constant value. */
		bool Value
		{
			// The constant value.
			get;
		}
	}
}
