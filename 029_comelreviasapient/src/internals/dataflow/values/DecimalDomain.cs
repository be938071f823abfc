/*
 * Describes a decimal-typed domain that keeps no bounds or state. It answers type queries as
 * numeric and decimal with value type 12 and front-end type Decimal. Its operations, bounds,
 * merges and Clone return null, false or an empty string. The static factories each create a new
 * instance, and EmptyDecimalDomain derives from it to report emptiness.
 */
using System;

namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptTypeImpl = com.elrevia.sapient.internals.apt.AptTypeImpl;
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptDecimalDomain = com.elrevia.sapient.dataflow.values.AptDecimalDomain;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	public class DecimalDomain : ValueDomain, AptDecimalDomain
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

		/// <summary>
		/// Matches DecimalConstant's value type of 12.
		/// </summary>
		public override int ValueType
		{
			get
			{
				return 12;
			}
		}

		public long[] MaxValue
		{
			get
			{
					return null;
			}
		}

		public long[] MinValue
		{
			get
			{
					return null;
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
		/// Returns this instance itself; no conversion or copy takes place.
		/// </summary>
		public override AptDecimalDomain asDecimal()
		{
			return this;
		}

		/// <summary>
		/// Always false here, whereas EmptyDecimalDomain overrides it to return true.
		/// </summary>
		public override bool isEmpty()
		{
			return false;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.Decimal;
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

		/// <summary>
		/// Builds a fresh instance on every call, so no two callers share a result.
		/// </summary>
		public static DecimalDomain getDefault()
		{
			return new DecimalDomain();
		}

		/// <summary>
		/// Creates a new instance the same way getDefault does.
		/// </summary>
		public static DecimalDomain getEmpty()
		{
			return new DecimalDomain();
		}

		/// <summary>
		/// Returns null instead of a copy.
		/// </summary>
		public override object Clone()
		{
			return null;
		}
	}

}
