/*
 * Models a set of possible integer values as an inclusive range [LowValue, HighValue], two bit
 * masks and an out-of-bounds state. ZeroBitMask marks bits known to be 0 and OnesBitMask marks
 * bits known to be 1, and the state records whether the operation that produced the domain
 * overflowed. Each do* operation takes the other operand as a second domain, derives a new range
 * and new masks from both, and passes them to the static build. build dispatches on ValueType to a
 * concrete subclass and stores the out-of-bounds state on the result. INTEGER8, UNSIGNED_INTEGER4
 * and UNSIGNED_INTEGER8 do their range arithmetic in long, and the other types do it in int.
 * Comparisons return a boolean constant when the ranges decide the answer, and the private helpers
 * ffc, lfc, makeMask and valueMask convert masks to bit counts and back.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	public abstract class IntegralDomain : ValueDomain, com.elrevia.sapient.dataflow.values.AptIntegralDomain, com.elrevia.sapient.dataflow.values.AptValueDomain
	{
		/// <summary>
		/// Overflow state of the operation that produced this domain; build writes it through
		/// setOutOfBounds. The arithmetic methods use 2 when overflow is neither proven nor ruled
		/// out, 1 when every result overflows, and NOT_OUT_OF_BOUNDS when none can.
		/// </summary>
		private int outOfBounds;
		
		/// <summary>
		/// Maps each AptDomainType_Fields constant value to its field name for printBrief; the
		/// static constructor fills it once.
		/// </summary>
		private static System.Collections.Hashtable ourTypes;
		
		/// <summary>
		/// Bits set here are 1 in every value of the domain; doEQ checks it against the other
		/// side's ZeroBitMask, and doCOM swaps the two masks.
		/// </summary>
		public abstract long OnesBitMask
		{
			get;
			
		}
		public abstract long HighValue
		{
			get;
			
		}
		public abstract long LowValue
		{
			get;
			
		}
		/// <summary>
		/// Bits set here are 0 in every value; join keeps only the bits known in both operands, and
		/// intersect keeps the bits known in either.
		/// </summary>
		public abstract long ZeroBitMask
		{
			get;
			
		}
		public abstract long minTypeValue();
		
		/// <summary>
		/// Bits the type occupies; used to ignore mask bits outside the type and to test whether
		/// every bit of a result is known zero.
		/// </summary>
		public abstract long typeValueMask();
		
		public abstract long maxTypeValue();
		
		/// <summary>
		/// Width used to reduce shift counts and to clamp bit counts in makeMask.
		/// </summary>
		public abstract int bitSize();

		/// <summary>
		/// Read only by doDEC, to choose how the range widens when decrementing from
		/// minTypeValue().
		/// </summary>
		protected virtual bool Unsigned
		{
			get
			{
				return false;
			}
			
		}
		public override bool Numeric
		{
			get
			{
				return true;
			}
			
		}
		public override bool Integral
		{
			get
			{
				return true;
			}
			
		}
		/// <summary>
		/// True only when the range spans the whole type and no bit is known, so the domain carries
		/// no information.
		/// </summary>
		public override bool FullDomain
		{
			get
			{
				return HighValue == maxTypeValue() && LowValue == minTypeValue() && ZeroBitMask == 0 && OnesBitMask == 0;
			}
			
		}
		/// <summary>
		/// Least upper bound: the range grows to cover both operands, a bit stays known only if
		/// both operands know it, and the out-of-bounds states are ORed. Example: [0,5] joined with
		/// [3,9] gives [0,9].
		/// </summary>
		public com.elrevia.sapient.dataflow.values.AptIntegralDomain join0(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			return build(ValueType, min(LowValue, domain.LowValue), max(HighValue, domain.HighValue), ZeroBitMask & domain.ZeroBitMask, OnesBitMask & domain.OnesBitMask, getOutOfBounds() | domain.getOutOfBounds());
		}
		
		/// <summary>
		/// Greatest lower bound: the range shrinks to the overlap, and bits known in either operand
		/// stay known. A disjoint pair yields low &gt; high, which isEmpty reports as empty; the
		/// out-of-bounds states are ANDed.
		/// </summary>
		public com.elrevia.sapient.dataflow.values.AptIntegralDomain intersect0(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			return build(ValueType, max(LowValue, domain.LowValue), min(HighValue, domain.HighValue), ZeroBitMask | domain.ZeroBitMask, OnesBitMask | domain.OnesBitMask, getOutOfBounds() & domain.getOutOfBounds());
		}
		
		/// <summary>
		/// Join against threshold values. A bound of domain that lies outside this one's is
		/// replaced by the nearest threshold beyond it, and a bound that does not lie outside keeps
		/// this domain's value. Example: this [0,10], domain [0,12] and values {0,16,256} give a
		/// high bound of 16.
		/// </summary>
		public com.elrevia.sapient.dataflow.values.AptIntegralDomain joinValues(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain, long[] values)
		{
			// An empty receiver adds nothing, so the other operand is returned unchanged.
			if (isEmpty())
			{
				return domain;
			}
			long newLowValue = LowValue;
			long newHighValue = HighValue;
			long newZeroBitMask = ZeroBitMask & domain.ZeroBitMask;
			long newOnesBitMask = OnesBitMask & domain.OnesBitMask;
			// With no threshold below, findLow returns long.MinValue, and the max clamps it to
			// minTypeValue(); findHigh and min do the same at the top.
			if (LowValue > domain.LowValue)
			{
				newLowValue = max(minTypeValue(), findLow(values, domain.LowValue));
			}
			if (HighValue < domain.HighValue)
			{
				newHighValue = min(maxTypeValue(), findHigh(values, domain.HighValue));
			}
			// The out-of-bounds state is set to 0 instead of being combined from the operands.
			return build(ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, 0);
		}
		
		/// <summary>
		/// Scans from the last entry toward the first and returns the first value below v; for an
		/// ascending array, that is the largest threshold under v. Example: {-10,0,10,100} with v =
		/// 5 returns 0. A null array or no match gives long.MinValue.
		/// </summary>
		private static long findLow(long[] values, long v)
		{
			if (values != null)
			{
				for (int i = values.Length - 1; i >= 0; i--)
				{
					if (values[i] < v)
					{
						return values[i];
					}
				}
			}
			return long.MinValue;
		}
		
		/// <summary>
		/// Scans from the front and returns the first value above v, or long.MaxValue when the
		/// array is null or has no such value. Example: {-10,0,10,100} with v = 5 returns 10.
		/// </summary>
		private static long findHigh(long[] values, long v)
		{
			if (values != null)
			{
				for (int i = 0; i < values.Length; i++)
				{
					if (values[i] > v)
					{
						return values[i];
					}
				}
			}
			return long.MaxValue;
		}
		
		/// <summary>
		/// Compares the type, the bounds and both masks. Only bit 0 of the out-of-bounds states is
		/// compared, so 1 differs from 2, while 2 matches any other even state.
		/// </summary>
		public bool equals0(com.elrevia.sapient.dataflow.values.AptIntegralDomain element)
		{
			return ValueType == element.ValueType && LowValue == element.LowValue && HighValue == element.HighValue && OnesBitMask == element.OnesBitMask && ZeroBitMask == element.ZeroBitMask && (((getOutOfBounds() ^ element.getOutOfBounds()) & 0x1) == 0);
		}
		
		/// <summary>
		/// No value can satisfy low &gt; high, so crossed bounds mean the domain is empty.
		/// </summary>
		public override bool isEmpty()
		{
			return LowValue > HighValue;
		}
		
		/// <summary>
		/// Multiplies two domains. The counts of known low zero bits add up, and the range comes
		/// from the corner products that fit the sign layout of the two operands. Each case checks
		/// its corner products by dividing back; if a check fails, the range stays the whole type.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doMUL(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			// if multiplying by 0 or 1
			if (domain.Constant)
			{
				long value = domain.LowValue;
				if (value == 0)
				{
					// domain is the constant 0 here, so it is itself the product.
					return domain;
				}
				if (value == 1)
				{
					// Multiplying by 1 returns this instance unchanged, including its
					// out-of-bounds state.
					return this;
				}
			}
			// bit masks
			long maskZeroBits = makeMask(ffc(ZeroBitMask) + ffc(domain.ZeroBitMask));
			// When the summed count reaches bitSize(), makeMask returns typeValueMask(), so every
			// bit of the product is zero within the type.
			if (maskZeroBits == typeValueMask())
			{
				return buildZeroConstant();
			}
			
			// Starts at 2; below, it is set to 1 when every product must overflow and to
			// NOT_OUT_OF_BOUNDS when none can.
			int OOB = 2;
			
			// These stay as the result when no sign case below can confirm its corner products.
			long newMinValue = minTypeValue();
			long newMaxValue = maxTypeValue();
			
			// These three types take the long path; every other type computes in int in the else
			// branch.
			if ((ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER8) || (ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER4) || (ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER8))
			{
				
				// Largest will be either (HighValue, HighValue) or (-LowValue, -LowValue)
				// If all multiplicands are of the same sign, we know the maximum out of bounds
				// condition.
				// NOTE that this step cannot be used for short or integer multiplication since
				// overflow occurs beyond the maximum values of the 64 bit value.
				long h1 = HighValue;
				long l1 = LowValue;
				long h2 = domain.HighValue;
				long l2 = domain.LowValue;
				// x ^ y >= 0 holds when x and y share a sign, so this tests that each range lies
				// on one side of zero. In that case, if even the smallest magnitudes cannot be
				// multiplied, every product overflows.
				if ((h1 ^ l1) >= 0 && (h2 ^ l2) >= 0)
				{
					long smallestMagnitude = min(abs(l1), abs(h1));
					long smallestMagnitude2 = min(abs(l2), abs(h2));
					if (!canMultiply(smallestMagnitude, smallestMagnitude2))
					{
						OOB = 1;
					}
				}
				
				// Find min and max cases, running from smallest to largest,
				//  to see when we overflow, if we do.
				long largestMagnitude = max(abs(l1), abs(h1));
				long largestMagnitude2 = max(abs(l2), abs(h2));
				// This runs after the smallest-magnitude test and overrides it when even the
				// largest magnitudes multiply safely.
				if (canMultiply(largestMagnitude, largestMagnitude2))
				{
					// Definitely no OOB.
					OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
				}
				
				// 1
				//    l2 ... h2
				//    ^
				// l1
				
				if (h1 < l1 || h2 < l2)
				{
					// empty
				}
				else if (h1 < 0 && h2 < 0)
				{
					//    l2 h2
					// l1 h1
					// assert h1 < 0?
					long MaxNegOverflow = h1 * h2;
					// Both ranges are negative, so every product is positive: the smallest is
					// h1*h2 and the largest l1*l2. Example: [-3,-2]*[-5,-4] gives [8,15]. Only
					// l1*l2 is checked, because the smaller magnitudes cannot overflow if the
					// larger ones do not.
					long MinNegOverflow = l1 * l2;
					// Dividing a product back recovers the factor only when the product did not
					// wrap, so a wrapped product keeps the full range.
					if ((MinNegOverflow > 0) && ((MinNegOverflow / l1) == l2))
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (h1 < 0 && l2 < 0 && h2 >= 0)
				{
					//    l2    h2
					// l1 h1
					// assert h1 < 0?
					long MaxNegOverflow = l1 * h2;
					// This range is negative and domain straddles zero: l1*h2 is the most negative
					// product and l1*l2 the most positive. Example: [-3,-2]*[-1,4] gives [-12,3].
					long MinNegOverflow = l1 * l2;
					if ((MinNegOverflow > 0) && (MaxNegOverflow / l1) == h2 && MinNegOverflow / l1 == l2)
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (h1 < 0 && l2 >= 0)
				{
					//    l2    h2
					// l1 h1
					// assert h1 < 0?
					long MaxNegOverflow = l1 * h2;
					// This range is negative and domain is non-negative, so no product is
					// positive; they run from l1*h2 up to h1*l2. Example: [-3,-2]*[1,4] gives
					// [-12,-2].
					long MinNegOverflow = h1 * l2;
					if (((MaxNegOverflow / l1) == h2) && ((MinNegOverflow / h1) == l2))
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (l1 < 0 && h1 >= 0 && h2 < 0)
				{
					//    l2 h2
					// l1    h1
					// assert l1 < 0 < h1?
					long MaxNegOverflow = h1 * l2;
					// This range straddles zero and domain is negative: h1*l2 is the lowest
					// product and l1*l2 the highest. Example: [-2,3]*[-4,-1] gives [-12,8].
					long MinNegOverflow = l1 * l2;
					if ((MinNegOverflow > 0) && (MaxNegOverflow / l2) == h1 && MinNegOverflow / l2 == l1)
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (l1 < 0 && h1 >= 0 && l2 < 0 && h2 >= 0)
				{
					//    l2       h2
					// l1    h1
					// assert l1 < 0 < h1?
					// assert l2 < 0 < h2?
					long MaxNegOverflow = l1 * h2;
					// Both ranges straddle zero. The low bound is the lesser of the two mixed-sign
					// corners and the high bound the greater of the two same-sign corners, and
					// each is verified by division. Example: [-2,3]*[-4,5] gives [-12,15].
					long MinNegOverflow = h1 * l2;
					if (((MaxNegOverflow / l1) == h2) && ((MinNegOverflow / l2) == h1))
					{
						long MaxPosOverflow = l1 * l2;
						long MinPosOverflow = h1 * h2;
						// h1 == 0 is tested first because h1 is the divisor in the check that
						// follows.
						if (((MaxPosOverflow > 0) && (h1 == 0 || (MinPosOverflow / h1) == h2) && ((MaxPosOverflow / l2) == l1)))
						{
							newMinValue = min(MinNegOverflow, MaxNegOverflow);
							newMaxValue = max(MinPosOverflow, MaxPosOverflow);
						}
					}
				}
				else if (l1 < 0 && h1 >= 0 && l2 >= 0)
				{
					//    l2    h2
					// l1    h1
					// assert l1 < 0 < h1?
					long MaxNegOverflow = l1 * h2;
					// This range straddles zero and domain is non-negative: the range runs from
					// l1*h2 to h1*h2. Example: [-2,3]*[1,4] gives [-8,12].
					long MinPosOverflow = h1 * h2;
					if (((MaxNegOverflow / l1) == h2) && (h1 == 0 || (MinPosOverflow / h1) == h2))
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinPosOverflow;
					}
				}
				else if (l1 >= 0 && h2 < 0)
				{
					//    l2 h2
					// l1    h1
					// assert 0 <= h1?
					long MaxNegOverflow = h1 * l2;
					// This range is non-negative and domain is negative: the range runs from h1*l2
					// to l1*h2. Example: [1,3]*[-4,-2] gives [-12,-2].
					long MinNegOverflow = l1 * h2;
					if ((MaxNegOverflow / l2) == h1 && MinNegOverflow / h2 == l1)
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (l1 >= 0 && l2 < 0 && h2 >= 0)
				{
					//    l2    h2
					// l1    h1
					// assert 0 <= h1?
					long MaxNegOverflow = h1 * l2;
					// This range is non-negative and domain straddles zero: the range runs from
					// h1*l2 to h1*h2. Example: [1,3]*[-4,5] gives [-12,15].
					long MinPosOverflow = h1 * h2;
					if (MaxNegOverflow / l2 == h1 && (h1 == 0 || (MinPosOverflow / h1) == h2))
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinPosOverflow;
					}
				}
				else
				{
					// default
					// 2  5
					//  3 6
					// assert 0<l1<l2<=h1<h2?
					long MaxPosOverflow = l1 * l2;
					// Both ranges are non-negative: the range runs from l1*l2 to h1*h2, e.g.
					// [2,5]*[3,6] gives [6,30]. h1 == 0 makes every product 0 and skips the
					// division check.
					long MinPosOverflow = h1 * h2;
					if ((h1 == 0) || (MinPosOverflow / h1) == h2)
					{
						newMinValue = MaxPosOverflow;
						newMaxValue = MinPosOverflow;
					}
				}
				// Bounds can fit in a long but not in the type, e.g. for UNSIGNED_INTEGER4; such a
				// range falls back to the whole type.
				if (newMinValue < minTypeValue() || newMaxValue > maxTypeValue())
				{
					newMinValue = minTypeValue();
					newMaxValue = maxTypeValue();
				}
			}
			else
			{
				
				// The remaining types compute in int. The bounds are narrowed with casts and the
				// same sign cases run with int overflow checks, with no clamp to the type range
				// afterwards.
				int h1 = (int) HighValue;
				int l1 = (int) LowValue;
				int h2 = (int) domain.HighValue;
				int l2 = (int) domain.LowValue;
				if ((h1 ^ l1) >= 0 && (h2 ^ l2) >= 0)
				{
					int smallestMagnitude = min(abs(l1), abs(h1));
					int smallestMagnitude2 = min(abs(l2), abs(h2));
					// This is the int form of canMultiply: the product is nonzero, and dividing it
					// back does not recover the factor.
					if ((smallestMagnitude * smallestMagnitude2) != 0 && ((smallestMagnitude * smallestMagnitude2 / smallestMagnitude2) != smallestMagnitude))
					{
						OOB = 1;
					}
				}
				
				int largestMagnitude = max(abs(l1), abs(h1));
				int largestMagnitude2 = max(abs(l2), abs(h2));
				// A zero product, or a division back that recovers the factor, means the largest
				// magnitudes fit in int.
				if ((largestMagnitude * largestMagnitude2 == 0) || (largestMagnitude * largestMagnitude2 / largestMagnitude2 == largestMagnitude))
				{
					OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
				}
				
				// 1
				//    l2 ... h2
				//    ^
				// l1
				
				if (h1 < l1 || h2 < l2)
				{
					// empty
				}
				else if (h1 < 0 && h2 < 0)
				{
					//    l2 h2
					// l1 h1
					// assert h1 < 0?
					int MaxNegOverflow = h1 * h2;
					int MinNegOverflow = l1 * l2;
					if ((MinNegOverflow > 0) && ((MinNegOverflow / l1) == l2))
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (h1 < 0 && l2 < 0 && h2 >= 0)
				{
					//    l2    h2
					// l1 h1
					// assert h1 < 0?
					int MaxNegOverflow = l1 * h2;
					int MinNegOverflow = l1 * l2;
					if ((MinNegOverflow > 0) && (MaxNegOverflow / l1) == h2 && MinNegOverflow / l1 == l2)
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (h1 < 0 && l2 >= 0)
				{
					//    l2    h2
					// l1 h1
					// assert h1 < 0?
					int MaxNegOverflow = l1 * h2;
					int MinNegOverflow = h1 * l2;
					if (((MaxNegOverflow / l1) == h2) && ((MinNegOverflow / h1) == l2))
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (l1 < 0 && h1 >= 0 && h2 < 0)
				{
					//    l2 h2
					// l1    h1
					// assert l1 < 0 < h1?
					int MaxNegOverflow = h1 * l2;
					int MinNegOverflow = l1 * l2;
					if ((MinNegOverflow > 0) && (MaxNegOverflow / l2) == h1 && MinNegOverflow / l2 == l1)
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (l1 < 0 && h1 >= 0 && l2 < 0 && h2 >= 0)
				{
					//    l2       h2
					// l1    h1
					// assert l1 < 0 < h1?
					// assert l2 < 0 < h2?
					int MaxNegOverflow = l1 * h2;
					int MinNegOverflow = h1 * l2;
					if (((MaxNegOverflow / l1) == h2) && ((MinNegOverflow / l2) == h1))
					{
						int MaxPosOverflow = l1 * l2;
						int MinPosOverflow = h1 * h2;
						// This is the same two-stage check as the long path: the mixed-sign
						// corners first, then the same-sign corners.
						if ((MaxPosOverflow > 0) && (h1 == 0 || (MinPosOverflow / h1) == h2) && ((MaxPosOverflow / l2) == l1))
						{
							newMinValue = min(MinNegOverflow, MaxNegOverflow);
							newMaxValue = max(MinPosOverflow, MaxPosOverflow);
						}
					}
				}
				else if (l1 < 0 && h1 >= 0 && l2 >= 0)
				{
					//    l2    h2
					// l1    h1
					// assert l1 < 0 < h1?
					int MaxNegOverflow = l1 * h2;
					int MinPosOverflow = h1 * h2;
					if ((MaxNegOverflow / l1) == h2 && (h1 == 0 || (MinPosOverflow / h1) == h2))
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinPosOverflow;
					}
				}
				else if (l1 >= 0 && h2 < 0)
				{
					//    l2 h2
					// l1    h1
					// assert 0 <= h1?
					int MaxNegOverflow = h1 * l2;
					int MinNegOverflow = l1 * h2;
					if ((MaxNegOverflow / l2) == h1 && MinNegOverflow / h2 == l1)
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinNegOverflow;
					}
				}
				else if (l1 >= 0 && l2 < 0 && h2 >= 0)
				{
					//    l2    h2
					// l1    h1
					// assert 0 <= h1?
					int MaxNegOverflow = h1 * l2;
					int MinPosOverflow = h1 * h2;
					if (MaxNegOverflow / l2 == h1 && (h1 == 0 || (MinPosOverflow / h1) == h2))
					{
						newMinValue = MaxNegOverflow;
						newMaxValue = MinPosOverflow;
					}
				}
				else
				{
					// default
					// 2  5
					//  3 6
					// assert 0<l1<l2<=h1<h2?
					int MaxPosOverflow = l1 * l2;
					int MinPosOverflow = h1 * h2;
					if ((h1 == 0) || (MinPosOverflow / h1) == h2)
					{
						newMinValue = MaxPosOverflow;
						newMaxValue = MinPosOverflow;
					}
				}
			}
			// The result keeps only the derived known-zero low bits; no bit is known to be one.
			return build(ValueType, newMinValue, newMaxValue, maskZeroBits, 0, OOB);
		}
		
		/// <summary>
		/// Divides this by domain. Only a strictly positive divisor range yields a computed range;
		/// any other divisor leaves the whole type range. A computed result is marked 2.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doDIV(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (domain.Constant)
			{
				long value = domain.LowValue;
				if (value == 1)
				{
					return this;
				}
			}
			// An empty dividend or divisor is returned as it is, so an empty operand gives an
			// empty result.
			if (HighValue < LowValue)
			{
				return this;
			}
			if (domain.HighValue < domain.LowValue)
			{
				return domain;
			}
			// If every dividend magnitude is below every divisor magnitude, truncating division
			// yields 0. Example: [0,7] / [8,20] gives the zero constant.
			long largestMagitude = max(abs(LowValue), abs(HighValue));
			long smallestMagnitude = min(abs(domain.LowValue), abs(domain.HighValue));
			// A divisor range that touches zero has no positive smallest magnitude, so setting it
			// to 0 disables the zero shortcut.
			if (domain.LowValue <= 0 && domain.HighValue >= 0)
			{
				smallestMagnitude = 0; // (0, ...] or [0, ...) or [0, ..]
			}
			if ((largestMagitude < smallestMagnitude) && (largestMagitude != long.MinValue))
			{
				return buildZeroConstant();
			}
			// Subtracts the divisor's highest possibly-one bit position (lfc) from the dividend's
			// trailing known-zero count (ffc); makeMask turns a negative count into an empty mask.
			// Example: ffc 4 and lfc 1 give makeMask(3).
			long newZeroBitMask = makeMask(ffc(ZeroBitMask) - lfc(domain.ZeroBitMask));
			
			long newMinValue = minTypeValue();
			long newMaxValue = maxTypeValue();
			long divisorLow = domain.LowValue;
			if (divisorLow > 0)
			{
				long high1 = HighValue;
				long low1 = LowValue;
				// The divisor's high bound gives the smallest-magnitude quotient.
				long divisorHigh = domain.HighValue;
				// For a negative dividend, the lowest quotient is low1/divisorLow and the highest
				// is high1/divisorHigh, because C# division truncates toward zero. Example:
				// [-20,-6] / [2,4] gives [-10,-1].
				if (high1 < 0)
				{
					newMinValue = low1 / divisorLow;
					newMaxValue = high1 / divisorHigh;
				}
				else
				{
					// The largest quotient divides by the smallest divisor. For a non-negative
					// dividend the low bound divides by the largest divisor, e.g. [3,20] / [2,4]
					// gives [0,10]; a negative low bound divides by the smallest divisor.
					newMaxValue = high1 / divisorLow;
					if (low1 < 0)
					{
						newMinValue = low1 / divisorLow;
					}
					else
					{
						newMinValue = low1 / divisorHigh;
					}
				}
			}
			return build(ValueType, newMinValue, newMaxValue, newZeroBitMask, 0, 2);
		}
		
		/// <summary>
		/// With a positive divisor range, C# remainders take the dividend's sign and stay below the
		/// divisor in magnitude. The result is therefore [1 - divHigh, divHigh - 1], or [0, divHigh
		/// - 1] when the dividend's low bound is non-negative; e.g. [-5,9] % [3,7] gives [-6,6].
		/// Any other divisor gives the whole type, and the masks are cleared.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doMOD(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			long newMinValue = minTypeValue();
			long newMaxValue = maxTypeValue();
			if (domain.LowValue > 0)
			{
				newMinValue = LowValue < 0?1 - domain.HighValue:0;
				newMaxValue = domain.HighValue - 1;
			}
			return build(ValueType, newMinValue, newMaxValue, 0, 0, 2);
		}
		
		/// <summary>
		/// Adds the ranges bound by bound, tracking overflow in the same three states as doMUL.
		/// Known-zero bits come from the operands' highest possibly-one bits and their common
		/// trailing zeros.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doADD(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			// Adding the constant 0 returns this instance unchanged.
			if (domain.Constant)
			{
				long value = domain.LowValue;
				if (value == 0)
				{
					return this;
				}
			}
			int OOB = 2;
			
			long newMinValue;
			long newMaxValue;
			long newZeroBitMask;
			
			if ((ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER8) || (ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER4) || (ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER8))
			{
				long h1 = HighValue;
				long l1 = LowValue;
				long h2 = domain.HighValue;
				long l2 = domain.LowValue;
				
				// Check if we have two values of like sign that can't be added without overflow
				// If so, _ALWAYS_ indicate out of bounds.
				if ((h1 ^ h2) >= 0 && (l1 ^ l2) >= 0 && (h1 ^ l1) >= 0)
				{
					// All four bounds share a sign here, so the sum of the smallest magnitudes is
					// the mildest case. If that sum wraps below either addend, every sum
					// overflows.
					long smallestMagnitude = min(abs(l1), abs(h1));
					long smallestMagnitude2 = min(abs(l2), abs(h2));
					if ((smallestMagnitude + smallestMagnitude2 < smallestMagnitude) || (smallestMagnitude + smallestMagnitude2 < smallestMagnitude2))
					{
						OOB = 1;
					}
				}
				
				// For case of h1 and h2 positive and h1+h2 >= 0, and for case of l1
				// and l2 negative and l1+l2 <= 0, add without overflow, to see if overflow detected.
				bool noOOB = true;
				// Overflow is possible only when both highs are positive or both lows are
				// negative, and each such pair is tested on its magnitudes; if neither holds,
				// noOOB stays true.
				if (h1 > 0 && h2 > 0)
				{
					noOOB = canAdd(h1, h2);
				}
				if (l1 < 0 && l2 < 0)
				{
					noOOB = noOOB && canAdd(abs(l1), abs(l2));
				}
				if (noOOB)
				{
					OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
				}
				
				// A sum cannot wrap when its addends differ in sign; otherwise it wrapped if its
				// sign differs from an addend's. Both bound sums must pass this test to give
				// [l1+l2, h1+h2].
				if ((((h1 ^ h2) < 0) || ((h1 + h2) ^ h1) >= 0) && (((l1 ^ l2) < 0) || ((l1 + l2) ^ l2) >= 0))
				{
					newMinValue = l1 + l2;
					newMaxValue = h1 + h2;
					// The sum can fit in a long but leave the type, e.g. for UNSIGNED_INTEGER4,
					// and such a range falls back to the whole type.
					if (newMinValue < minTypeValue() || newMaxValue > maxTypeValue())
					{
						// handle overflows below
						newMinValue = minTypeValue();
						newMaxValue = maxTypeValue();
					}
				}
				else
				{
					newMinValue = minTypeValue();
					newMaxValue = maxTypeValue();
				}
			}
			else
			{
				
				// The int path repeats the same checks in int arithmetic, without the final clamp
				// to the type range.
				int h1 = (int) HighValue;
				int l1 = (int) LowValue;
				int h2 = (int) domain.HighValue;
				int l2 = (int) domain.LowValue;
				if ((h1 ^ h2) >= 0 && (l1 ^ l2) >= 0 && (h1 ^ l1) >= 0)
				{
					int smallestMagnitude = min(abs(l1), abs(h1));
					int smallestMagnitude2 = min(abs(l2), abs(h2));
					if ((smallestMagnitude + smallestMagnitude2 < smallestMagnitude) || (smallestMagnitude + smallestMagnitude2 < smallestMagnitude2))
					{
						OOB = 1;
					}
				}
				
				// For case of h1 and h2 positive and h1+h2 >= 0, and for case of l1
				// and l2 negative and l1+l2 <= 0, add without overflow, to see if overflow detected.
				bool noOOB = true;
				if (h1 > 0 && h2 > 0)
				{
					noOOB = canAdd(h1, h2);
				}
				if (l1 < 0 && l2 < 0)
				{
					noOOB = noOOB && canAdd(abs(l1), abs(l2));
				}
				if (noOOB)
				{
					OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
				}
				
				if ((((h1 ^ h2) < 0) || ((h1 + h2) ^ h1) >= 0) && (((l1 ^ l2) < 0) || ((l1 + l2) ^ l2) >= 0))
				{
					newMinValue = l1 + l2;
					newMaxValue = h1 + h2;
				}
				else
				{
					newMinValue = minTypeValue();
					newMaxValue = maxTypeValue();
				}
			}
			// The known-zero bits of the sum are the bits above one past the higher of the two
			// highest possibly-one bits, since a carry reaches at most one bit further, plus the
			// low bits that are trailing zeros in both operands. Example: highest possibly-one
			// bits 3 and 2 give first = 4, so bits 5 and up are zero, as 15 + 7 = 22 < 32.
			newZeroBitMask = makeMask(max(lfc(ZeroBitMask), lfc(domain.ZeroBitMask)) + 1, min(ffc(ZeroBitMask), ffc(domain.ZeroBitMask)));
			return build(ValueType, newMinValue, newMaxValue, newZeroBitMask, 0, OOB);
		}
		
		/// <summary>
		/// Subtracts to give the range l1 - h2 to h1 - l2. Overflow needs operands of opposite
		/// sign, so each sign layout tests the relevant pair of magnitudes. Known-zero bits are
		/// derived as in doADD, but only when the result cannot be negative.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doSUB(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (domain.Constant)
			{
				long value = domain.LowValue;
				if (value == 0)
				{
					return this;
				}
			}
			
			int OOB = 2;
			
			long newMinValue;
			long newMaxValue;
			long newZeroBitMask;
			if ((ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER8) || (ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER4) || (ValueType == com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER8))
			{
				long h1 = HighValue;
				long l1 = LowValue;
				long h2 = domain.HighValue;
				long l2 = domain.LowValue;
				
				// Check if we have two values of like sign that would cause an overflow upon subtraction.
				// If so, _ALWAYS_ indicate out of bounds.
				if ((h1 ^ h2) < 0 && (h1 ^ l1) >= 0 && (h2 ^ l2) >= 0)
				{
					// The highs differ in sign and each range lies on one side of zero, so the
					// operands have opposite signs and the subtraction adds magnitudes. If even
					// the smallest magnitudes overflow, every result does.
					long smallestMagnitude = min(abs(l1), abs(h1));
					long smallestMagnitude2 = min(abs(l2), abs(h2));
					if ((smallestMagnitude + smallestMagnitude2 < smallestMagnitude) || (smallestMagnitude + smallestMagnitude2 < smallestMagnitude2))
					{
						OOB = 1;
					}
				}
				
				// With highs of opposite sign, the extreme result is the negative operand's low
				// bound against the other's high bound (l1 - h2 when this range is negative), so
				// those two magnitudes must add without wrapping.
				if ((h1 ^ h2) < 0)
				{
					if (h1 < 0)
					{
						long maxval = abs(h2);
						long minval = abs(l1);
						if (canAdd(maxval, minval))
						{
							OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
						}
					}
					else
					{
						long maxval = abs(h1);
						long minval = abs(l2);
						if (canAdd(maxval, minval))
						{
							OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
						}
					}
				}
				else if ((h1 ^ l2) < 0)
				{
					// h1 and l2 differ in sign, so h1 - l2 is the extreme that can wrap.
					if (canAdd(abs(h1), abs(l2)))
					{
						OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
					}
				}
				else if ((h2 ^ l1) < 0)
				{
					// h2 and l1 differ in sign, so l1 - h2 is the extreme that can wrap.
					if (canAdd(abs(h2), abs(l1)))
					{
						OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
					}
				}
				else
				{
					// All four bounds share a sign, and subtracting like-signed values cannot
					// overflow.
					OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
				}
				
				// A difference cannot wrap when its operands share a sign; otherwise it wrapped if
				// its sign differs from the minuend's.
				if ((((h1 ^ l2) >= 0) || ((h1 - l2) ^ h1) >= 0) && (((l1 ^ h2) >= 0) || ((l1 - h2) ^ l1) >= 0))
				{
					newMinValue = l1 - h2;
					newMaxValue = h1 - l2;
					if (newMinValue < minTypeValue() || newMaxValue > maxTypeValue())
					{
						// handle overflows below
						newMinValue = minTypeValue();
						newMaxValue = maxTypeValue();
					}
				}
				else
				{
					newMinValue = minTypeValue();
					newMaxValue = maxTypeValue();
				}
			}
			else
			{
				
				// In int, each bound falls back to its type limit separately, so a wrap on one
				// side keeps the other bound.
				int h1 = (int) HighValue;
				int l1 = (int) LowValue;
				int h2 = (int) domain.HighValue;
				int l2 = (int) domain.LowValue;
				
				// Check if we have two values of like sign that would cause an overflow upon subtraction.
				// If so, _ALWAYS_ indicate out of bounds.
				if ((h1 ^ h2) < 0 && (h1 ^ l1) >= 0 && (h2 ^ l2) >= 0)
				{
					int smallestMagnitude = min(abs(l1), abs(h1));
					int smallestMagnitude2 = min(abs(l2), abs(h2));
					int sum = smallestMagnitude + smallestMagnitude2;
					if (sum != int.MinValue && ((sum < smallestMagnitude) || (sum < smallestMagnitude2)))
					{
						OOB = 1;
					}
				}
				
				if ((h1 ^ h2) < 0)
				{
					if (h1 < 0)
					{
						int maxval = abs(h2);
						int minval = abs(l1);
						if (canAdd(maxval, minval))
						{
							OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
						}
					}
					else
					{
						int maxval = abs(h1);
						int minval = abs(l2);
						if (canAdd(maxval, minval))
						{
							OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
						}
					}
				}
				else if ((h1 ^ l2) < 0)
				{
					if (canAdd(abs(h1), abs(l2)))
					{
						OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
					}
				}
				else if ((h2 ^ l1) < 0)
				{
					if (canAdd(abs(h2), abs(l1)))
					{
						OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
					}
				}
				else
				{
					OOB = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
				}
				if (((h1 ^ l2) < 0) && (((h1 - l2) ^ h1) < 0))
				{
					newMaxValue = maxTypeValue();
				}
				else
				{
					newMaxValue = h1 - l2;
				}
				if (((l1 ^ h2) < 0) && (((l1 - h2) ^ l1) < 0))
				{
					newMinValue = minTypeValue();
				}
				else
				{
					newMinValue = l1 - h2;
				}
			}
			// A possibly negative result may have its high bits set, so no bit is claimed as known
			// zero.
			if (newMinValue >= 0)
			{
				newZeroBitMask = makeMask(max(lfc(ZeroBitMask), lfc(domain.ZeroBitMask)) + 1, min(ffc(ZeroBitMask), ffc(domain.ZeroBitMask)));
			}
			else
			{
				newZeroBitMask = 0;
			}
			return build(ValueType, newMinValue, newMaxValue, newZeroBitMask, 0, OOB);
		}
		
		/// <summary>
		/// Handles only a constant shift count; any other count gives the type's default domain.
		/// The range is not tracked and becomes the whole type.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doShiftLeft(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (domain.Constant)
			{
				long value = domain.LowValue;
				if (value == 0)
				{
					return this;
				}
				// Known-zero bits move left and the vacated low bits are zero. Example:
				// ZeroBitMask 0b1 shifted by 3 gives 0b1000 | 0b111 = 0b1111.
				long newZeroBitMask = ZeroBitMask << (int) value | ((1L << ((int) value)) - 1);
				// When every type bit is known zero, the result is exactly 0.
				if ((newZeroBitMask & typeValueMask()) == typeValueMask())
				{
					return buildZeroConstant();
				}
				long newOnesBitMask = (OnesBitMask << (int) value) & typeValueMask();
				return build(ValueType, minTypeValue(), maxTypeValue(), newZeroBitMask, newOnesBitMask, 2);
			}
			else
				return defaultDomainFor(ValueType);
		}
		
		/// <summary>
		/// Arithmetic right shift. A constant count shifts both bounds, and a count range within
		/// [0, bitSize()) uses, for each bound, the count that gives the lowest low bound and the
		/// highest high bound. Other counts give the default domain.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doShiftRight(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			long value;
			int shiftCount;
			long newZeroBitMask;
			long newOnesBitMask;
			long newLowValue;
			long newHighValue;
			if (domain.Constant)
			{
				value = domain.LowValue;
				if (value == 0)
				{
					return this;
				}
				// The cast applies to LowValue before % bitSize(), so the count is reduced modulo
				// the type width, and a multiple of the width returns this.
				shiftCount = (int) domain.LowValue % bitSize();
				if (shiftCount == 0)
				{
					return this;
				}
				// Known-zero bits shift right. For a non-negative value the vacated high bits are
				// marked known zero through the complement; otherwise they are unknown. Bits outside
				// the type mask are treated as unknown before the shift.
				newZeroBitMask = LowValue >= 0 ? (~com.elrevia.sapient.util.SupportClass.URShift(~ZeroBitMask & typeValueMask(), shiftCount)) : com.elrevia.sapient.util.SupportClass.URShift(ZeroBitMask & typeValueMask(), shiftCount);
				newOnesBitMask = com.elrevia.sapient.util.SupportClass.URShift(OnesBitMask, shiftCount);
				
				// An arithmetic shift keeps order, so shifting each bound keeps the range ordered.
				// Example: [-9,20] >> 2 gives [-3,5].
				newLowValue = LowValue >> shiftCount;
				newHighValue = HighValue >> shiftCount;
				return build(ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, 2);
			}
			else if (domain.LowValue >= 0 && domain.HighValue < bitSize())
			{
				// -1 minus (typeValueMask() >>> minimum count) is the complement of that value, so
				// for a non-negative value every bit above the shifted type mask is known zero. A
				// possibly negative value gets no known-zero bits.
				newZeroBitMask = -1;
				if (LowValue >= 0)
				{
					newZeroBitMask -= (com.elrevia.sapient.util.SupportClass.URShift(typeValueMask(), domain.LowValue));
				}
				else
				{
					newZeroBitMask = 0;
				}
				// A non-negative high bound is largest after the smallest shift and a negative one
				// after the largest shift; the low bound works the other way round. Example:
				// [-16,40] >> [1,3] gives [-8,20].
				if (HighValue >= 0)
				{
					newHighValue = HighValue >> (int) domain.LowValue;
				}
				else
				{
					newHighValue = HighValue >> (int) domain.HighValue;
				}
				if (LowValue >= 0)
				{
					newLowValue = LowValue >> (int) domain.HighValue;
				}
				else
				{
					newLowValue = LowValue >> (int) domain.LowValue;
				}
				return build(ValueType, newLowValue, newHighValue, newZeroBitMask, 0, 2);
			}
			else
				return defaultDomainFor(ValueType);
		}
		
		/// <summary>
		/// Logical right shift for a constant count only; any other count gives the default domain.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doUnsignedShiftRight(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (domain.Constant)
			{
				long value = domain.LowValue;
				if (value == 0)
				{
					return this;
				}
				int shiftCount = (int) (value % bitSize());
				if (shiftCount == 0)
				{
					return this;
				}
				// Complementing, shifting and complementing again fills the vacated high bits with
				// 1s, so they become known zero along with the shifted known-zero bits.
				long newZeroBitMask = (~com.elrevia.sapient.util.SupportClass.URShift(~ZeroBitMask, shiftCount));
				long newOnesBitMask = com.elrevia.sapient.util.SupportClass.URShift(OnesBitMask, shiftCount);
				
				long newLowValue, newHighValue;
				// When the range lies on one side of zero, both bounds are shifted unsigned and
				// then reordered with min and max.
				if (LowValue >= 0 || HighValue < 0)
				{
					long newHighVal;
					long newLowVal = com.elrevia.sapient.util.SupportClass.URShift(LowValue, shiftCount);
					newHighVal = com.elrevia.sapient.util.SupportClass.URShift(HighValue, shiftCount);
					
					newLowValue = min(newLowVal, newHighVal);
					newHighValue = max(newLowVal, newHighVal);
				}
				else
				{
					// Range straddles 0
					newLowValue = 0;
					// A range holding both signs includes 0 and the type's all-ones pattern, so
					// the result runs from 0 to the type mask shifted right.
					newHighValue = com.elrevia.sapient.util.SupportClass.URShift((-1 & typeValueMask()), shiftCount);
				}
				return build(ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, 2);
			}
			else
				return defaultDomainFor(ValueType);
		}
		
		/// <summary>
		/// Bitwise AND: a bit is known zero if either operand has it zero, and known one only if
		/// both have it one. The range is a bound derived from the masks and the signs, and the
		/// result is marked NOT_OUT_OF_BOUNDS.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doBAND(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			long newZeroBitMask, newOnesBitMask, newLowValue, newHighValue;
			if (domain.Constant)
			{
				long value = domain.LowValue;
				// AND with 0 is 0, which is domain itself.
				if (value == 0)
				{
					return domain;
				}
			}
			newZeroBitMask = ZeroBitMask | domain.ZeroBitMask;
			newOnesBitMask = OnesBitMask & domain.OnesBitMask;
			// ANDing with a non-negative value clears the sign bit, so the result is non-negative
			// and at least its known-one bits. Otherwise the low bound is minTypeValue() with the
			// known-one bits set.
			if (LowValue >= 0 || domain.LowValue >= 0)
			{
				newLowValue = newOnesBitMask;
			}
			else
			{
				newLowValue = minTypeValue() | newOnesBitMask;
			}
			
			// Two negative operands give a negative result, so 0 serves as the high bound.
			if (HighValue < 0 && domain.HighValue < 0)
			{
				newHighValue = 0;
			}
			else if (LowValue >= 0 && domain.LowValue >= 0)
			{
				// valueMask rounds a non-negative bound up to an all-ones pattern that covers
				// every value below it, and ANDing the two patterns bounds the result. Example:
				// highs 5 and 12 give 0b111 & 0b1111 = 7.
				newHighValue = valueMask(HighValue) & valueMask(domain.HighValue) & ~newZeroBitMask;
			}
			else
			{
				// With mixed signs, a negative high bound is replaced by the type maximum before
				// the patterns are ORed, and the known-zero bits are then cleared.
				long value1 = valueMask(HighValue);
				long value2 = valueMask(domain.HighValue);
				if (value1 < 0)
				{
					value1 = maxTypeValue();
				}
				if (value2 < 0)
				{
					value2 = domain.maxTypeValue();
				}
				newHighValue = (value1 | value2) & ~newZeroBitMask;
			}
			return build(ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS);
		}
		
		/// <summary>
		/// Bitwise OR: a bit is known zero only if both operands have it zero, and known one if
		/// either has it one. The low bound is the lower input low bound with the known-one bits
		/// set.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doBOR(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			long newZeroBitMask, newOnesBitMask, newLowValue, newHighValue;
			if (domain.Constant)
			{
				long value = domain.LowValue;
				if (value == 0)
				{
					return this;
				}
			}
			newZeroBitMask = ZeroBitMask & domain.ZeroBitMask;
			newOnesBitMask = OnesBitMask | domain.OnesBitMask;
			newLowValue = min(LowValue, domain.LowValue) | newOnesBitMask;
			// When either high bound is negative, the high bound is the complement of the
			// known-zero mask.
			if (HighValue < 0 || domain.HighValue < 0)
			{
				newHighValue = -1 & ~newZeroBitMask;
			}
			else
			{
				// With both highs non-negative, this high bound is rounded up with valueMask, ORed
				// with the other high bound, and cleared of known-zero bits. Example: highs 5 and
				// 8 give 0b111 | 0b1000 = 15.
				newHighValue = (valueMask(HighValue) | domain.HighValue) & ~newZeroBitMask;
			}
			return build(ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS);
		}
		
		/// <summary>
		/// Bitwise XOR: a result bit is known zero where both inputs know it and agree, and known
		/// one where both know it and differ. The range is the whole type narrowed only by those
		/// bits.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doBXOR(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			long newZeroBitMask = (ZeroBitMask & domain.ZeroBitMask) | (OnesBitMask & domain.OnesBitMask);
			long newOnesBitMask = (ZeroBitMask & domain.OnesBitMask) | (OnesBitMask & domain.ZeroBitMask);
			long newLowValue = minTypeValue() | newOnesBitMask;
			long newHighValue = maxTypeValue() & ~newZeroBitMask;
			return build(ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS);
		}
		
		/// <summary>
		/// Each comparison returns true or false when the ranges decide it for every pair of
		/// values, and the default boolean domain otherwise. Example: [0,3] &lt; [5,9] is true, and
		/// [5,9] &lt; [0,5] is false.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doLT(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (HighValue < domain.LowValue)
			{
				return BooleanConstant.forTrue();
			}
			else if (!(LowValue < domain.HighValue))
			{
				return BooleanConstant.forFalse();
			}
			else
			{
				return BooleanDomain.getDefault();
			}
		}
		
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doGT(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (LowValue > domain.HighValue)
			{
				return BooleanConstant.forTrue();
			}
			else if (!(HighValue > domain.LowValue))
			{
				return BooleanConstant.forFalse();
			}
			else
			{
				return BooleanDomain.getDefault();
			}
		}
		
		/// <summary>
		/// &lt;= holds for every pair when this high bound does not exceed the other low bound, and
		/// for none when this low bound exceeds the other high bound.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doLE(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (!(HighValue > domain.LowValue))
			{
				return BooleanConstant.forTrue();
			}
			else if (LowValue > domain.HighValue)
			{
				return BooleanConstant.forFalse();
			}
			else
			{
				return BooleanDomain.getDefault();
			}
		}
		
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doGE(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (!(LowValue < domain.HighValue))
			{
				return BooleanConstant.forTrue();
			}
			else if (HighValue < domain.LowValue)
			{
				return BooleanConstant.forFalse();
			}
			else
			{
				return BooleanDomain.getDefault();
			}
		}
		
		/// <summary>
		/// Equality is impossible when the ranges are disjoint, or when a bit known one on one side
		/// is known zero on the other within the type's bits. Example: a value with bit 0 known one
		/// never equals an even value.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doEQ(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (HighValue < domain.LowValue || LowValue > domain.HighValue || (OnesBitMask & domain.ZeroBitMask & typeValueMask()) != 0 || (ZeroBitMask & domain.OnesBitMask & typeValueMask()) != 0)
			{
				return BooleanConstant.forFalse();
			}
			else
				return BooleanDomain.getDefault();
		}
		
		/// <summary>
		/// Uses the same test as doEQ: when equality is ruled out the answer is true, otherwise
		/// unknown.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptBooleanDomain doNE(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain)
		{
			if (HighValue < domain.LowValue || LowValue > domain.HighValue || (OnesBitMask & domain.ZeroBitMask & typeValueMask()) != 0 || (ZeroBitMask & domain.OnesBitMask & typeValueMask()) != 0)
			{
				return BooleanConstant.forTrue();
			}
			else
				return BooleanDomain.getDefault();
		}

		/// <summary>
		/// Updates the masks as adding 1 would: trailing known-one bits become known zero while the
		/// carry passes them. At the first other bit, a known zero becomes known one and the carry
		/// stops. If that bit is unknown, the known-one bits above it become unknown up to and
		/// including the first known-zero bit. Example: zero 0b1000 and ones 0b0011 give zero
		/// 0b0011 and ones 0, since 0?11 + 1 is 0100 or 1000.
		/// </summary>
		private com.elrevia.sapient.dataflow.values.AptIntegralDomain computeMasksForIncAndBuild(long newLowValue, long newHighValue, int newOutOfBounds)
		{
			long newZeroBitMask = ZeroBitMask;
			long newOnesBitMask = OnesBitMask;
			long value = 1;
			while ((newOnesBitMask & value) != 0)
			{
				newZeroBitMask |= value;
				newOnesBitMask &= ~value;
				value <<= 1;
			}
			if ((newZeroBitMask & value) != 0)
			{
				newZeroBitMask &= ~value;
				newOnesBitMask |= value;
			}
			else
			{
				// value becomes 0 after passing bit 63, which ends the scan.
				while (value != 0)
				{
					if ((newOnesBitMask & value) != 0)
					{
						newOnesBitMask &= ~value;
					}
					else if ((newZeroBitMask & value) != 0)
					{
						newZeroBitMask &= ~value;
						break;
					}
					value <<= 1;
				}
			}
			return build(ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, newOutOfBounds);
		}
		
		/// <summary>
		/// Updates the masks as subtracting 1 would: trailing known-zero bits become known one
		/// while the borrow passes them, and a known-one bit then takes the borrow and becomes
		/// zero. If that bit is unknown, the known-zero bits above it become unknown up to and
		/// including the first known-one bit.
		/// </summary>
		protected com.elrevia.sapient.dataflow.values.AptIntegralDomain computeMasksForDecAndBuild(long newLowValue, long newHighValue, int newOutOfBounds)
		{
			long newZeroBitMask = ZeroBitMask;
			long newOnesBitMask = OnesBitMask;
			long value = 1;
			while ((newZeroBitMask & value) != 0)
			{
				newOnesBitMask |= value;
				newZeroBitMask &= ~value;
				value <<= 1;
			}
			if ((newOnesBitMask & value) != 0)
			{
				newOnesBitMask &= ~value;
				newZeroBitMask |= value;
			}
			else
			{
				while (value != 0)
				{
					if ((newOnesBitMask & value) != 0)
					{
						newOnesBitMask &= ~value;
						break;
					}
					if ((newZeroBitMask & value) != 0)
					{
						newZeroBitMask &= ~value;
					}
					value <<= 1;
				}
			}
			return build(ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, newOutOfBounds);
		}
		
		/// <summary>
		/// When the low bound is minTypeValue(), its negation does not fit, so the result is the
		/// whole type marked 2.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doNEG()
		{
			long newLowValue;
			long newHighValue;
			int oob = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
			if (LowValue == minTypeValue())
			{
				newLowValue = minTypeValue();
				newHighValue = maxTypeValue();
				oob = 2;
			}
			else
			{
				// Negation swaps and flips the bounds: [2,5] becomes [-5,-2].
				newLowValue = - HighValue;
				newHighValue = - LowValue;
			}
			// Negation is a complement followed by an increment, so the masks are complemented
			// before the increment is applied.
			return ((IntegralDomain) doCOM()).computeMasksForIncAndBuild(newLowValue, newHighValue, oob);
		}
		
		/// <summary>
		/// Bitwise complement: the known-zero and known-one masks trade places, and ~x = -x - 1
		/// maps [3,10] to [-11,-4].
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doCOM()
		{
			// Compute lo/hi value range
			// negate	LowValue..HighValue 
			// subtract 1	-HighValue-1..-LowValue-1 
			long newLowValue = - (HighValue + 1);
			long newHighValue = - (LowValue + 1);
			
			return build(ValueType, newLowValue, newHighValue, OnesBitMask, ZeroBitMask, com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS);
		}
		
		/// <summary>
		/// At the type maximum the increment wraps to minTypeValue(), so the low bound drops to the
		/// minimum, the high bound stays at the maximum, and the result is marked 2. A range that
		/// already spans the whole type is left unchanged. Otherwise both bounds move up by one.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doINC()
		{
			long newLowValue = LowValue;
			long newHighValue = HighValue;
			int oob = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
			if (newHighValue == maxTypeValue())
			{
				if (newLowValue != minTypeValue())
				{
					newLowValue = minTypeValue();
					oob = 2;
				}
			}
			else
			{
				newLowValue += 1;
				newHighValue += 1;
			}
			return computeMasksForIncAndBuild(newLowValue, newHighValue, oob);
		}
		
		/// <summary>
		/// At minTypeValue(), an unsigned type sets the low bound to -1, a signed type widens the
		/// high bound to maxTypeValue(), and both are marked 2. Otherwise both bounds move down by
		/// one.
		/// </summary>
		public virtual com.elrevia.sapient.dataflow.values.AptIntegralDomain doDEC()
		{
			long newLowValue = LowValue;
			long newHighValue = HighValue;
			int oob = com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS;
			if (newLowValue == minTypeValue())
			{
				if (Unsigned)
					newLowValue = -1;
				else
					newHighValue = maxTypeValue();
				oob = 2;
			}
			else
			{
				newLowValue -= 1;
				newHighValue -= 1;
			}
			return computeMasksForDecAndBuild(newLowValue, newHighValue, oob);
		}
		
		/// <summary>
		/// Clips domain to [lowValueArg, highValueArg]. If nothing changes, the same instance is
		/// returned; otherwise a new domain is built with both masks cleared and NOT_OUT_OF_BOUNDS.
		/// Example: [0,100] clipped to [10,200] gives [10,100].
		/// </summary>
		public static com.elrevia.sapient.dataflow.values.AptIntegralDomain intersectRange(com.elrevia.sapient.dataflow.values.AptIntegralDomain domain, long lowValueArg, long highValueArg)
		{
			long newLowValue = max(lowValueArg, domain.LowValue);
			long newHighValue = min(highValueArg, domain.HighValue);
			if (newLowValue == domain.LowValue && newHighValue == domain.HighValue)
			{
				return domain;
			}
			else
			{
				long newZeroBitMask = 0;
				long newOnesBitMask = 0;
				return build(domain.ValueType, newLowValue, newHighValue, newZeroBitMask, newOnesBitMask, com.elrevia.sapient.dataflow.values.AptIntegralDomain_Fields.NOT_OUT_OF_BOUNDS);
			}
		}
		
		/// <summary>
		/// Returns the constant 0 for the receiver's ValueType, or null for a type not listed.
		/// </summary>
		private com.elrevia.sapient.dataflow.values.AptIntegralDomain buildZeroConstant()
		{
			switch (ValueType)
			{
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER1:  return new I1Constant(0);
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER2:  return new I2Constant(0);
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER4:  return new I4Constant(0);
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER8:  return new I8Constant(0L);
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER1:  return new U1Constant(0);
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER2:  return new U2Constant(0);
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER4:  return new U4Constant(0L);
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER8:  return new U8Constant(0L);
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.CHAR:  return new CharConstant('\x0000');
				
				default: 
					return null;
				
			}
		}
		
		/// <summary>
		/// Counts the consecutive set bits from bit 0, i.e. the trailing known-zero bits of a zero
		/// mask; an all-ones mask returns -1. Example: 0b0111 gives 3.
		/// </summary>
		private static int ffc(long bitMask)
		{
			int count = - 1;
			long mask = bitMask;
			if (mask != - 1)
			{
				count = 0;
				while ((mask & 1) != 0)
				{
					mask = com.elrevia.sapient.util.SupportClass.URShift(mask, 1);
					count++;
				}
			}
			return count;
		}
		
		/// <summary>
		/// Returns the position of the highest bit not set in the mask, i.e. the highest bit that
		/// may be one, found by shifting the complement right until it is 0. A mask with every bit
		/// set returns -1. Example: a mask whose complement is 0b1010 gives 3.
		/// </summary>
		private static int lfc(long bitMask)
		{
			int position = 0;
			long mask = ~ bitMask;
			if (mask == 0)
			{
				return - 1;
			}
			else
			{
				while ((mask = com.elrevia.sapient.util.SupportClass.URShift(mask, 1)) != 0)
				{
					position++;
				}
				return position;
			}
		}
		
		/// <summary>
		/// Sets the low nBits bits; a negative count gives 0, and a count of bitSize() or more
		/// gives typeValueMask(). Example: nBits 3 gives 0b111.
		/// </summary>
		private long makeMask(int nBits)
		{
			if (nBits < 0)
			{
				return 0;
			}
			else if (!(nBits < bitSize()))
			{
				return typeValueMask();
			}
			else
			{
				return ((1L << nBits) - 1);
			}
		}
		
		/// <summary>
		/// Combines the low last bits with every bit above position first, and leaves out either
		/// part when its argument is out of range. Example: first 4 and last 1 give bit 0 plus bits
		/// 5 and up.
		/// </summary>
		private long makeMask(int first, int last)
		{
			long result;
			if (last < 0)
			{
				result = 0;
			}
			else if (!(last < bitSize()))
			{
				result = typeValueMask();
			}
			else
			{
				result = ((1L << last) - 1);
			}
			if (first >= 0 && first + 1 < bitSize())
			{
				result |= ~ ((1L << (first + 1)) - 1);
			}
			return result;
		}
		
		private static long max(long v1, long v2)
		{
			return (v1 > v2)?v1:v2;
		}
		
		private static int max(int v1, int v2)
		{
			return (v1 > v2)?v1:v2;
		}
		
		private static long min(long v1, long v2)
		{
			return (v1 < v2)?v1:v2;
		}
		
		private static int min(int v1, int v2)
		{
			return (v1 < v2)?v1:v2;
		}
		
		/// <summary>
		/// long.MinValue has no positive counterpart, so it maps to long.MaxValue and the result is
		/// never negative.
		/// </summary>
		private static long abs(long v)
		{
			if (v == long.MinValue)
				return long.MaxValue;
			
			return (v < 0)?- v:v;
		}
		
		private static int abs(int v)
		{
			if (v == int.MinValue)
				return int.MaxValue;
			
			return (v < 0)?- v:v;
		}
		
		/// <summary>
		/// With the non-negative arguments passed here, a wrapped sum drops below an operand, so
		/// the test is true only when a + b fits.
		/// </summary>
		private static bool canAdd(long a, long b)
		{
			return (a + b >= a) && !(a + b < b);
		}
		
		private static bool canAdd(int a, int b)
		{
			return (a + b >= a) && !(a + b < b);
		}
		
		/// <summary>
		/// Checks that a * b fits in a long by comparing a with long.MaxValue or long.MinValue
		/// divided by b, chosen by the product's sign. -1 is handled first so that long.MinValue is
		/// never divided by -1, which overflows. Example: with a = 3000000000 and b = 4000000000,
		/// long.MaxValue / b is about 2.3e9, below a, so the result is false.
		/// </summary>
		internal static bool canMultiply(long a, long b)
		{
			if (a == 0 || b == 0)
			{
				return true;
			}
			if (a == - 1)
			{
				return !(b == long.MinValue);
			}
			if (b == - 1)
			{
				return !(a == long.MinValue);
			}
			if (a > 0)
			{
				if (b > 0)
				{
					return a <= (long.MaxValue / b);
				}
				else
				{
					// With a positive and b negative, the product is negative and fits when a <=
					// long.MinValue / b, which is a positive quotient.
					return a <= (long.MinValue / b);
				}
			}
			else
			{
				if (b > 0)
				{
					return a >= (long.MinValue / b);
				}
				else
				{
					// With both negative, the product is positive and fits when a >= long.MaxValue
					// / b, which is a negative quotient.
					return a >= (long.MaxValue / b);
				}
			}
		}
		
		public int getOutOfBounds()
		{
			return outOfBounds;
		}
		/// <summary>
		/// build calls this after the subclass builder returns, so the state is written onto the
		/// object that the builder produced.
		/// </summary>
		protected internal void  setOutOfBounds(int outOfBounds)
		{
			this.outOfBounds = outOfBounds;
		}
		
		/// <summary>
		/// Shows the type's field name from ourTypes with its number, or just the number when no
		/// field has that value, followed by the bounds, masks and out-of-bounds state.
		/// </summary>
		public override System.String printBrief(int language)
		{
			int type = ValueType;
			System.String typeString = (System.String) ourTypes[type];
			if (typeString == null)
				typeString = "" + type;
			else
				typeString = typeString + " (" + type + ")";
			return "integral domain type = " + typeString + " [low:" + LowValue + ", high:" + HighValue + ", one:" + OnesBitMask + ", zero:" + ZeroBitMask + ", bound:" + getOutOfBounds() + "]";
		}
		
		public override com.elrevia.sapient.dataflow.values.AptIntegralDomain asIntegral()
		{
			return this;
		}
		
		/// <summary>
		/// Every result is made here. l, h, c and s are narrowed with casts to the argument types
		/// of the type's subclass builder, and oob is stored on the result; an unknown type throws.
		/// Callers pass the zero mask as c and the ones mask as s.
		/// </summary>
		public static IntegralDomain build(int type, long l, long h, long c, long s, int oob)
		{
			IntegralDomain domain;
			switch (type)
			{
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER1: 
					domain = I1Domain.build((sbyte) l, (sbyte) h, (sbyte) c, (sbyte) s);
					break;
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER1: 
					domain = U1Domain.build((short) l, (short) h, (short) c, (short) s);
					break;
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER2: 
					domain = I2Domain.build((short) l, (short) h, (short) c, (short) s);
					break;
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER2: 
					domain = U2Domain.build((int) l, (int) h, (int) c, (int) s);
					break;
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER4: 
					domain = I4Domain.build((int) l, (int) h, (int) c, (int) s);
					break;
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER4: 
					domain = U4Domain.build(l, h, c, s);
					break;
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER8: 
					domain = I8Domain.build(l, h, c, s);
					break;
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER8: 
					domain = U8Domain.build(l, h, c, s);
					break;
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.CHAR: 
					domain = CharDomain.build((char) l, (char) h, (char) c, (char) s);
					break;
				
				default: 
					throw new System.ApplicationException("Bad internal type " + type);
				
			}
			domain.setOutOfBounds(oob);
			return domain;
		}
		
		/// <summary>
		/// Range used for array indices: an I4Domain from 0 to int.MaxValue with no known bits.
		/// </summary>
		public static IntegralDomain defaultDomainForArrayIndex()
		{
			return com.elrevia.sapient.internals.dataflow.values.I4Domain.build(0, int.MaxValue, 0, 0);
		}
		
		
		/// <summary>
		/// Default domain for each type, returned when a shift count cannot be modelled; an unknown
		/// type throws.
		/// </summary>
		private static IntegralDomain defaultDomainFor(int type)
		{
			switch (type)
			{
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER1:  return I1Domain.getDefault();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER1:  return U1Domain.getDefault();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER2:  return I2Domain.getDefault();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER2:  return U2Domain.getDefault();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER4:  return I4Domain.getDefault();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER4:  return U4Domain.getDefault();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER8:  return I8Domain.getDefault();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER8:  return U8Domain.getDefault();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.CHAR:  return CharDomain.getDefault();
				
				default: 
					throw new System.ApplicationException("Bad internal type " + type);
				
			}
		}
		
		/// <shortdesc> Get EMPTY domain. </shortdesc>
		public static IntegralDomain emptyDomainFor(int type)
		{
			// Dispatches to each subclass's empty instance; an unknown type throws.
			switch (type)
			{
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER1:  return I1Domain.getEmpty();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER1:  return U1Domain.getEmpty();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER2:  return I2Domain.getEmpty();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER2:  return U2Domain.getEmpty();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER4:  return I4Domain.getEmpty();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER4:  return U4Domain.getEmpty();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.INTEGER8:  return I8Domain.getEmpty();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.UNSIGNED_INTEGER8:  return U8Domain.getEmpty();
				
				case com.elrevia.sapient.dataflow.values.AptDomainType_Fields.CHAR:  return CharDomain.getEmpty();
				
				default: 
					throw new System.ApplicationException("Bad internal type " + type);
				
			}
		}
		
		/// <summary>
		/// Returns the smallest all-ones pattern covering a non-negative i by setting one bit for
		/// each bit of i's length; a negative i gives -1. Example: 5 gives 7 and 0 gives 0.
		/// </summary>
		internal static int valueMask(int i)
		{
			if (i < 0)
			{
				return - 1;
			}
			else
			{
				int result = 0;
				int shift = 1;
				while (i != 0)
				{
					result |= shift;
					shift <<= 1;
					i >>= 1;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Long form of the same rounding, used by doBAND and doBOR.
		/// </summary>
		internal static long valueMask(long i)
		{
			if (i < 0)
			{
				return - 1;
			}
			else
			{
				long result = 0;
				long shift = 1;
				while (i != 0)
				{
					result |= shift;
					shift <<= 1;
					i >>= 1;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Reads every declared field of c and maps its value, cast to int, to its name, so a later
		/// field with the same value overwrites the earlier name. Fields whose reading throws
		/// ArgumentException or UnauthorizedAccessException are skipped.
		/// </summary>
		private static System.Collections.Hashtable getInterfaceFields(System.Type c)
		{
			System.Collections.Hashtable map = new System.Collections.Hashtable();
			System.Reflection.FieldInfo[] fields = c.GetFields(System.Reflection.BindingFlags.DeclaredOnly | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			for (int i = 0; i < fields.Length; i++)
			{
				try
				{
					// The Type object is passed as the instance argument; GetValue ignores it for
					// static fields.
					int value = (int) fields[i].GetValue(c);
					map[value] = fields[i].Name;
				}
				catch (System.ArgumentException)
				{
				}
				catch (System.UnauthorizedAccessException)
				{
				}
			}
			return map;
		}
		/// <summary>
		/// Runs once before the class is first used, so ourTypes is filled before printBrief reads
		/// it.
		/// </summary>
		static IntegralDomain()
		{
			ourTypes = getInterfaceFields(typeof(com.elrevia.sapient.dataflow.values.AptDomainType_Fields));
		}
	}
}
