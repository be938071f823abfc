/*
 * 32-bit signed range held as int bounds and masks. build normalises them and returns an
 * I4Constant when one value remains, and getEmpty and getDefault supply the inverted and the full
 * ranges.
 */
using System;
namespace com.elrevia.sapient.internals.dataflow.values {
	
	public class I4Domain:IntegralDomain {
		
		override public long HighValue {
			get {
				return (h);
			}
			
		}
		override public long LowValue {
			get {
				return (l);
			}
			
		}
		override public long OnesBitMask {
			get {
				return (s);
			}
			
		}
		override public long ZeroBitMask {
			get {
				return (c);
			}
			
		}
		override public int ValueType {
			get {
				return 5;
			}
			
		}
		private const int svalueMask = - 1;
		private int l;
		private int h;
		private int c;
		private int s;
		
		public override int bitSize() {
			return (32);
		}
		
		public override long maxTypeValue() {
			return (0x7fffffffL);
		}
		
		public override long minTypeValue() {
			// Reinterpreting 0xffffffff80000000 as a long gives -2147483648.
			return (unchecked((long) 0xffffffff80000000L));
		}
		
		public override long typeValueMask() {
			return (0xffffffffL);
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (com.elrevia.sapient.internals.apt.AptTypeImpl.Int);
		}
		
		public static IntegralDomain build(int l, int h, int c, int s) {
			if (l >= 0) {
				int mask = valueMask(h);
				c |= ~ mask;
			}
			if (h < 0) {
				// 0x80000000 as an int is the sign bit; adding it to s records that every value is
				// negative.
				s |= unchecked((int) 0x80000000);
			}
			h &= ~ c;
			
			l |= s;
			
			// When all 32 bits are known, s holds the value: s 7 with c ~7 gives 7.
			if (((c | s)) == svalueMask)
				return new I4Constant(s);
			
			if (l == h)
				return new I4Constant(l);
			
			return new I4Domain(l, h, c, s);
		}
		
		public static I4Domain getEmpty() {
			// Low bound int.MaxValue above high bound int.MinValue marks a range with no values.
			return (new I4Domain(0x7FFFFFFF, unchecked((int) 0x80000000), 0x00000000, 0x00000000));
		}
		
		public static I4Domain getDefault() {
			return (new I4Domain(unchecked((int) 0x80000000), 0x7FFFFFFF, 0x00000000, 0x00000000));
		}
		
		public I4Domain(int l, int h, int c, int s):base() {
			this.l = l;
			this.h = h;
			this.c = c;
			this.s = s;
		}
	}
}
