/*
 * Constant 8-bit signed value: both bounds return the stored sbyte, the bit masks are derived from
 * it, and value type 1 selects the I1 cases of IntegralConstant's buildSelf and buildSelfDomain.
 */
namespace com.elrevia.sapient.internals.dataflow.values {
	
	public class I1Constant:IntegralConstant {
		private sbyte val;
		override public long LowValue {
			get {
				return (val);
			}
			
		}
		override public long HighValue {
			get {
				return (val);
			}
			
		}
		override public long ZeroBitMask {
			get {
				// ~ works on the widened value, so val 5 gives every bit set except bits 0 and 2,
				// including all those above bit 7.
				return (~ val);
			}
			
		}
		override public long OnesBitMask {
			get {
				// Only the low 8 bits are kept: val -1 gives 0xFF, not -1.
				return (val & 0xff);
			}
			
		}
		override public int ValueType {
			get {
				return 1;
			}
			
		}
		public sbyte Value {
			get {
				return val;
			}
			
		}
		public static long MIN_VALUE = - (System.Int32) 0x80;
		public static long MAX_VALUE = 0x7f;
		
		public override long minTypeValue() {
			return (MIN_VALUE);
		}
		
		public override long maxTypeValue() {
			return (MAX_VALUE);
		}
		
		public override long typeValueMask() {
			return (0xff);
		}
		
		public override int bitSize() {
			return (8);
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (com.elrevia.sapient.internals.apt.AptTypeImpl.Byte);
		}
		
		public I1Constant(sbyte val):base() {
			this.val = val;
		}
	}
}
