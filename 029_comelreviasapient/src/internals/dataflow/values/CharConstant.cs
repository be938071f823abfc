/*
 * Represents one known char value as an integral domain whose low and high bounds are both that
 * value. Its bit masks mark every bit as known. Its type limits span char's 0 to 0xFFFF in 16
 * bits.
 */
using System;
namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptTypeImpl = com.elrevia.sapient.internals.apt.AptTypeImpl;
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	public class CharConstant : IntegralDomain
	{
		public override long LowValue
		{
			get
			{
				return val;
			}
		}

		public override long HighValue
		{
			get
			{
				return val;
			}
		}

		/// <summary>
		/// Known-zero bits are the complement of the value. For 0x0041 this mask has every bit set
		/// except bits 0 and 6, while OnesBitMask returns 0x0041.
		/// </summary>
		public override long ZeroBitMask
		{
			get
			{
					return ~val;
			}
		}

		public override long OnesBitMask
		{
			get
			{
					return val;
			}
		}


		public override int ValueType
		{
			get
			{
				return 9;
			}
		}

		private char val;

		public char Value
		{
			get
			{
				return val;
			}
		}

		public override bool Constant
		{
			get
			{
					return true;
			}
		}

		public override long minTypeValue()
		{
			return ((long)(ulong)char.MinValue);
		}

		public override long maxTypeValue()
		{
			return ((long)(ulong)char.MaxValue);
		}

		public override long typeValueMask()
		{
			return ((long)(ulong)char.MaxValue);
		}

		public override int bitSize()
		{
			return 16;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.Char;
		}

		public CharConstant(char val)
		{
			this.val = val;
		}
	}
}
