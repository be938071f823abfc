/*
 * Represents one known double as a DoubleDomain whose low and high bounds are the same value.
 * Unary operations, and binary operations with another constant, compute the exact result and
 * rebuild the state flags from it, keeping only the NaN flags of both operands. A non-constant
 * operand sends the call to DoubleDomain's interval arithmetic.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptFloatingPointDomain = com.elrevia.sapient.dataflow.values.AptFloatingPointDomain;

	public class DoubleConstant : DoubleDomain, AptFloatingPointDomain
	{
		public override bool Constant
		{
			get
			{
					return true;
			}
		}

		public override AptFloatingPointDomain doADD(AptFloatingPointDomain domain)
		{
			if (domain.Constant)
			{
				// Only the NaN flags (4 and 32) of either operand survive; the infinity and zero
				// flags come from the new value. For example, +Infinity + -Infinity gives NaN with
				// flags 36.
				int mask = (stateMask | domain.StateMask) & 36;
				double val = lowValue + domain.LowValue;
				return new DoubleConstant(val, mask | getValueMask(val));
			}
			return base.doADD(domain);
		}

		public override AptFloatingPointDomain doDEC()
		{
			// The mask comes only from the result, which still catches NaN: NaN - 1 is NaN and
			// yields 36.
			double val = lowValue - 1.0;
			return new DoubleConstant(val, getValueMask(val));
		}

		public override AptFloatingPointDomain doDIV(AptFloatingPointDomain domain)
		{
			if (domain.Constant)
			{
				int stateMask = (this.stateMask | domain.StateMask) & 36;
				double val = lowValue / domain.LowValue;
				return new DoubleConstant(val, stateMask | getValueMask(val));
			}
			return base.doDIV(domain);
		}

		public override AptFloatingPointDomain doMOD(AptFloatingPointDomain domain)
		{
			if (domain.Constant)
			{
				int stateMask = (this.stateMask | domain.StateMask) & 36;
				double val = lowValue % domain.LowValue;
				return new DoubleConstant(val, stateMask | getValueMask(val));
			}
			return base.doMOD(domain);
		}

		public override AptFloatingPointDomain doINC()
		{
			double val = lowValue + 1.0;
			return new DoubleConstant(val, getValueMask(val));
		}

		public override AptFloatingPointDomain doMUL(AptFloatingPointDomain domain)
		{
			if (domain.Constant)
			{
				int stateMask = (this.stateMask | domain.StateMask) & 36;
				double val = lowValue * domain.LowValue;
				return new DoubleConstant(val, stateMask | getValueMask(val));
			}
			return base.doMUL(domain);
		}

		public override AptFloatingPointDomain doNEG()
		{
			double val = -lowValue;
			return new DoubleConstant(val, getValueMask(val));
		}

		public override AptFloatingPointDomain doSUB(AptFloatingPointDomain domain)
		{
			if (domain.Constant)
			{
				int stateMask = (this.stateMask | domain.StateMask) & 36;
				double val = lowValue - domain.LowValue;
				return new DoubleConstant(val, stateMask | getValueMask(val));
			}
			return base.doSUB(domain);
		}

		/// <summary>
		/// Passes the value as both bounds, so LowValue and HighValue always agree for a constant.
		/// </summary>
		public DoubleConstant(double val, int mask)
			: base(val, val, mask)
		{
		}

		private static int getValueMask(double val)
		{
			// Maps +Infinity to 9 (may and contains +Infinity), -Infinity to 18, NaN to 36, and
			// any zero, including -0.0, to 64. Every other value gets 0.
			return val == double.PositiveInfinity ? 9 : (val == double.NegativeInfinity ? 18 : (double.IsNaN(val) ? 36 : (val == 0.0 ? 64 : 0)));
		}

		/// <summary>
		/// Creates a new DoubleConstant representation.
		/// </summary>
		/// <param name="val">value</param>
		public DoubleConstant(double val)
			: base(val, val, getValueMask(val))
		{
		}
	}

}
