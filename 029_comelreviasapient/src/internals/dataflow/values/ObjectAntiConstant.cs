/*
 * Models an object value known to differ from one recorded value, and answers equality tests
 * against constants from that knowledge. The constructor copies the excluded value from a
 * constant, and doEQ and doNE use isValueEquals to decide when a test has a definite result.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.flowgraph;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.values
{
	public class ObjectAntiConstant : ObjectDomain, AptObjectConstant
	{
		public override bool AntiConstant => true;

		public override bool Constant => false;

		private object myValue;
		public object Value => myValue;

		/// <summary>
		/// An anti-constant of null is built with the DEFINITE_JAVA_OBJECT flag, and both type
		/// slots get the constant's compile-time type.
		/// </summary>
		public ObjectAntiConstant(AptObjectConstant c)
				: base(c.Value == null ? DEFINITE_JAVA_OBJECT : 12, c.CompileTimeType, c.CompileTimeType)
		{
			myValue = c.Value;
		}

		/// <summary>
		/// Called only after domain.Constant is checked, so the casts read a constant's value. Null
		/// matches only null, two string domains compare by content, and nested value domains
		/// compare with equalsValue.
		/// </summary>
		private bool isValueEquals(AptObjectDomain domain)
		{
			if (myValue == null)
			{
				return (myValue == ((ObjectConstant)domain).Value);
			}
			if (isStringDomain() && domain.isStringDomain())
			{
				return myValue.Equals(((ObjectConstant)domain).val);
			}
			if (myValue is AptValueDomain && ((ObjectConstant)domain).Value is AptValueDomain)
			{
				AptValueDomain thisd = (AptValueDomain)myValue;
				AptValueDomain thatd = (AptValueDomain)((ObjectConstant)domain).Value;
				return thisd.equalsValue(thatd);
			}
			return myValue.Equals(((ObjectConstant)domain).Value);
		}

		/// <summary>
		/// A constant equal to the excluded value gives false, since this value is known to differ
		/// from it. Anti-constants and unequal constants give the default domain, and any other
		/// kind is asked in reverse.
		/// </summary>
		public override AptBooleanDomain doEQ(AptObjectDomain domain)
		{
			if (domain.AntiConstant)
			{
				return BooleanDomain.getDefault();
			}
			if (domain.Constant)
			{
				if (isValueEquals(domain))
				{
					return BooleanConstant.forFalse();
				}
				return BooleanDomain.getDefault();
			}
			return domain.doEQ(this);
		}

		public override AptBooleanDomain doNE(AptObjectDomain domain)
		{
			if (domain.AntiConstant)
			{
				return BooleanDomain.getDefault();
			}
			if (domain.Constant)
			{
				if (isValueEquals(domain))
				{
					return BooleanConstant.forTrue();
				}
				return BooleanDomain.getDefault();
			}
			return domain.doNE(this);
		}

		//!-- this should NOT override printBrief
		public string printBrief()
		{
			// A string value is shown as is; any other value shows only as null or non null.
			if (myValue is string)
			{
				return "ObjectAntiConst: " + (string)myValue;
			}
			else
			{
				return "ObjectAntiConst: " + ((myValue == null) ? "null" : "non null");
			}
		}

	}
}
