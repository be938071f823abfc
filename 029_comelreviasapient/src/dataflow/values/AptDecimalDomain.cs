namespace com.elrevia.sapient.dataflow.values
{
	/// <summary>
	/// A decimal range whose bounds are long arrays.
	/// </summary>
	public interface AptDecimalDomain : AptValueDomain
	{
		/// <summary>
		/// The lowest and highest possible values, each held as a long array.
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
		/// Comparisons give an AptBooleanDomain, which can hold both true and false.
		/// </summary>
		AptBooleanDomain doEQ(AptDecimalDomain domain);
    
		AptBooleanDomain doNE(AptDecimalDomain domain);
    
		AptBooleanDomain doLT(AptDecimalDomain domain);
    
		AptBooleanDomain doGT(AptDecimalDomain domain);
    
		AptBooleanDomain doLE(AptDecimalDomain domain);
    
		AptBooleanDomain doGE(AptDecimalDomain domain);
    
		/// <summary>
		/// Arithmetic gives a new decimal domain.
		/// </summary>
		AptDecimalDomain doADD(AptDecimalDomain domain);
    
		AptDecimalDomain doSUB(AptDecimalDomain domain);
    
		AptDecimalDomain doMUL(AptDecimalDomain domain);
    	
		AptDecimalDomain doDIV(AptDecimalDomain domain);
    
		AptDecimalDomain doMOD(AptDecimalDomain domain);
    
		AptDecimalDomain doNEG();
    
		AptDecimalDomain doDEC();
    
		AptDecimalDomain doINC();
	}
	/// <summary>
	/// Domain type codes from 0 to 21; BAD, which is 0, marks an unknown type.
	/// </summary>
	public partial class AptDomainType_Fields{
		// --- General Java types ---
		public const int BAD                  = (int) 0;
		/// <summary>
		/// Signed and unsigned integers by width in bytes; I4 is a four-byte signed integer.
		/// </summary>
		public const int I1                   = (int) 1;
		public const int U1                   = (int) 2;
		public const int I2                   = (int) 3;
		public const int U2                   = (int) 4;
		public const int I4                   = (int) 5;
		public const int U4                   = (int) 6;
		public const int I8                   = (int) 7;
		public const int U8                   = (int) 8;
		public const int CHAR                 = (int) 9;
		/// <summary>
		/// Floating types by width in bytes.
		/// </summary>
		public const int F4                   = (int) 10;
		public const int F8                   = (int) 11;
		public const int D16                  = (int) 12;
		public const int BOOLEAN              = (int) 13;
		public const int OBJECT               = (int) 14;
		public const int ARRAY_OBJECT         = (int) 15;
		public const int STRING               = (int) 16;
		public const int VOID                 = (int) 17;
		public const int METHOD               = (int) 18;
		public const int STRUCT               = (int) 19;
		
		public const int POINTER              = (int) 20;
		public const int NULLABLE             = (int) 21;
		
		 // aliases
		public const int FLOAT = 10; // NORMALIZED
		public const int DOUBLE = 11; // NORMALIZED
	}
}
