/*
 * Holds a boolean known exactly, on top of the mask-based BooleanDomain, whose may and must bits
 * agree with the value. Comparing with another constant folds to a new constant, while comparing
 * with a partial domain reuses or negates that domain's mask. Intersection keeps the value when
 * the other domain allows it, and otherwise gives the empty domain.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	using System;

	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptBooleanConstant = com.elrevia.sapient.dataflow.values.AptBooleanConstant;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	public class BooleanConstant : BooleanDomain, AptBooleanConstant
	{
		private bool val;

		public override bool Constant
		{
			get
			{
				return true;
			}
		}

		public bool Value
		{
			get
			{
				return this.val;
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
		/// Never empty; a single known value is not reported as the full domain.
		/// </summary>
		public override bool isEmpty()
		{
			return false;
		}

		public override bool mayBeTrue()
		{
			return this.val;
		}

		public override bool mayBeFalse()
		{
			return !this.val;
		}

		public override bool containsTrue()
		{
			return this.val;
		}

		public override bool containsFalse()
		{
			return !this.val;
		}

		public override AptBooleanConstant asConstant()
		{
			return this;
		}

		private static int getMask(bool val)
		{
			// 5 sets bits 1 and 4 (may and must be true); 10 sets bits 2 and 8 (may and must be
			// false).
			return val ? 5 : 10;
		}

		public string printBrief()
		{
			return "BooleanConstant <" + this.val + ">";
		}

		public static BooleanConstant forTrue()
		{
			return forValue(true);
		}

		public static BooleanConstant forFalse()
		{
			return forValue(false);
		}

		public static BooleanConstant forValue(bool val)
		{
			return new BooleanConstant(val);
		}

		public override AptBooleanDomain doEQ(AptBooleanDomain domain)
		{
			if (domain.Constant)
			{
				bool otherValue = domain.asConstant().Value;
				return forValue(this.val == otherValue);
			}
			else if (this.val)
			{
				// x == true has the same truth as x, so the result carries the other domain's
				// mask. With a false constant, the branch below negates the other domain instead.
				return new BooleanDomain(domain.getMask());
			}
			else
			{
				return domain.doNOT();
			}
		}

		public override AptBooleanDomain doNE(AptBooleanDomain domain)
		{
			if (domain.Constant)
			{
				bool otherValue = domain.asConstant().Value;
				return forValue(this.val != otherValue);
			}
			else if (this.val)
			{
				return domain.doNOT();
			}
			else
			{
				return new BooleanDomain(domain.getMask());
			}
		}

		public override AptBooleanDomain doNOT()
		{
			return forValue(!this.val);
		}

		public override bool equalsValue(AptValueDomain domain)
		{
			return (domain is BooleanConstant) && this.val == ((BooleanConstant) domain).Value;
		}

		public override AptValueDomain intersect(AptValueDomain domain)
		{
			// Value type 0 is the one BadDomain reports, so a bad operand makes the result bad.
			if (domain.ValueType == 0)
			{
				return BadDomain.getInstance();
			}
			else if ((this.val && ((AptBooleanDomain) domain).mayBeTrue()) || (!this.val && ((AptBooleanDomain) domain).mayBeFalse()))
			{
				// True with the default mask 3 finds bit 1 set and survives. True with constant
				// false (mask 10) has no bit 1 and falls to the empty domain.
				return new BooleanConstant(this.val);
			}
			else
			{
				return BooleanDomain.getEmpty();
			}
		}

		public BooleanConstant(bool val) : base(getMask(val))
		{
			this.val = val;
		}
	}

}
