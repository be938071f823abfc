/*
 * Represents a known string value and folds concatenation with it. doADD puts this value on the
 * left and doADDLeft puts it on the right. Two constants give a new constant, and anything else
 * gives a less precise StringDomain.
 */
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace com.elrevia.sapient.internals.dataflow.values
{
	public class StringConstant : ObjectConstant
	{
		public StringConstant(AptType type, string valInit)
				: base(type, valInit)
		{
		}

		/// <summary>
		/// Makes the string branch of the anti-constant's value test apply to this constant.
		/// </summary>
		public override bool isStringDomain()
		{
			return true;
		}

		/// <summary>
		/// Example: "ab" doADD "cd" gives a new constant "abcd". An empty operand returns the other
		/// operand unchanged, and a null value concatenates as empty in C#.
		/// </summary>
		public AptValueDomain doADD(AptValueDomain domain)
		{
			if (domain is StringConstant)
			{
				StringConstant cst = (StringConstant)domain;
				if ("".Equals(cst.Value))
				{
					return this;
				}
				if ("".Equals(Value))
				{
					return domain;
				}
				return new StringConstant(runtimeType, (string)val + (string)cst.Value);
			}
			else
			{
				// With a string domain the result is flagged DOMAIN_NONEMPTY_STRING. It may also
				// be null, but only if this value is null and the other may be null. Any other
				// operand gives a definite object typed as this constant.
				int nullInfo;
				if (domain is StringDomain)
				{
					StringDomain strVal = (StringDomain)domain;
					nullInfo = DOMAIN_NONEMPTY_STRING;
					if (Value == null && strVal.mayBeNull())
					{
						nullInfo |= DOMAIN_NULL;
					}
					return new StringDomain(nullInfo, runtimeType, strVal.frontEndType());
				}
				else
				{
					nullInfo = DEFINITE_JAVA_OBJECT;
					return new StringDomain(nullInfo, runtimeType, runtimeType);
				}
			}
		}

		/// <summary>
		/// Same as doADD with the operands swapped, so the other value comes first in the result.
		/// </summary>
		public AptValueDomain doADDLeft(AptValueDomain domain)
		{
			if (domain is StringConstant)
			{
				StringConstant cst = (StringConstant)domain;
				if ("".Equals(cst.Value))
				{
					return this;
				}
				if ("".Equals(Value))
				{
					return domain;
				}
				return new StringConstant(runtimeType, (string)cst.Value + (string)val);
			}
			else
			{
				int nullInfo;
				if (domain is StringDomain)
				{
					StringDomain strVal = (StringDomain)domain;
					nullInfo = DOMAIN_NONEMPTY_STRING;
					if (Value == null && strVal.mayBeNull())
					{
						nullInfo |= DOMAIN_NULL;
					}
					return new StringDomain(nullInfo, runtimeType, strVal.frontEndType());
				}
				else
				{
					nullInfo = DEFINITE_JAVA_OBJECT;
					return new StringDomain(nullInfo, runtimeType, runtimeType);
				}
			}
		}
	}
}
