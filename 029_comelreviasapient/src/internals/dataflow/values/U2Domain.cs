/*
 * Describes an unsigned 16-bit value by the bounds l and h, with c for the bits known zero and s
 * for the bits known one. build normalises them and returns a U2Constant when a single value
 * remains.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
	public class U2Domain : IntegralDomain
	{
		private static short svalueMask = ~0;

		private int l;
		private int h;
		private int c;
		private int s;

		protected override bool Unsigned => true;

		public override long HighValue => h;

		public override long LowValue => l;

		public override long OnesBitMask => s;

		public override long ZeroBitMask => c;

		public override int ValueType => com.elrevia.sapient.dataflow.values.AptDomainType_Fields.U1 * 2;

		public override int bitSize()
		{
			return 16;
		}

		public override long maxTypeValue()
		{
			return 65535;
		}

		public override long minTypeValue()
		{
			return 0;
		}

		public override long typeValueMask()
		{
			return 65535;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.UShort;
		}

		public static IntegralDomain build(int l, int h, int c, int s)
		{
			// Bits outside valueMask(h) become known zero, the high bound drops them, and the low
			// bound takes in the known-one bits.
			c |= ~valueMask(h);
			h &= ~c;
			l |= s;
			// svalueMask is -1, so the result is constant s only when every bit is known in c or
			// s. Example: c = -6 and s = 5 give -1, and the result is constant 5.
			if ((c | s) == svalueMask)
			{
				return new U2Constant(s);
			}
			else if (l == h)
			{
				return new U2Constant(l);
			}
			else
			{
				return new U2Domain(l, h, c, s);
			}
		}

		public static U2Domain getEmpty()
		{
			// A low bound of 65535 above a high bound of 0 describes no values.
			return new U2Domain(65535, 0, 0, 0);
		}

		public static U2Domain getDefault()
		{
			// ~65535 marks the bits above bit 15 as known zero, and no bit is known one.
			return new U2Domain(0, 65535, ~65535, 0);
		}

		public U2Domain(int l, int h, int c, int s)
		{
			this.l = l;
			this.h = h;
			this.c = c;
			this.s = s;
		}

	}
}
