/*
 * Represents one known unsigned 8-bit value as a one-point range with fully known bits. Both
 * bounds equal the value, its one bits are the known ones, and every other bit, including those
 * above bit 7, is known zero.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
	/**
	* Byte constants are unsigned, i. e., 0 <= c <= BYTE_MAX_VALUE = +255.
	* 255 is the maximum unsigned value for a 8-bit integer type.
	*/
	public class U1Constant : IntegralConstant
	{
		public static long MIN_VALUE = 0;
		public static long MAX_VALUE = 255;

		public override long LowValue => val;

		public override long HighValue => val;

		/// <summary>
		/// Example: value 5 gives ones mask 5 and zero mask ~5, whose bits above bit 7 are all set.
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
			return 255;
		}

		public override int bitSize()
		{
			return 8;
		}

		public override int ValueType => com.elrevia.sapient.dataflow.values.AptDomainType_Fields.U1;

		private short val;

		public U1Constant(short val)
		{
			this.val = val;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.UByte;
		}

		public short Value => val;
	}
}
