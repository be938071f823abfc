/*
 * Constant 64-bit signed value: the long is stored as is, so bounds, masks and value need no
 * widening, and value type 7 selects the I8 cases.
 */
using System;
namespace com.elrevia.sapient.internals.dataflow.values {
	
	public class I8Constant:IntegralConstant {
		private long val;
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
				return 7;
			}
			
		}
		public long Value {
			get {
				return val;
			}
			
		}
		/// <summary>
		/// unchecked reinterprets the top-bit pattern as long.MinValue.
		/// </summary>
		public static long MIN_VALUE = unchecked((long) 0x8000000000000000L);
		public static long MAX_VALUE = 0x7fffffffffffffffL;
		
		public override long minTypeValue() {
			return (MIN_VALUE);
		}
		
		public override long maxTypeValue() {
			return (MAX_VALUE);
		}
		
		public override long typeValueMask() {
			// All 64 bits set, which as a long is -1.
			return (unchecked((long) 0xffffffffffffffffL));
		}
		
		public override int bitSize() {
			return (64);
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (com.elrevia.sapient.internals.apt.AptTypeImpl.Long);
		}
		
		public I8Constant(long val):base() {
			this.val = val;
		}
	}
}
