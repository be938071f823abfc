/*
 * Presents a decimal-typed constant to the value-domain framework without holding any value. Its
 * type queries describe a numeric, decimal, never-empty domain with value type 12. Its bounds,
 * operations and merges yield null, false or an empty string, so callers get no computed result
 * from it.
 */
using System;

namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptTypeImpl = com.elrevia.sapient.internals.apt.AptTypeImpl;
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptDecimalDomain = com.elrevia.sapient.dataflow.values.AptDecimalDomain;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	public class DecimalConstant : ConstantValue, AptDecimalDomain
	{
		public override bool Numeric
		{
			get
			{
				return true;
			}
		}

		public override bool Decimal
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


		public long[] MinValue
		{
			get
			{
					return null;
			}
		}


		public long[] MaxValue
		{
			get
			{
					return null;
			}
		}

		public override int ValueType
		{
			get
			{
				// DecimalDomain reports the same value type of 12.
				return 12;
			}
		}

		/// <summary>
		/// Returns the same instance, so decimal operations reached through asDecimal run on this
		/// object.
		/// </summary>
		public override AptDecimalDomain asDecimal()
		{
			return this;
		}

		/// <summary>
		/// Always false here, whereas EmptyDecimalDomain returns true.
		/// </summary>
		public override bool isEmpty()
		{
			return false;
		}

		public AptDecimalDomain doADD(AptDecimalDomain domain)
		{
			return null;
		}

		public AptDecimalDomain doDEC()
		{
			return null;
		}

		public AptDecimalDomain doDIV(AptDecimalDomain domain)
		{
			return null;
		}

		public AptBooleanDomain doEQ(AptDecimalDomain domain)
		{
			return null;
		}

		public AptBooleanDomain doGE(AptDecimalDomain domain)
		{
			return null;
		}

		public AptBooleanDomain doGT(AptDecimalDomain domain)
		{
			return null;
		}

		public AptDecimalDomain doINC()
		{
			return null;
		}

		public AptBooleanDomain doLE(AptDecimalDomain domain)
		{
			return null;
		}

		public AptBooleanDomain doLT(AptDecimalDomain domain)
		{
			return null;
		}

		public AptDecimalDomain doMOD(AptDecimalDomain domain)
		{
			return null;
		}

		public AptDecimalDomain doMUL(AptDecimalDomain domain)
		{
			return null;
		}

		public AptBooleanDomain doNE(AptDecimalDomain domain)
		{
			return null;
		}

		public AptDecimalDomain doNEG()
		{
			return null;
		}

		public AptDecimalDomain doSUB(AptDecimalDomain domain)
		{
			return null;
		}

		/// <summary>
		/// Reports false for every argument, including this same instance.
		/// </summary>
		public override bool equalsValue(AptValueDomain domain)
		{
			return false;
		}

		public override AptValueDomain intersect(AptValueDomain domain)
		{
			return null;
		}

		public override string printBrief(int language)
		{
			return "";
		}

		public override AptValueDomain join(AptValueDomain domain)
		{
			return null;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.Decimal;
		}
	}

}
