using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.values
{
	/// <summary>
	/// A single known object value, possibly null. A null value sets the null info to NULL, and any
	/// other value to DEFINITE_JAVA_OBJECT.
	/// </summary>
	public class ObjectConstant : ObjectDomain, AptObjectConstant
	{
		public override bool Constant => true;

		internal object val;
		public object Value => val;

		public ObjectConstant(AptType type, object val)
				: base(val == null ? NULL : DEFINITE_JAVA_OBJECT, type, type)
		{
			this.val = val;
		}

		/// <summary>
		/// Intersecting two equal constants keeps this one. Anything else goes to the general
		/// object intersection.
		/// </summary>
		internal override AptObjectDomain intersect0(AptObjectDomain domain)
		{
			if (domain.Constant && isValueEquals(domain))
			{
				return this;
			}
			else
			{
				return base.intersect0(domain);
			}
		}

		/// <summary>
		/// Joining equal constants loses nothing, so this is returned unchanged.
		/// </summary>
		internal override AptValueDomain join0(AptObjectDomain domain)
		{
			if (domain.Constant && isValueEquals(domain))
			{
				return this;
			}
			else
			{
				return base.join0(domain);
			}
		}

		internal override bool equals0(AptObjectDomain domain)
		{
			if (domain.Constant)
			{
				return isValueEquals(domain);
			}
			else
			{
				return base.equals0(domain);
			}
		}

		/// <summary>
		/// Reads the value from either a constant or an anti-constant. Other domain kinds leave
		/// otherValue null, so they match only a null constant.
		/// </summary>
		private bool isValueEquals(AptObjectDomain domain)
		{
			object otherValue = null;
			if (domain is ObjectConstant)
			{
				otherValue = ((ObjectConstant)domain).Value;
			}
			else if (domain is ObjectAntiConstant)
			{
				otherValue = ((ObjectAntiConstant)domain).Value;
			}
			if (val == null)
			{
				return (val == otherValue);
			}
			// Nested value domains compare by value, as in the anti-constant.
			if (val is AptValueDomain && otherValue is AptValueDomain)
				return ((AptValueDomain)val).equalsValue((AptValueDomain)otherValue);
			// Other objects, strings included, compare by content, so two separately built but
			// equal strings match, as do equal boxed values.
			return val.Equals(otherValue);
		}

		/// <summary>
		/// Constant against constant is always decided. Against an anti-constant, only the case
		/// where its excluded value equals ours can be decided, as false.
		/// </summary>
		public override AptBooleanDomain doEQ(AptObjectDomain domain)
		{
			if (domain.Constant)
			{
				if (isValueEquals(domain))
				{
					return BooleanConstant.forTrue();
				}
				else
				{
					return BooleanConstant.forFalse();
				}
			}
			else if (domain.AntiConstant)
			{
				if (isValueEquals(domain))
				{
					return BooleanConstant.forFalse();
				}
				else
				{
					return BooleanDomain.getDefault();
				}
			}
			else
			{
				return domain.doEQ(this);
			}
		}

		/// <summary>
		/// Exact negation of doEQ for constants. An equal anti-constant makes the values certainly
		/// differ.
		/// </summary>
		public override AptBooleanDomain doNE(AptObjectDomain domain)
		{
			if (domain.Constant)
			{
				if (!isValueEquals(domain))
				{
					return BooleanConstant.forTrue();
				}
				else
				{
					return BooleanConstant.forFalse();
				}
			}
			else if (domain.AntiConstant)
			{
				if (isValueEquals(domain))
				{
					return BooleanConstant.forTrue();
				}
				else
				{
					return BooleanDomain.getDefault();
				}
			}
			else
			{
				return domain.doNE(this);
			}
		}

		//!-- this should NOT override printBrief
		public string printBrief()
		{
			if (val is string)
			{
				return "ObjectConst: " + (string)val;
			}
			else
			{
				return "ObjectConst: " + ((val == null) ? "null" : "non null");
			}
		}

	}
}
