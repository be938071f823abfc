namespace com.elrevia.sapient.dataflow.values
{
	/// <summary>
	/// An integer range together with bit masks.
	/// </summary>
	public interface AptIntegralDomain : AptValueDomain
	{
		// The calculated Values of this IntegralDomain may be anywhere in the range
		// between this low- and this high-Value
		long LowValue
		{
			get;
		}
    	
		long HighValue
		{
			get;
		}
    	
		/// <summary>
		/// Bit masks for the bits that are known to be zero and known to be one.
		/// </summary>
		long ZeroBitMask
		{
			get;
		}
    	
		long OnesBitMask
		{
			get;
		}
    	
		// Checks if the range has bounded(0) or has a bad(-1) or overflow(1) range.
		int getOutOfBounds();
    	
		// type specific
		long minTypeValue();
    	
		/// <summary>
		/// The limits of the integer type.
		/// </summary>
		long maxTypeValue();
    	
		//long Value used for bitOperations
		long typeValueMask();
    	
		/// <summary>
		/// The number of bits in the type.
		/// </summary>
		int bitSize();

		/// <summary>
		/// Comparisons give an AptBooleanDomain.
		/// </summary>
		AptBooleanDomain doEQ(AptIntegralDomain domain);

		AptBooleanDomain doNE(AptIntegralDomain domain);

		AptBooleanDomain doLT(AptIntegralDomain domain);

		AptBooleanDomain doGT(AptIntegralDomain domain);

		AptBooleanDomain doLE(AptIntegralDomain domain);

		AptBooleanDomain doGE(AptIntegralDomain domain);

		/// <summary>
		/// Arithmetic, bitwise and shift operations each give a new domain.
		/// </summary>
		AptIntegralDomain doADD(AptIntegralDomain domain);
    
		AptIntegralDomain doSUB(AptIntegralDomain domain);

		AptIntegralDomain doMUL(AptIntegralDomain domain);

		AptIntegralDomain doDIV(AptIntegralDomain domain);

		AptIntegralDomain doMOD(AptIntegralDomain domain);

		AptIntegralDomain doBAND(AptIntegralDomain domain);

		AptIntegralDomain doBOR(AptIntegralDomain domain);

		AptIntegralDomain doBXOR(AptIntegralDomain domain);

		AptIntegralDomain doShiftLeft(AptIntegralDomain domain);

		AptIntegralDomain doShiftRight(AptIntegralDomain domain);

		/// <summary>
		/// An unsigned shift fills the vacated bits with zeros.
		/// </summary>
		AptIntegralDomain doUnsignedShiftRight(AptIntegralDomain domain);

		AptIntegralDomain doNEG();

		/// <summary>
		/// Bitwise complement.
		/// </summary>
		AptIntegralDomain doCOM();

		AptIntegralDomain doDEC();

		AptIntegralDomain doINC();
	}
}
