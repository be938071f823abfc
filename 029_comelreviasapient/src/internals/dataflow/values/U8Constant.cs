/*
 * Represents one known unsigned 64-bit value in a signed long, so values above long.MaxValue read
 * as negative. Both bounds equal it, and its bits split into known ones and known zeros.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
	public class U8Constant : IntegralConstant
	{
		public static long MIN_VALUE = 0;
		/// <summary>
		/// -1 has all 64 bits set, which read unsigned is the largest 64-bit value.
		/// </summary>
		public static long MAX_VALUE = -1;

		public override long LowValue => val;

		public override long HighValue => val;

		/// <summary>
		/// Every bit not set in val is known zero. Example: val 5 gives the zero mask ~5.
		/// </summary>
		public override long ZeroBitMask => ~val;

		public override long OnesBitMask => val;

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
			return ~0;
		}

		public override int bitSize()
		{
			return 64;
		}

		public override int ValueType => com.elrevia.sapient.dataflow.values.AptDomainType_Fields.U1 * 4;

		private long val;

		public  U8Constant(long val)
		{
			this.val = val;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.ULong;
		}

		public long Value => val;
	}
}
