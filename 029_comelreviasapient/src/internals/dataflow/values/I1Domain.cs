/*
 * Range of 8-bit signed values kept as bounds l and h plus bit masks c and s, exposed through
 * ZeroBitMask and OnesBitMask. build tightens the four values against each other and returns an
 * I1Constant once they fix a single value; getEmpty and getDefault give the inverted range and the
 * full range.
 */
using System;
namespace com.elrevia.sapient.internals.dataflow.values {
	
	public class I1Domain:IntegralDomain {
		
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
				return 1;
			}
			
		}
		private const sbyte svalueMask = (sbyte) - 1;
		private sbyte l;
		private sbyte h;
		private sbyte c;
		private sbyte s;
		
		public override int bitSize() {
			return (8);
		}
		
		public override long maxTypeValue() {
			return (0x7fL);
		}
		
		public override long minTypeValue() {
			return (-0x80L);
		}
		
		public override long typeValueMask() {
			return (0xffL);
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (com.elrevia.sapient.internals.apt.AptTypeImpl.Byte);
		}
		
		public static IntegralDomain build(sbyte l, sbyte h, sbyte c, sbyte s) {
			// With a non-negative low bound, the bits outside valueMask(h) are added to c.
			if (l >= 0) {
				int mask = valueMask(h);
				c |= (sbyte) (~ mask);
			}
			// A negative high bound means the sign bit is set in every value, so it joins s.
			if (h < 0) {
				s |= unchecked((sbyte) 0x80);
			}
			h &= (sbyte) (~ c);
			
			l |= s;
			
			// When c and s together cover all 8 bits, s is the value: s 5 with c (sbyte)0xFA gives
			// -1.
			if ((c | s) == svalueMask)
				return new I1Constant(s);
			
			if (l == h)
				return new I1Constant(l);
			
			return new I1Domain(l, h, c, s);
		}
		
		public static I1Domain getEmpty() {
			// Low 127 above high -128 marks a range with no values.
			return (new I1Domain((sbyte) 0x7f, unchecked((sbyte) 0x80), (sbyte) 0x00, (sbyte) 0x0000));
		}
		
		public static I1Domain getDefault() {
			return (new I1Domain(unchecked((sbyte) 0x80), (sbyte) 0x7f, (sbyte) 0x00, (sbyte) 0x0000));
		}
		
		public I1Domain(sbyte l, sbyte h, sbyte c, sbyte s):base() {
			this.l = l;
			this.h = h;
			this.c = c;
			this.s = s;
		}
	}
}
