/*
 * 16-bit signed range with bounds l and h and masks c and s. build normalises the four values and
 * collapses them to an I2Constant when the masks cover every bit or the bounds meet.
 */
using System;
namespace com.elrevia.sapient.internals.dataflow.values {
	
	public class I2Domain:IntegralDomain {
		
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
				return 3;
			}
			
		}
		private const short svalueMask = (short) - 1;
		private short l;
		private short h;
		private short c;
		private short s;
		
		public override int bitSize() {
			return (16);
		}
		
		public override long maxTypeValue() {
			return (0x7fffL);
		}
		
		public override long minTypeValue() {
			return (-0x8000L);
		}
		public override long typeValueMask() {
			return (0xffffL);
		}
		
		public override com.elrevia.sapient.apt.AptType frontEndType() {
			return (com.elrevia.sapient.internals.apt.AptTypeImpl.Short);
		}
		
		public static IntegralDomain build(short l, short h, short c, short s) {
			// A non-negative low bound lets every bit outside valueMask(h) be added to c.
			if (l >= 0) {
				int mask = valueMask(h);
				c |= (short) (~ mask);
			}
			if (h < 0) {
				s |= unchecked((short) 0x8000);
			}
			// Bits set in c are cleared from h and bits set in s are set in l, so the bounds agree
			// with the masks: c 0x00F0 with h 0x00FF gives h 0x000F.
			h &= (short) (~ c);
			
			l |= s;
			
			if (((c | s)) == svalueMask)
				return new I2Constant(s);
			
			// Equal bounds also fix a single value.
			if (l == h)
				return new I2Constant(l);
			
			return new I2Domain(l, h, c, s);
		}
		
		public static I2Domain getEmpty() {
			// Low 32767 above high -32768 marks a range with no values.
			return (new I2Domain((short) 0x7FFF, unchecked((short) 0x8000), (short) 0x0000, (short) 0x0000));
		}
		
		public static I2Domain getDefault() {
			return (new I2Domain(unchecked((short) 0x8000), (short) 0x7fff, (short) 0x0000, (short) 0x0000));
		}
		
		public I2Domain(short l, short h, short c, short s):base() {
			this.l = l;
			this.h = h;
			this.c = c;
			this.s = s;
		}
	}
}
