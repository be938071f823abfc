/*
 * 64-bit signed range of bounds l and h and masks c and s. build tightens the bounds and masks
 * against each other and yields an I8Constant when they leave a single value.
 */
using System;
namespace com.elrevia.sapient.internals.dataflow.values {
	
	public class I8Domain:IntegralDomain {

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
				return 7;
			}
			
		}
		private const long svalueMask = -1L;
		private long l;
		private long h;
		private long c;
		private long s;
		
		public override int bitSize() {
			return (64);
		}
		
		public override long maxTypeValue() {
			return (0x7fffffffffffffffL);
		}
		
		public override long minTypeValue() {
			return (unchecked((long) 0x8000000000000000L));
		}
		
		public override long typeValueMask() {
			return (unchecked((long) 0xffffffffffffffffL));
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (com.elrevia.sapient.internals.apt.AptTypeImpl.Long);
		}
		
		public static IntegralDomain build(long l, long h, long c, long s) {
			if (l >= 0) {
				// For a non-negative low bound, every bit outside valueMask(h) is added to c.
				long mask = valueMask(h);
				c |= ~ mask;
			}
			if (h < 0) {
				// The sign bit joins s when even the high bound is negative.
				s |= unchecked((long) 0x8000000000000000L);
			}
			// Known-zero bits are stripped from h and known-one bits are added to l: h 0xFF with c
			// 0x80 becomes 0x7F, and l 0 with s 1 becomes 1.
			h &= ~ c;
			
			l |= s;
			
			// c and s together equal to -1 means every bit is known, so s is the value.
			if (((c | s)) == svalueMask)
				return new I8Constant(s);
			
			if (l == h)
				return new I8Constant(l);
			
			return new I8Domain(l, h, c, s);
		}
		
		/// <summary>
		/// getEmpty inverts the bounds, while getDefault spans long.MinValue to long.MaxValue with
		/// no known bits.
		/// </summary>
		public static I8Domain getEmpty() {
			return (new I8Domain(0x7fffffffffffffffL, unchecked((long) 0x8000000000000000L), 0x0000000000000000L, 0x0000000000000000L));
		}
		
		public static I8Domain getDefault() {
			return (new I8Domain(unchecked((long) 0x8000000000000000L), 0x7fffffffffffffffL, 0x0000000000000000L, 0x0000000000000000L));
		}
		
		public I8Domain(long l, long h, long c, long s):base() {
			this.l = l;
			this.h = h;
			this.c = c;
			this.s = s;
		}
	}
}
