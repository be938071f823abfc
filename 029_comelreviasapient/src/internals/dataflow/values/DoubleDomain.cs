/*
 * Tracks the possible values of a double as a closed range [lowValue, highValue] plus the
 * inherited state flags. Those flags are 1/2/4 for may be +Infinity/-Infinity/NaN, 8/16/32 for
 * contains them, and 64 for contains zero. Each arithmetic method applies interval arithmetic to
 * both operands' bounds, derives the result's flags from theirs, and returns a new domain. build
 * turns equal bounds into a DoubleConstant.
 */
using System;

namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptTypeImpl = com.elrevia.sapient.internals.apt.AptTypeImpl;
	using AptFloatingPointDomain = com.elrevia.sapient.dataflow.values.AptFloatingPointDomain;

	public class DoubleDomain : FloatingPointDomain
	{
		public override double LowValue
		{
			get
			{
				return lowValue;
			}
		}

		public override double HighValue
		{
			get
			{
				return highValue;
			}
		}
		protected internal double lowValue;

		protected internal double highValue;

		public override int ValueType
		{
			get
			{
				// FloatingPointDomain.build sends type 11 to DoubleDomain.build and every other
				// type to FloatDomain.build.
				return 11;
			}
		}

		public override double minTypeValue()
		{
			return double.MinValue;
		}

		public override double maxTypeValue()
		{
			return double.MaxValue;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.Double;
		}

		public static DoubleDomain getDefault()
		{
			return new DoubleDomain(double.MinValue, double.MaxValue);
		}

		public static DoubleDomain getEmpty()
		{
			// A low bound of MaxValue above a high bound of MinValue makes isEmpty true, and the 0
			// mask clears every flag.
			return new DoubleDomain(double.MaxValue, double.MinValue, 0);
		}

		public static AptFloatingPointDomain build(double lowValue, double highValue)
		{
			// Chooses 2 when the low bound is -Infinity, else 1 when the high bound is +Infinity,
			// else 0. For (-Infinity, +Infinity) the low test wins and gives 2.
			return build(lowValue == double.NegativeInfinity ? 2 : (highValue == double.PositiveInfinity ? 1 : 0), lowValue, highValue);
		}

		public static AptFloatingPointDomain build(int mask, double lowValue, double highValue)
		{
			// Equal bounds give a DoubleConstant whose flags come from the value. Other ranges use
			// the two-argument constructor and its default flags of 7.
			if (lowValue == highValue)
			{
				return new DoubleConstant(lowValue);
			}
			return new DoubleDomain(lowValue, highValue);
		}

		public override AptFloatingPointDomain selfDefault()
		{
			return getDefault();
		}

		public override AptFloatingPointDomain doADD(AptFloatingPointDomain domain)
		{
			// For example, [1, 2] + [3, 5] gives [4, 7]. The flags are the union of both operands
			// with the contains-zero bit cleared.
			return new DoubleDomain(lowValue + domain.LowValue, highValue + domain.HighValue, (StateMask | domain.StateMask) & ~64);
		}

		public override AptFloatingPointDomain doDEC()
		{
			return new DoubleDomain(lowValue - 1, highValue - 1, StateMask & ~64);
		}

		public override AptFloatingPointDomain doDIV(AptFloatingPointDomain domain)
		{
            double ll = lowValue;
            double lh = highValue;
            double rl = domain.LowValue;
			double rh = domain.HighValue;
			int mask = (stateMask | domain.StateMask) & 36;

			// With a divisor strictly above zero, the result's sign follows the dividend. For
			// example, [-6, 9] / [3, 4] gives [-2, 3] and keeps both may-be-infinity flags.
			if (rl > 0)
			{
				if (ll >= 0)
				{
					return new DoubleDomain(ll/rh, lh/rl, mask | (StateMask & 1));
				}
				else if (lh <= 0)
				{
					return new DoubleDomain(ll/rl, lh/rh, mask | (StateMask & 2));
				}
				else
				{
					return new DoubleDomain(ll/rl, lh/rl, mask | (StateMask & 3));
				}
			}
			else if (rh < 0)
			{
				// A strictly negative divisor flips signs, so the bounds trade places. [2, 8] /
				// [-4, -2] gives [8 / -2, 2 / -4] = [-4, -0.5].
				if (ll >= 0)
				{
					return new DoubleDomain(lh/rh, ll/rl, mask | (mayBePositiveInfinity() ? 2 : 0));
				}
				else if (lh <= 0)
				{
					return new DoubleDomain(lh/rl, ll/rh, mask | (mayBeNegativeInfinity() ? 1 : 0));
				}
				else
				{
					return new DoubleDomain(lh/rh, ll/rh, mask | (FloatingPointDomain.invertMask(StateMask) & 3));
				}
			}
			else if (rl == 0)
			{
				// With a divisor of exactly zero, 0 / 0 gives a NaN constant and a dividend wholly
				// on one side of zero gives a signed infinity. A dividend touching zero also sets
				// may-be-NaN (4).
				if (rh == 0)
				{
					if (ll == 0 && lh == 0)
					{
                        return new DoubleConstant(double.NaN, 36);
					}
					else if (ll > 0)
					{
						return new DoubleConstant(double.PositiveInfinity, mask | 8 | 1);
					}
					else if (ll == 0)
					{
						return new DoubleConstant(double.PositiveInfinity, mask | 4 | 1);
					}
					else if (lh < 0)
					{
						return new DoubleConstant(double.NegativeInfinity, mask | 16 | 2);
					}
					else if (lh == 0)
					{
						return new DoubleConstant(double.NegativeInfinity, mask | 4 | 2);
					}
					else
					{
						return new DoubleDomain(double.NegativeInfinity, double.PositiveInfinity, mask | 1 | 2);
					}
				}
				else if (ll > 0)
				{
					// Dividing by values approaching zero is unbounded, so [2, 8] / [0, 4] gives
					// [0.5, +Infinity].
					return new DoubleDomain(ll/rh, double.PositiveInfinity, mask | 1);
				}
				else if (lh < 0)
				{
					return new DoubleDomain(double.NegativeInfinity, lh/rh, mask | 2);
				}
				else if (ll == 0)
				{
					return new DoubleDomain(0.0, double.PositiveInfinity, mask | 4 | 1);
				}
				else if (lh == 0)
				{
					return new DoubleDomain(double.NegativeInfinity, 0.0, mask | 4 | 2);
				}
				else
				{
					return new DoubleDomain(double.NegativeInfinity, double.PositiveInfinity, mask | 4 | 1 | 2);
				}
			}
			else if (rh == 0)
			{
				if (ll > 0)
				{
					return new DoubleDomain(double.NegativeInfinity, ll/rl, mask | 2);
				}
				else if (lh < 0)
				{
					return new DoubleDomain(lh/rl, double.PositiveInfinity, mask | 1);
				}
				else if (ll == 0)
				{
					return new DoubleDomain(double.NegativeInfinity, 0.0, mask | 4 | 2);
				}
				else if (lh == 0)
				{
					return new DoubleDomain(0.0, double.PositiveInfinity, mask | 4 | 1);
				}
				else
				{
					return new DoubleDomain(double.NegativeInfinity, double.PositiveInfinity, mask | 4 | 1 | 2);
				}
			}
			else
			{
				// Reached when the divisor straddles zero, such as [-1, 1]. The result is the
				// whole line with may-be NaN and both may-be infinities.
				return new DoubleDomain(double.NegativeInfinity, double.PositiveInfinity, mask | 4 | 1 | 2);
			}
		}

		public override AptFloatingPointDomain doINC()
		{
			return new DoubleDomain(lowValue + 1, highValue + 1, StateMask & ~64);
		}

		public override AptFloatingPointDomain doMOD(AptFloatingPointDomain domain)
		{
            double ll = lowValue;
            double lh = highValue;
            double rl = domain.LowValue;
			double rh = domain.HighValue;
			if (rl == 0 && rh == 0)
			{
				return new DoubleConstant(double.NaN, 36);
			}
			// The result's magnitude is bounded by the larger divisor magnitude, and its sign
			// follows the dividend. [5, 9] % [-3, 2] gives [0, 3] with may-be-NaN set, because the
			// divisor range contains zero.
			double abs = System.Math.Max(System.Math.Abs(rl), System.Math.Abs(rh));
			int mask = rl <= 0 && rh >= 0 ? 4 : 0;

			mask |= (stateMask | domain.StateMask) & 36;
			mask |= (StateMask & 64);

			if (domain.containsZero())
			{
				mask |= 32;
			}

			if (lh <= 0)
			{
				return new DoubleDomain(-abs, 0, mask);
			}
			else if (ll >= 0)
			{
				return new DoubleDomain(0, abs, mask);
			}
			else
			{
				return new DoubleDomain(-abs, abs, mask);
			}
		}

		public override AptFloatingPointDomain doMUL(AptFloatingPointDomain domain)
		{
            double ll = lowValue;
            double lh = highValue;
            double rl = domain.LowValue;
            double rh = domain.HighValue;
			if (rl == 0 && rh == 0)
			{
				// Multiplying by exactly zero gives 0.0. A possible infinity in this operand adds
				// may-be-NaN, and a contained infinity adds contains-NaN, since Infinity * 0 is
				// NaN.
				int mask = 64 | ((stateMask | domain.StateMask) & 36);
				if ((stateMask & 3) != 0)
				{
					mask |= 4;
				}
				if ((stateMask & 24) != 0)
				{
					mask |= 32;
				}
				return new DoubleConstant(0.0, mask);
			}
			else
			{
				// The range spans the smallest and largest of the four corner products, so [-2, 3]
				// * [4, 5] gives [-10, 15]. Flags 7 are always added.
				int mask = stateMask | domain.StateMask;
				if ((mask & 24) != 0 && (mask & 64) != 0)
				{
					mask |= 32;
				}
                return new DoubleDomain(System.Math.Min(System.Math.Min(ll * rl, lh * rl), System.Math.Min(ll * rh, lh * rh)), 
					System.Math.Max(System.Math.Max(ll * rl, lh * rl), System.Math.Max(ll * rh, lh * rh)), 7 | mask);
			}
		}

		public override AptFloatingPointDomain doPOW(AptFloatingPointDomain domain)
		{
			//no implementation
			return selfDefault();
		}

		public override AptFloatingPointDomain doNEG()
		{
			// Negation swaps and negates the bounds. invertMask swaps the +Infinity and -Infinity
			// flags when only one of each pair is set.
			return new DoubleDomain(-highValue, -lowValue, FloatingPointDomain.invertMask(StateMask));
		}

		public override AptFloatingPointDomain doSUB(AptFloatingPointDomain domain)
		{
			// Subtraction pairs opposite bounds, so [5, 8] - [1, 2] gives [3, 7]. The subtrahend's
			// flags are inverted because subtracting +Infinity acts like adding -Infinity.
			return new DoubleDomain(lowValue - domain.HighValue, highValue - domain.LowValue, (StateMask | FloatingPointDomain.invertMask(domain.StateMask)) & ~64);
		}

		//can be used by extender
		/// <summary>
		/// Constructs a <code>DoubleDomain</code> with low, high, and state.
		/// This constructor is used by the DoubleConstant class.
		/// </summary>
		/// <param name="lowValue">the low value for the range</param>
		/// <param name="highValue">the high value for the range</param>
		protected internal DoubleDomain(double lowValue, double highValue, int stateMask)
			: base(stateMask)
		{
			this.lowValue = lowValue;
			this.highValue = highValue;
		}

		/// <summary>
		/// Constructs a <code>DoubleDomain</code> with low and high values with the
		/// default initial state.
		/// </summary>
		/// <param name="lowValue">the low value for the range</param>
		/// <param name="highValue">the high value for the range</param>
		protected internal DoubleDomain(double lowValue, double highValue)
		{
			this.lowValue = lowValue;
			this.highValue = highValue;
		}
	}

}
