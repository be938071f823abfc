using System;

namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptDecimalDomain = com.elrevia.sapient.dataflow.values.AptDecimalDomain;
	using AptFloatingPointDomain = com.elrevia.sapient.dataflow.values.AptFloatingPointDomain;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	/// <summary>
	/// This <code>FloatingPointDomain</code> object represents a domain containing a floating
	/// point type. See subclasses for information on types of floating point objects.
	/// </summary>
	/// <seealso cref= FloatDomain </seealso>
	/// <seealso cref= DoubleDomain </seealso>
	public abstract class FloatingPointDomain : ValueDomain, AptFloatingPointDomain
	{
		public abstract double HighValue
		{
			get;
		}
		public abstract double LowValue
		{
			get;
		}
		public override bool Numeric
		{
			get
			{
					return true;
			}
		}

		public override bool FloatingPoint
		{
			get
			{
					return true;
			}
		}

		public override bool FullDomain
		{
			get
			{
					return false;
			}
		}

		/// <summary>
		/// Stores information about the domain, e.g. whether it may hold NaN, infinities or zero.
		/// </summary>
		internal protected int stateMask;

		/// <summary>
		/// Creates a new <code>FloatingPointDomain</code> with the specified state mask.
		/// </summary>
		/// <param name="mask"> the initial state mask to associate with this value </param>
		protected internal FloatingPointDomain(int mask)
		{
			this.stateMask = mask;
		}

		/// <summary>
		/// Creates a new <code>FloatingPointDomain</code>.
		/// </summary>
		protected internal FloatingPointDomain()
			: this(7)
		{
		}

		public int StateMask
		{
			get
			{
				return stateMask;
			}
		}

		/// <summary>
		/// Returns this domain as a floating point domain.
		/// </summary>
		/// <returns> this domain </returns>
		public override AptFloatingPointDomain asFloatingPoint()
		{
			return this;
		}

		/// <summary>
		/// Returns true if this is an empty range.
		/// </summary>
		/// <returns> true if this is an empty range </returns>
		public override bool isEmpty()
		{
			// Low above high is the only emptiness test here. NaN bounds compare false, so a NaN
			// range is not empty by this test.
			return LowValue > HighValue;
		}

		public abstract AptFloatingPointDomain selfDefault();

		/// <summary>
		/// Intersects the given domain with the supplied range.
		/// </summary>
		/// <param name="domain"> the domain to restrict </param>
		/// <param name="low"> the low end of the range </param>
		/// <param name="high"> the high end of the range </param>
		/// <returns> The resulting domain. </returns>
		public static AptValueDomain intersectRange(AptFloatingPointDomain domain, double low, double high)
		{
			// Keeps the domain's flags and only narrows the bounds.
			return build(domain.ValueType, domain.StateMask, System.Math.Max(low, domain.LowValue), System.Math.Min(high, domain.HighValue));
		}

		public abstract AptFloatingPointDomain doADD(AptFloatingPointDomain domain);

		public abstract AptFloatingPointDomain doINC();

		public abstract AptFloatingPointDomain doMOD(AptFloatingPointDomain domain);

		/// <summary>
		/// The highest possible value that can be contained by this object.
		/// </summary>
		/// <value> the highest possible double value for this type. </value>
		public abstract double maxTypeValue();

		/// <summary>
		/// The lowest possible value that can be contained by this object.
		/// </summary>
		/// <value> the lowest possible float value for this type. </value>
		public abstract double minTypeValue();

		public abstract AptFloatingPointDomain doMUL(AptFloatingPointDomain domain);

		public abstract AptFloatingPointDomain doNEG();

		public abstract AptFloatingPointDomain doDEC();

		public abstract AptFloatingPointDomain doDIV(AptFloatingPointDomain domain);

		public abstract AptFloatingPointDomain doPOW(AptFloatingPointDomain domain);

		public abstract AptFloatingPointDomain doSUB(AptFloatingPointDomain domain);

		public AptValueDomain intersect0(AptFloatingPointDomain domain)
		{
			// Intersection keeps only the flags present in both operands, and join keeps flags
			// from either one. Low above high after intersecting gives an empty range.
			return build(ValueType, stateMask & domain.StateMask, System.Math.Max(LowValue, domain.LowValue), System.Math.Min(HighValue, domain.HighValue));
		}

		public AptValueDomain join0(AptFloatingPointDomain domain)
		{
			return build(ValueType, stateMask | domain.StateMask, System.Math.Min(LowValue, domain.LowValue), System.Math.Max(HighValue, domain.HighValue));
		}

		public AptBooleanDomain doLT(AptFloatingPointDomain domain)
		{
			// Decided only when the ranges do not overlap. Otherwise the result may be either
			// value.
			if (LowValue >= domain.HighValue)
			{
				return BooleanConstant.forFalse();
			}
			if (HighValue < domain.LowValue)
			{
				return BooleanConstant.forTrue();
			}
			return BooleanDomain.getDefault();
		}

		public AptBooleanDomain doGT(AptFloatingPointDomain domain)
		{
			if (LowValue > domain.HighValue)
			{
				return BooleanConstant.forTrue();
			}
			if (HighValue <= domain.LowValue)
			{
				return BooleanConstant.forFalse();
			}
			return BooleanDomain.getDefault();
		}

		public AptBooleanDomain doLE(AptFloatingPointDomain domain)
		{
			if (LowValue > domain.HighValue)
			{
				return BooleanConstant.forFalse();
			}
			if (HighValue <= domain.LowValue)
			{
				return BooleanConstant.forTrue();
			}
			return BooleanDomain.getDefault();
		}

		public AptBooleanDomain doGE(AptFloatingPointDomain domain)
		{
			if (LowValue >= domain.HighValue)
			{
				return BooleanConstant.forTrue();
			}
			if (HighValue < domain.LowValue)
			{
				return BooleanConstant.forFalse();
			}
			return BooleanDomain.getDefault();
		}

		public AptBooleanDomain doEQ(AptFloatingPointDomain domain)
		{
			if (domain.Constant)
			{
				// NaN never compares equal, so EQ is false and NE is true.
				if (double.IsNaN(domain.LowValue))
				{
					return BooleanConstant.forFalse();
				}
				// An infinite constant is not excluded by bounds checks, so the result stays
				// undecided.
				if (double.IsInfinity(domain.LowValue))
				{
					return BooleanDomain.getDefault();
				}
			}
			// Ranges that do not overlap can never be equal.
			if (domain.HighValue < LowValue || domain.LowValue > HighValue)
			{
				return BooleanConstant.forFalse();
			}
			return BooleanDomain.getDefault();
		}

		public AptBooleanDomain doNE(AptFloatingPointDomain domain)
		{
			if (domain.Constant)
			{
				if (double.IsNaN(domain.LowValue))
				{
					return BooleanConstant.forTrue(); //NaN always !=
				}
				if (double.IsInfinity(domain.LowValue))
				{
					return BooleanDomain.getDefault();
				}
			}
			if (domain.HighValue < LowValue || domain.LowValue > HighValue)
			{
				return BooleanConstant.forTrue();
			}
			return BooleanDomain.getDefault();
		}

		/// <summary>
		/// Returns true if this controller object indicates that the
		/// Double/Float represented by it may equal
		/// <code>Double/Float.POSITIVE_INFINITY</code>.
		/// </summary>
		/// <returns> true if this control object indicates that it is possible for this object
		/// to refer to an <code>Double/Float</code> with a value equal to
		/// <code>Double/Float.POSITIVE_INFINITY</code> </returns>
		public bool mayBePositiveInfinity()
		{
			return (stateMask & 1) != 0;
		}

		/// <summary>
		/// Returns true if this controller object indicates that the
		/// Double/Float represented by it may equal
		/// <code>Double/Float.NEGATIVE_INFINITY</code>.
		/// </summary>
		/// <returns> true if this control object indicates that it is possible for this object
		/// to refer to an <code>Double/Float</code> with a value equal to
		/// <code>Double/Float.NEGATIVE_INFINITY</code> </returns>
		public bool mayBeNegativeInfinity()
		{
			return (stateMask & 2) != 0;
		}

		/// <summary>
		/// Returns true if this control object indicates that
		/// the Double/Float represented by it may equal
		/// <code>Double/Float.NaN</code>.
		/// </summary>
		/// <returns> true if this control object indicates that it is possible for this object
		/// to refer to an <code>Double/Float</code> with a value equal to
		/// <code>Double/Float.NaN</code> </returns>
		public bool mayBeNaN()
		{
			return (stateMask & 4) != 0;
		}

		/// <summary>
		/// Returns true if this control object indicates that
		/// the Double/Float represented by it may be positive Infinity.
		/// </summary>
		/// <returns> true/false </returns>
		public bool containsPositiveInfinity()
		{
			return (stateMask & 8) != 0;
		}

		/// <summary>
		/// Returns true if this control object indicates that
		/// the Double/Float represented by it may be negative Infinity.
		/// </summary>
		/// <returns> true/false </returns>
		public bool containsNegativeInfinity()
		{
			return (stateMask & 16) != 0;
		}

		/// <summary>
		/// Returns true if this control object indicates that
		/// the Double/Float represented by it may be NaN.
		/// </summary>
		/// <returns> true/false </returns>
		public bool containsNaN()
		{
			return (stateMask & 32) != 0;
		}

		/// <summary>
		/// Returns true if this control object indicates that
		/// the Double/Float represented by it may be 0.
		/// </summary>
		/// <returns> true/false </returns>
		public bool containsZero()
		{
			return (stateMask & 64) != 0;
		}

		public static AptFloatingPointDomain build(int type, int mask, double lowValue, double highValue)
		{
			// Type 11 is the ValueType of DoubleDomain. Any other type is treated as float, and
			// its bounds are narrowed to float.
			if (type == 11)
			{
				return DoubleDomain.build(mask, lowValue, highValue);
			}
			else
			{
				return FloatDomain.build(mask, (float)lowValue, (float)highValue);
			}
		}

		public static int invertMask(int mask)
		{
			// Used when a value is negated. The +Infinity and -Infinity flags change places, e.g.
			// mask 1 becomes 2 and 8 becomes 16.
			if ((mask & 3) != 0 && (mask & 3) != 3)
			{
				mask ^= 3;      // swap may-be +Infinity/-Infinity
			}
			if ((mask & 24) != 0 && (mask & 24) != 24)
			{
				mask ^= 24; // swap contains +Infinity/-Infinity
			}
			return mask;
		}

		public override string printBrief(int language)
		{
			return "floating point domain =  [low:" + LowValue + ", high:" + HighValue + ", Contains NaN:" + containsNaN() + ", Maybe NaN:" + mayBeNaN() + ", Contains +Infinity:" + containsPositiveInfinity() + ", Maybe +Infinity:" + mayBePositiveInfinity() + ", Contains -Infinity:" + containsNegativeInfinity() + ", Maybe -Infinity:" + mayBeNegativeInfinity() + ", Contains zerro:" + containsZero() + "]";
		}

		internal bool equals0(AptFloatingPointDomain domain)
		{
			// Two NaN high bounds count as equal here, although NaN == NaN is false in C#.
			return stateMask == domain.StateMask && ((double.IsNaN(HighValue) && double.IsNaN(domain.HighValue)) || (HighValue == domain.HighValue && LowValue == domain.LowValue));
		}
	}

}
