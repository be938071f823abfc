/*
 * Tracks a boolean as a four-bit mask: 1 may be true, 2 may be false, 4 must be true, 8 must be
 * false, matching printBrief's MAY and MUST labels. The operators, negation, intersection and join
 * each compute a new mask bitwise and pass it to build. build returns a BooleanConstant when only
 * one may bit is left. Empty means neither may bit is set; full means both are.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	using System;
	using System.Text;

	using AptType = com.elrevia.sapient.apt.AptType;
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptBooleanConstant = com.elrevia.sapient.dataflow.values.AptBooleanConstant;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	using AptTypeImpl = com.elrevia.sapient.internals.apt.AptTypeImpl;

	public class BooleanDomain : ValueDomain, AptBooleanDomain
	{
		private int mask;

		public override bool Boolean
		{
			get
			{
				return true;
			}
		}

		public override int ValueType
		{
			get
			{
				return 13;
			}
		}

		public override bool FullDomain
		{
			get
			{
				return ((this.mask & 3) == 3);
			}
		}


		public override AptBooleanDomain asBoolean()
		{
			return this;
		}

		public override bool isEmpty()
		{
			return ((this.mask & 3) == 0);
		}

		public virtual AptBooleanConstant asConstant()
		{
			return null;
		}

		public virtual bool containsFalse()
		{
			return ((this.mask & 8) != 0);
		}

		public virtual bool containsTrue()
		{
			return ((this.mask & 4) != 0);
		}

		public virtual int getMask()
		{
			return this.mask;
		}

		public virtual bool mayBeFalse()
		{
			return ((this.mask & 2) != 0);
		}

		public virtual bool mayBeTrue()
		{
			return ((this.mask & 1) != 0);
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.Boolean;
		}

		public AptBooleanDomain doAND(AptBooleanDomain domain)
		{
			int otherMask = domain.getMask();
			int newMask = 0;
			// The result may be false if either side may be, and bit 4 is set only when neither
			// may be false. Default (3) AND true (5) gives 3, still unknown; true AND true gives
			// 5, which build turns into constant true.
			if (((this.mask | otherMask) & 2) != 0)
			{
				newMask |= 2;
			}
			else
			{
				newMask |= 4;
			}
			if ((this.mask & otherMask & 1) != 0)
			{
				newMask |= 1;
			}
			if (((this.mask | otherMask) & 8) != 0)
			{
				newMask |= 8;
			}
			return build(newMask);
		}

		public virtual AptBooleanDomain doEQ(AptBooleanDomain domain)
		{
			// Only a constant operand can narrow the result, so the call goes to its override. Two
			// non-constant domains give the default mask 3.
			if (domain.Constant)
			{
				return domain.doEQ(this);
			}
			return getDefault();
		}

		public virtual AptBooleanDomain doNE(AptBooleanDomain domain)
		{
			if (domain.Constant)
			{
				return domain.doNE(this);
			}
			return getDefault();
		}

		public virtual AptBooleanDomain doNOT()
		{
			// Swaps bit 1 with bit 2 and bit 4 with bit 8: 5 (true) becomes 10 (false), while 3
			// stays 3.
			int newMask = (this.mask & 10) >> 1 | (this.mask & 5) << 1;
			return build(newMask);
		}

		public virtual AptBooleanDomain doXOR(AptBooleanDomain domain)
		{
			int otherMask = domain.getMask();
			int newMask = 0;
			// Equal operands make XOR false, so a shared may or must bit gives may or must false.
			// A true on one side against a false on the other gives true: 5 XOR 10 yields 5,
			// constant true.
			if ((this.mask & otherMask & 3) != 0)
			{
				newMask = 2;
			}
			if ((this.mask & otherMask & 12) != 0)
			{
				newMask |= 8;
			}
			if (((this.mask & 1) != 0 && (otherMask & 2) != 0) || ((this.mask & 2) != 0 && (otherMask & 1) != 0))
			{
				newMask |= 1;
			}
			if (((this.mask & 4) != 0 && (otherMask & 8) != 0) || ((this.mask & 8) != 0 && (otherMask & 4) != 0))
			{
				newMask |= 4;
			}
			return build(newMask);
		}

		public virtual AptBooleanDomain doOR(AptBooleanDomain domain)
		{
			int otherMask = domain.getMask();
			int newMask = 0;
			// Mirrors doAND: the result may be true if either side may be, and bit 8 is set only
			// when neither may be true.
			if (((this.mask | otherMask) & 1) != 0)
			{
				newMask |= 1;
			}
			else
			{
				newMask |= 8;
			}
			if ((this.mask & otherMask & 2) != 0)
			{
				newMask |= 2;
			}
			if (((this.mask | otherMask) & 4) != 0)
			{
				newMask |= 4;
			}
			return build(newMask);
		}

		public override bool equalsValue(AptValueDomain domain)
		{
			return (domain is BooleanDomain) && this.mask == ((BooleanDomain) domain).getMask();
		}

		public virtual AptValueDomain intersect0(AptBooleanDomain domain)
		{
			// Intersection ANDs the masks and join ORs them, so true (5) joined with false (10)
			// gives 15, a non-constant domain.
			return build(this.mask & domain.getMask());
		}

		public virtual AptValueDomain join0(AptBooleanDomain domain)
		{
			return build(this.mask | domain.getMask());
		}

		public override string printBrief(int language)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("Boolean domain ( true =");
			if (this.containsTrue())
			{
				stringBuilder.Append(" MUST ");
			}
			else if (this.mayBeTrue())
			{
				stringBuilder.Append(" MAY ");
			}
			else
			{
				stringBuilder.Append(" NONE ");
			}
			stringBuilder.Append(", false = ");
			if (this.containsFalse())
			{
				stringBuilder.Append(" MUST ");
			}
			else if (this.mayBeFalse())
			{
				stringBuilder.Append(" MAY ");
			}
			else
			{
				stringBuilder.Append(" NONE ");
			}
			stringBuilder.Append(")");
			return stringBuilder.ToString();
		}

		protected internal BooleanDomain(int mask) : base()
		{
			this.mask = mask;
		}

		public static AptBooleanDomain build(int mask)
		{
			// Any mask without bit 1, including 0, becomes constant false. getEmpty builds mask 0
			// directly, so it stays a plain empty domain.
			if ((mask & 1) == 0)
			{
				return new BooleanConstant(false);
			}
			else if ((mask & 2) == 0)
			{
				return new BooleanConstant(true);
			}
			else
			{
				return new BooleanDomain(mask);
			}
		}

		public static BooleanDomain getDefault()
		{
			return new BooleanDomain(3);
		}

		public static BooleanDomain getEmpty()
		{
			return new BooleanDomain(0);
		}

		public override object Clone()
		{
			return null;
		}
	}

}
