
namespace com.elrevia.sapient.dataflow.values {
	/// <summary>
	/// The other spellings the files use for the domain type codes.
	/// </summary>
	public partial class AptDomainType_Fields{
		public const int INTEGER1 = I1;
		public const int UNSIGNED_INTEGER1 = U1;
		public const int INTEGER2 = I2;
		public const int UNSIGNED_INTEGER2 = U2;
		public const int INTEGER4 = I4;
		public const int UNSIGNED_INTEGER4 = U4;
		public const int INTEGER8 = I8;
		public const int UNSIGNED_INTEGER8 = U8;
		public const int SIGNED_CHAR = I1;
		public const int SIGNED_SHORT = I2;
		public const int SIGNED_INT = I4;
		public const int SIGNED_LONG = I8;
		public const int UNSIGNED_CHAR = U1;
		public const int UNSIGNED_SHORT = U2;
		public const int UNSIGNED_INT = U4;
		public const int UNSIGNED_LONG = U8;
		public const int SHORT = I2;
		public const int INT = I4;
		public const int LONG = I8;
		public const int R4 = F4;
		public const int R8 = F8;
		public const int ARRAY = ARRAY_OBJECT;
		public const int PTR = POINTER;
		public const int POINTER_DOMAIN = POINTER;
		public const int VOID_DOMAIN = VOID;
		public const int STRUCT_DOMAIN = STRUCT;
		/// <summary>
		/// Codes no domain reports; a test against one of them never holds.
		/// </summary>
		public const int THISINSTANCE = 22;
		public const int LOWEST_VALUE_TYPE = 23;
		public const int BIG_INTEGER = 24;
		public const int BIT = 25;
		public const int ENUM = 26;
		public const int UNI = 27;
	}
}
