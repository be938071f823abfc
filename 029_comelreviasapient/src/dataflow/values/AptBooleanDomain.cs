namespace com.elrevia.sapient.dataflow.values
{
	 
	/// <summary>
	/// A boolean abstract value kept as a bit mask.
	/// </summary>
	public interface AptBooleanDomain : AptValueDomain 
	{
		/**
		 * Returns ture if this Constant my be true.
		 */
		bool mayBeTrue();
    
		/**
		 * Returns ture if this Constant my be falae.
		 */
		bool mayBeFalse();
    
		/**
		 * Returns true if this Constant contains the value true.
		 */
		bool containsTrue();
    
		/**
		 * Returns true if this Constant contains the value false.
		 */
		bool containsFalse();
    
		/**
		 * Returns this domain as a constant.
		 */
		AptBooleanConstant asConstant();
    	
		/// <summary>
		/// Made up of AptBooleanDomain_Fields flags; may flags mean possible, contains flags mean
		/// certain to occur.
		/// </summary>
		int getMask();
    	
		/// <summary>
		/// Each operation combines two masks and returns a new domain.
		/// </summary>
		AptBooleanDomain doEQ(AptBooleanDomain domain);
    	
		AptBooleanDomain doNE(AptBooleanDomain domain);
    	
		AptBooleanDomain doAND(AptBooleanDomain domain);
    
		AptBooleanDomain doOR(AptBooleanDomain domain);
    	
		AptBooleanDomain doXOR(AptBooleanDomain domain);
    
		AptBooleanDomain doNOT();
	}
	/// <summary>
	/// Flags are single bits, so they can be combined. For example 1|2 = 3 means the value may be
	/// true or false.
	/// </summary>
	public struct AptBooleanDomain_Fields
	{
		public const int MAY_BE_TRUE = 1;
		public const int MAY_BE_FALSE = 2;
		public const int CONTAINS_TRUE = 4;
		public const int CONTAINS_FALSE = 8;
	}
}
