/*
 * Value domain for floating-point numbers in the dataflow analysis: a LowValue to HighValue range
 * plus a StateMask of flags for infinities, NaN and zero. Comparisons yield boolean domains that
 * can be possibly true and possibly false at once, while arithmetic, including power, yields new
 * floating-point domains.
 */
namespace com.elrevia.sapient.dataflow.values
{
	public interface AptFloatingPointDomain : AptValueDomain
	{
		// The calculated Values of this FloatingPoint may be anywhere in the range
		// between this low- and this high-Value
		double LowValue
		{
			get;
		}
    	
		double HighValue
		{
			get;
		}
    	
		// The floating-point type
		int StateMask
		{
			get ;
		}
    	
		/// <summary>
		/// minTypeValue and maxTypeValue give the limits of the type itself, kept apart from the
		/// LowValue to HighValue range.
		/// </summary>
		double minTypeValue();
    	
		double maxTypeValue();
    	
		/// <summary>
		/// The mayBe and contains queries come in pairs that match the MAY_BE and CONTAINS bits of
		/// AptFloatingPointDomain_Fields.
		/// </summary>
		bool mayBePositiveInfinity();
    	
		bool mayBeNegativeInfinity();
    	
		bool mayBeNaN();
    	
		bool containsPositiveInfinity();
    	
		bool containsNegativeInfinity();
    	
		bool containsNaN();
    	
		bool containsZero();

		AptBooleanDomain doEQ(AptFloatingPointDomain domain);

		AptBooleanDomain doNE(AptFloatingPointDomain domain);
		
		AptBooleanDomain doLT(AptFloatingPointDomain domain);

		AptBooleanDomain doGT(AptFloatingPointDomain domain);

		AptBooleanDomain doLE(AptFloatingPointDomain domain);

		AptBooleanDomain doGE(AptFloatingPointDomain domain);

		AptFloatingPointDomain doADD(AptFloatingPointDomain domain);

		AptFloatingPointDomain doSUB(AptFloatingPointDomain domain);

		AptFloatingPointDomain doMUL(AptFloatingPointDomain domain);

		AptFloatingPointDomain doPOW(AptFloatingPointDomain domain);

		AptFloatingPointDomain doDIV(AptFloatingPointDomain domain);

		AptFloatingPointDomain doMOD(AptFloatingPointDomain domain);

		AptFloatingPointDomain doNEG();

		AptFloatingPointDomain doDEC();

		AptFloatingPointDomain doINC();
	}
	/// <summary>
	/// Bits for StateMask. Each is a distinct power of two, so they combine with bitwise OR; a
	/// range that may be NaN and also contains zero has the mask 0x4 | 0x40 = 0x44.
	/// </summary>
	public struct AptFloatingPointDomain_Fields{
		
		 // Checks for conditions, that usually ends in not_a_number result, but 
		 // can be remedied (-infinity/infinity)
		public const int MAY_BE_POSITIVE_INFINITY      = (int) 0x1;
		public const int MAY_BE_NEGATIVE_INFINITY      = (int) 0x2;
		public const int MAY_BE_NAN                    = (int) 0x4;
		public const int CONTAINS_POSITIVE_INFINITY    = (int) 0x8;
		public const int CONTAINS_NEGATIVE_INFINITY    = (int) 0x10;
		public const int CONTAINS_NAN                  = (int) 0x20;
		public const int CONTAINS_ZERO                 = (int) 0x40;
	}
}
