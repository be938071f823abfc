/*
 * Value domain for decimal numbers in the dataflow analysis: bounds are held as long arrays,
 * comparisons yield boolean domains and arithmetic yields new decimal domains. The file also
 * declares part of AptDomainType_Fields, the shared kind codes numbered 0 to 21.
 */
namespace com.elrevia.sapient.dataflow.values
{
	public interface AptDecimalDomain : AptValueDomain
	{
		/// <summary>
		/// Both bounds come back as arrays of longs rather than single longs, and MaxValue uses the
		/// same form.
		/// </summary>
		long[] MinValue
		{
			get;
		}
    	
		long[] MaxValue
		{
			get;
		}
    	
		/// <summary>
		/// Comparisons return an AptBooleanDomain rather than a bool, so one result can be possibly
		/// true and possibly false at once.
		/// </summary>
		AptBooleanDomain doEQ(AptDecimalDomain domain);
    
		AptBooleanDomain doNE(AptDecimalDomain domain);
    
		AptBooleanDomain doLT(AptDecimalDomain domain);
    
		AptBooleanDomain doGT(AptDecimalDomain domain);
    
		AptBooleanDomain doLE(AptDecimalDomain domain);
    
		AptBooleanDomain doGE(AptDecimalDomain domain);
    
		/// <summary>
		/// Arithmetic takes and returns the same domain type, so results feed straight into further
		/// operations.
		/// </summary>
		AptDecimalDomain doADD(AptDecimalDomain domain);
    
		AptDecimalDomain doSUB(AptDecimalDomain domain);
    
		AptDecimalDomain doMUL(AptDecimalDomain domain);
    	
		AptDecimalDomain doDIV(AptDecimalDomain domain);
    
		AptDecimalDomain doMOD(AptDecimalDomain domain);
    
		/// <summary>
		/// Unary operations take no argument and work on this domain alone.
		/// </summary>
		AptDecimalDomain doNEG();
    
		AptDecimalDomain doDEC();
    
		AptDecimalDomain doINC();
	}
	public partial class AptDomainType_Fields{
		// --- General Java types ---
		public const int BAD                  = 0;
		public const int I1                   = 1;
		public const int U1                   = 2;
		public const int I2                   = 3;
		public const int U2                   = 4;
		public const int I4                   = 5;
		public const int U4                   = 6;
		public const int I8                   = 7;
		public const int U8                   = 8;
		public const int CHAR                 = 9;
		public const int F4                   = 10;
		public const int F8                   = 11;
		public const int D16                  = 12;
		public const int BOOLEAN              = 13;
		public const int OBJECT               = 14;
		public const int ARRAY_OBJECT         = 15;
		public const int STRING               = 16;
		public const int VOID                 = 17;
		public const int METHOD               = 18;
		public const int STRUCT               = 19;
		
		public const int POINTER              = 20;
		public const int NULLABLE             = 21;
		
		 // aliases
		public const int FLOAT = 10; // NORMALIZED
		/// <summary>
		/// FLOAT and DOUBLE hold the same values as F4 and F8, so either name matches the same
		/// kind. The class is partial, so other declarations may add constants to it.
		/// </summary>
		public const int DOUBLE = 11; // NORMALIZED
	}
}
