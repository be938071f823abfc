using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace  com.elrevia.sapient.internals.dataflow.values
{

	public class FloatDomain:FloatingPointDomain
	{
	
		/// <seealso cref="#LowValue">
		/// </seealso>
		protected internal System.Single lowValue;

		/// <seealso cref="#HighValue">
		/// </seealso>
		protected internal System.Single highValue;

		/// <summary> The smallest value allowed in this domain.
		/// <p>
		/// This number may be "infinite" or have any of the special states specified
		/// in the class comments, and need not be smaller than the number returned by
		/// <code>getHigh</code>.
		/// </summary>
		/// <returns> the low value.
		/// </returns>
		/// <seealso cref="#getHigh">
		/// </seealso>
		/// <seealso cref="#getLowType">
		/// </seealso>
		/// <seealso cref="#getHighType">
		/// </seealso>
		public override double LowValue => lowValue;

		/// <summary> The largest value allowed in this domain.
		/// <p>
		/// This number may be "infinite" or have any of the special states specified
		/// in the class comments, and need not be larger than the number returned by
		/// <code>getLow</code>.
		/// </summary>
		/// <returns> the high value of this domain.
		/// </returns>
		/// <seealso cref="#getLow">
		/// </seealso>
		/// <seealso cref="#getHighType">
		/// </seealso>
		public override double HighValue => highValue;

		/// <summary> Returns the kind of this domain.</summary>
		public override int ValueType => 10;

		public override double minTypeValue()
		{
			return (- System.Single.MaxValue);
		}

		public override double maxTypeValue()
		{
			return System.Single.MaxValue;
		}

		public override com.elrevia.sapient.apt.AptType frontEndType()
		{
			return AptTypeImpl.Float;
		}
		/// <summary>factory method for the default domain </summary>
		public static FloatDomain getDefault()
		{
			// Single.MinValue is the most negative finite float, so the default spans every finite
			// value.
			return new FloatDomain(System.Single.MinValue, System.Single.MaxValue);
		}
		
		/// <summary> factory method for the empty domain </summary>
		public static FloatDomain getEmpty()
		{
			// Low above high with no state bits is how this factory marks an empty range.
			return new FloatDomain(System.Single.MaxValue, System.Single.MinValue, 0);
		}
		
		/// <summary> factory method for the  domain. The domain returned depends on the
		/// lowValue and highValue , currently a constant or a normal domain.
		/// This is a generic factory method which will be called by any of
		/// numeric domain classes.
		/// call another build just with Mask, and build accordingly
		/// </summary>
		public static com.elrevia.sapient.dataflow.values.AptFloatingPointDomain build(System.Single lowValue, System.Single highValue)
		{
			// Mask 2 when low is negative infinity, else 1 when high is positive infinity, else 0;
			// the mask is not used when building.
			return build(lowValue == System.Single.NegativeInfinity?2:
				(highValue == System.Single.PositiveInfinity)?1:
				0  , lowValue, highValue);
		}
		
		/// <summary> build the domain with the given state</summary>
		public static com.elrevia.sapient.dataflow.values.AptFloatingPointDomain build(int mask, System.Single lowValue, System.Single highValue)
		{
			// Equal bounds give a FloatConstant rather than a range.
			if (lowValue == highValue)
				return new FloatConstant(lowValue);
			
			return new FloatDomain(lowValue, highValue);
		}
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain selfDefault()
		{
			return getDefault();
		}

		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doADD(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain)
		{
			// Bounds add pairwise and the state bits of both sides are merged; bit 64 is always
			// cleared because a sum need not keep it.
			return new FloatDomain(lowValue + (float) domain.LowValue, highValue + (float) domain.HighValue, (StateMask | domain.StateMask) & ~64);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doDEC()
		{
			// Decrement shifts both bounds by one and clears bit 64, like addition.
			return new FloatDomain(lowValue - (float) 1.0, highValue - (float) 1.0, StateMask & ~64);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doDIV(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain)
		{
			System.Single low = lowValue;
			System.Single high = highValue;
			System.Single anotherLow = (float) domain.LowValue;
			System.Single anotherHigh = (float) domain.HighValue;
			// Only the 4 and 32 bits of either operand carry into every quotient; the 1, 2, 8, 16
			// and 64 bits are chosen per branch below.
			int tempMask = (stateMask | domain.StateMask) & 36;
			if (anotherLow > 0)
			{
				if (low >= 0)
				{
					// low..high / anotherLow..anotherHigh  ==>  low/anotherHigh .. high/anotherLow
					return new FloatDomain(low / anotherHigh, high / anotherLow, tempMask | (StateMask & 1));
				}
				else if (high <= 0)
				{
					// low..high / anotherLow..anotherHigh  ==>  low/anotherLow .. high / anotherHigh
					return new FloatDomain(low / anotherLow, high / anotherHigh, tempMask | (StateMask & 2));
				}
				else
				{
					// low..high / anotherLow..anotherHigh  ==>  low/anotherLow .. high / anotherLow
					return new FloatDomain(low / anotherLow, high / anotherLow, tempMask | (StateMask & 3));
				}
			}
			else if (anotherHigh < 0)
			{
				if (low >= 0)
				{
					// low..high / anotherLow..anotherHigh  ==>  high/anotherHigh .. low/anotherLow
					return new FloatDomain(high / anotherHigh, low / anotherLow, tempMask | (mayBePositiveInfinity()?2:0));
				}
				else if (high <= 0)
				{
					// low..high / anotherLow..anotherHigh  ==>  high/anotherLow .. low / anotherHigh
					return new FloatDomain(high / anotherLow, low / anotherHigh, tempMask | (mayBeNegativeInfinity()?1:0));
				}
				else
				{
					// low..high / anotherLow..anotherHigh  ==>  high/anotherHigh .. low / anotherHigh
					return new FloatDomain(high / anotherHigh, low / anotherHigh, tempMask | (FloatingPointDomain.invertMask(StateMask) & 3));
				}
			}
			else
			{
				// anotherLow <= 0 && anotherHigh >= 0
				if (anotherLow == 0)
				{
					if (anotherHigh == 0)
					{
						// Divisor is exactly zero, so each case keeps only the sign of the
						// dividend: 0/0 gives NaN, positive over zero gives positive infinity,
						// negative gives negative infinity, and a dividend spanning zero can give
						// either.
						if ((low == 0 && high == 0))
							return new FloatConstant(System.Single.NaN, 36);
						else if (low > 0)
							return new FloatConstant(System.Single.PositiveInfinity, tempMask | 8 | 1);
						else if (low == 0)
							return new FloatConstant(System.Single.PositiveInfinity, tempMask | 4 | 1);
						else if (high < 0)
							return new FloatConstant(System.Single.NegativeInfinity, tempMask | 16 | 2);
						else if (high == 0)
							return new FloatConstant(System.Single.NegativeInfinity, tempMask | 4 | 2);
						else
							return new FloatDomain(System.Single.NegativeInfinity, System.Single.PositiveInfinity, tempMask | 1 | 2);
					}
					else
					{
						// anotherHigh > 0
						if (low > 0)
							return new FloatDomain(low / anotherHigh, System.Single.PositiveInfinity, tempMask | 1);
						else if (high < 0)
							return new FloatDomain(System.Single.NegativeInfinity, high / anotherHigh, tempMask | 2);
						else if (low == 0)
							return new FloatDomain((float) 0.0, System.Single.PositiveInfinity, tempMask | 4 | 1);
						else if (high == 0)
							return new FloatDomain(System.Single.NegativeInfinity, (float) 0.0, tempMask | 4 | 2);
						else
							return new FloatDomain(System.Single.NegativeInfinity, System.Single.PositiveInfinity, tempMask | 4 | 1 | 2);
					}
				}
				else if (anotherHigh == 0)
				{
					if (low > 0)
						return new FloatDomain(System.Single.NegativeInfinity, low / anotherLow, tempMask | 2);
					else if (high < 0)
						return new FloatDomain(high / anotherLow, System.Single.PositiveInfinity, tempMask | 1);
					else if (low == 0)
						return new FloatDomain(System.Single.NegativeInfinity, (float) 0.0, tempMask | 4 | 2);
					else if (high == 0)
						return new FloatDomain((float) 0.0, System.Single.PositiveInfinity, tempMask | 4 | 1);
					else
						return new FloatDomain(System.Single.NegativeInfinity, System.Single.PositiveInfinity, tempMask | 4 | 1 | 2);
				}
				else
				{
					// anotherLow < 0 && anotherHigh > 0
					return new FloatDomain(System.Single.NegativeInfinity, System.Single.PositiveInfinity, tempMask | 4 | 1 | 2);
				}
			}
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doINC()
		{
			return new FloatDomain(lowValue + (float) 1.0, highValue + (float) 1.0, StateMask & ~64);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doMOD(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain)
		{
			System.Single low = lowValue, high = highValue;
			System.Single anotherLow = (float) domain.LowValue, anotherHigh = (float) domain.HighValue;
			
			// Modulo by exactly zero has no finite result and is modelled as NaN with the 4 and 32
			// bits.
			if ((anotherLow == 0) && (anotherHigh == 0))
				return new FloatConstant(System.Single.NaN, 36);
			
			
			// The remainder's magnitude stays below the divisor's largest magnitude; for divisor
			// -3..5 the result lies within -5..5.
			System.Single rightmost = (float) System.Math.Max(System.Math.Abs(anotherLow), System.Math.Abs(anotherHigh));
			int extraMask = (anotherLow <= 0 && anotherHigh >= 0)?4:0;
			extraMask |= (stateMask | domain.StateMask) & 36;
			extraMask |= stateMask & 64;
			if (domain.containsZero())
			{
				extraMask |= 32;
			}
			
			// The remainder takes the dividend's sign, so a dividend at or below zero gives
			// -rightmost..0.
			if (high <= 0)
				// low..high % anotherLow..anotherHigh  ==>  -rightmost       .. 0
				return new FloatDomain(- rightmost, (float) 0.0, extraMask);
			else if (low >= 0)
				// low..high % anotherLow..anotherHigh  ==>  0                .. rightmost
				return new FloatDomain((float) 0.0, rightmost, extraMask);
			else
				// low..high % anotherLow..anotherHigh  ==>  -rightmost       .. rightmost
				return new FloatDomain(- rightmost, rightmost, extraMask);
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doMUL(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain)
		{
			System.Single low = lowValue, high = highValue;
			System.Single anotherLow = (float) domain.LowValue, anotherHigh = (float) domain.HighValue;
			// special case: check all paths and see if the value is zero on either
			if (anotherLow == 0 && anotherHigh == 0)
			{
				// Bit 64 is set on every product by exactly zero, and the 4 and 32 bits of both
				// operands carry over.
				int extraMask = 64 | ((stateMask | domain.StateMask) & 36);
				// We're multiplying by zero.

				if ((stateMask & 3) != 0)
					extraMask |= 4;

				// Bits 8 or 16 set on this operand add the 32 bit to the zero product.
				if ((stateMask & 24) != 0)
				{
					extraMask |= 32;
				}
				return new FloatConstant(0, extraMask);
			}

			// the general case of lower/upper limits
			int extraMask2 = (stateMask | domain.StateMask);
			
			// Bits 8 or 16 together with bit 64 on either operand add the 32 bit to the product.
			if (((extraMask2 & 24) != 0) && ((extraMask2 & 64) != 0))
			{
				extraMask2 |= 32;
			}
			
			// The product's bounds are the min and max of the four corner products, since any sign
			// mix of the operands can put the extreme at any corner; for -2..3 times -4..1 the
			// corners are 8, -12, -2, 3, giving -12..8.
			return new FloatDomain(
				(float) (System.Math.Min(System.Math.Min(low * anotherLow, high * anotherLow), System.Math.Min(low * anotherHigh, high * anotherHigh))),
				(float) (System.Math.Max(System.Math.Max(low * anotherLow, high * anotherLow), System.Math.Max(low * anotherHigh, high * anotherHigh))),
				(7 | extraMask2));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doPOW(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain)
		{
			// Powers are not modelled; any exponent yields the default range.
			return selfDefault();
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doNEG()
		{
			// Negation swaps the bounds, -high becoming the new low, and invertMask adjusts the
			// state bits to the flipped sign.
			return new FloatDomain(-highValue,- lowValue, FloatingPointDomain.invertMask(StateMask));
		}
		
		public override com.elrevia.sapient.dataflow.values.AptFloatingPointDomain doSUB(com.elrevia.sapient.dataflow.values.AptFloatingPointDomain domain)
		{
			/*
			*  Several state masks can be safely be added after the operation.
			* 	if an infinity is present, it must remain an infinity
			*  if 0 is present, 0 must remain.
			*/
			return new FloatDomain(
				lowValue - (float) domain.HighValue,
				highValue - (float) domain.LowValue,
				(StateMask | FloatingPointDomain.invertMask(domain.StateMask)) & ~64);
		}
		
		protected internal FloatDomain(System.Single lowValue, System.Single highValue, int stateMask):base(stateMask)
		{
			this.lowValue = lowValue;
			this.highValue = highValue;
		}
		
		protected internal FloatDomain(System.Single lowValue, System.Single highValue)
		{
			this.lowValue = lowValue;
			this.highValue = highValue;
		}
	}
}
