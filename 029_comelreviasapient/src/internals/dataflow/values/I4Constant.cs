/*
 * Constant 32-bit signed value, with value type 5 routing IntegralConstant's results to the I4
 * classes; the masks are the value and its complement, widened to long.
 */
using System;
namespace com.elrevia.sapient.internals.dataflow.values {
	
	public class I4Constant:IntegralConstant {
		private int val;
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
				return (~ val);
			}
			
		}
		override public long OnesBitMask {
			get {
				return (val);
			}
			
		}
		override public int ValueType {
			get {
				return 5;
			}
			
		}
		public int Value {
			get {
				return val;
			}
			
		}
		/// <summary>
		/// The L suffix makes 0x80000000 the long 2147483648, so negating it gives -2147483648.
		/// </summary>
		public static long MIN_VALUE = - 0x80000000L;
		public static long MAX_VALUE = 0x7fffffff;
		
		public override long minTypeValue() {
			return (MIN_VALUE);
		}
		
		public override long maxTypeValue() {
			return (MAX_VALUE);
		}
		
		public override long typeValueMask() {
			// 0xffffffff is a uint literal, so it widens to 4294967295 rather than -1.
			return (0xffffffff);
		}
		
		public override int bitSize() {
			return (32);
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (com.elrevia.sapient.internals.apt.AptTypeImpl.Int);
		}
		
		public I4Constant(int val):base() {
			this.val = val;
		}
	}
}
