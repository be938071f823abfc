/*
 * Represents one known unsigned 16-bit value. Both bounds equal it, its one bits form the
 * known-ones mask, and all other bits, including those above bit 15, are known zero. Its ValueType
 * matches U2Domain's.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
	public class U2Constant : IntegralConstant
	{
		public static long MIN_VALUE = 0;
		public static long MAX_VALUE = 65535;

		public override long LowValue => val;

		public override long HighValue => val;

		/// <summary>
		/// Example: value 5 gives ones mask 5 and zero mask ~5.
		/// </summary>
		public override long ZeroBitMask => ~((long)val);

		public override long OnesBitMask => (long)val;

		public override long minTypeValue()
		{
			return MIN_VALUE;
		}

		public override long maxTypeValue()
		{
			return MAX_VALUE;
		}

		public override long typeValueMask()
		{
			return 65535;
		}

		public override int bitSize()
		{
			return 16;
		}

		public override int ValueType => com.elrevia.sapient.dataflow.values.AptDomainType_Fields.U1 * 2;

		private int val;

		public U2Constant(int val)
		{
			this.val = val;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.UShort;
		}

		public int Value => val;

	}
}
