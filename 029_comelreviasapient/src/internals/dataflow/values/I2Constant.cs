/*
 * Constant 16-bit signed value: both bounds and OnesBitMask return the stored short, ZeroBitMask
 * returns its complement, and value type 3 routes IntegralConstant's buildSelf to the I2 classes.
 */
using System;
namespace com.elrevia.sapient.internals.dataflow.values {
	
	public class I2Constant:IntegralConstant {
		private short val;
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
				// ~ works on the widened value, so val 0 gives -1, with all 64 bits set.
				return (~ val);
			}
			
		}
		override public long OnesBitMask {
			get {
				// Not masked to 16 bits: val -1 yields -1 here, while I1Constant masks to its
				// width.
				return (val);
			}
			
		}
		override public int ValueType {
			get {
				return 3;
			}
			
		}
		public short Value {
			get {
				return val;
			}
			
		}
		/// <summary>
		/// The type range is -32768 to 32767.
		/// </summary>
		public static long MIN_VALUE = - (System.Int32) 0x8000;
		public static long MAX_VALUE = 0x7fff;
		
		public override long minTypeValue() {
			return (MIN_VALUE);
		}
		
		public override long maxTypeValue() {
			return (MAX_VALUE);
		}
		
		public override long typeValueMask() {
			return (0xffff);
		}
		
		public override int bitSize() {
			return (16);
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (com.elrevia.sapient.internals.apt.AptTypeImpl.Short);
		}
		
		public I2Constant(short val):base() {
			this.val = val;
		}
	}
}
