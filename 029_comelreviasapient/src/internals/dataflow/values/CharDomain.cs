/*
 * Models a set of possible char values as a low bound l and a high bound h, plus two masks: c,
 * returned as ZeroBitMask, and s, returned as OnesBitMask. build normalises the four values and
 * collapses the result to a CharConstant when the masks fix every bit or the bounds meet.
 * getDefault supplies the full char range with no known bits. getEmpty supplies a low bound above
 * its high bound.
 */
using System;

namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptTypeImpl = com.elrevia.sapient.internals.apt.AptTypeImpl;
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	public class CharDomain : IntegralDomain
	{
		public override long HighValue
		{
			get
			{
				return h;
			}
		}

		public override long LowValue
		{
			get
			{
				return l;
			}
		}

		public override long OnesBitMask
		{
			get
			{
					return s;
			}
		}

		public override long ZeroBitMask
		{
			get
			{
					return c;
			}
		}

		/// <summary>
		/// Equals 0xFFFF, so c | s matches it only when each of the 16 bits is recorded in one of
		/// the two masks.
		/// </summary>
		private static char svalueMask = char.MaxValue;

		private char l;

		private char h;

		private char c;

		private char s;

		public override int ValueType
		{
			get
			{
				return 9;
			}
		}

		public override int bitSize()
		{
			return 16;
		}

		public override long maxTypeValue()
		{
			return ((long)(ulong)char.MaxValue);
		}

		public override long minTypeValue()
		{
			return ((long)(ulong)char.MinValue);
		}

		public override long typeValueMask()
		{
			return ((long)(ulong)char.MaxValue);
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.Char;
		}

		public static IntegralDomain build(char l, char h, char c, char s)
		{
			c = (char)(c | ~valueMask(h));
			// With c = 0xFFFA and s = 0x0005 after the line above, h = 0x00FF becomes 0x0005 and l
			// = 0 becomes 0x0005. Then c | s equals 0xFFFF, so CharConstant(5) is returned.
			h = (char)(h & ~c);
			l = (char)(l | s);
			if ((c | s) == svalueMask)
			{
				return new CharConstant(s);
			}
			else if (l == h)
			{
				return new CharConstant(l);
			}
			return new CharDomain(l, h, c, s);
		}

		public static CharDomain getEmpty()
		{
			return new CharDomain((char)0x0001, (char)0x0000, (char)0x0000, (char)0x0000);
		}

		public static CharDomain getDefault()
		{
			return new CharDomain((char)((ulong) char.MinValue), (char)((ulong) char.MaxValue), (char)((ulong) char.MinValue), (char)((ulong) char.MinValue));
		}

		public CharDomain(char l, char h, char c, char s)
		{
			this.l = l;
			this.h = h;
			this.c = c;
			this.s = s;
		}
	}
}
