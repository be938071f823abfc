/*
 * Describes an unsigned 8-bit value by the range l to h, plus c for the bits known zero and s for
 * the bits known one. build normalises these four and collapses them to a U1Constant once the
 * value is fully known.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
	public class U1Domain : IntegralDomain
	{
		private static sbyte svalueMask = ~0;

		private short l, h, c, s;

		protected override bool Unsigned => true;

		public override long HighValue => h;

		public override long LowValue => l;

		public override long OnesBitMask => s;

		public override long ZeroBitMask => c;

		public override int ValueType => com.elrevia.sapient.dataflow.values.AptDomainType_Fields.U1;

		public override int bitSize()
		{
			return 8;
		}

		public override long maxTypeValue()
		{
			return 255;
		}

		public override long minTypeValue()
		{
			return 0;
		}

		public override long typeValueMask()
		{
			return 255;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.UByte;
		}

		public static IntegralDomain build(short l, short h, short c, short s)
		{
			// Bits outside valueMask(h) become known zero. The high bound then drops its
			// known-zero bits, and the low bound gains the known-one bits.
			c |= (short)(~valueMask(h));
			h &= (short)(~c);
			l |= s;
			// svalueMask is -1, so this holds only when every bit is known. Example: c = -4 and s
			// = 3 give -1, and the result is constant 3.
			if ((c | s) == svalueMask)
			{
				return new U1Constant(s);
			}
			else if (l == h)
			{
				return new U1Constant(l);
			}
			else
			{
				return new U1Domain(l, h, c, s);
			}
		}

		public static U1Domain getEmpty()
		{
			// A low bound above the high bound describes no values.
			return new U1Domain(255, 0, 0, 0);
		}

		public static U1Domain getDefault()
		{
			// -256 is ~255, so only the bits above bit 7 are known zero and none are known one.
			return new U1Domain(0, 255, -256, 0);

		}

		public U1Domain(short l, short h, short c, short s)
		{
			this.l = l;
			this.h = h;
			this.c = c;
			this.s = s;
		}
	}
}
