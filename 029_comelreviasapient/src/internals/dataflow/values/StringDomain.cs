using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using Char=System.Char;
namespace com.elrevia.sapient.internals.dataflow.values
{
	/// <summary>This class is the abstract domain representation
	/// for all STRING and NULL typed variables.
	/// </summary>
	public class StringDomain:ObjectDomain
	{
		public override int ValueType
		{
			get
			{
				return 16;
			}
		}
		/// <summary>Constructor method. Instead of a single member it gets the domain mask
		/// and the apt types as parameters and passes them to the ObjectDomain constructor.
		/// </summary>
		/// <param name="mask"/>
		/// <param name="compileType"/>
		/// <param name="runtimeType"/>
		public StringDomain(int mask, AptType compileType, AptType runtimeType):base(mask, compileType, runtimeType)
		{
		}
		
		/// <summary>
		/// No mask is given here, so the ObjectDomain constructor decides the starting mask.
		/// </summary>
		public StringDomain(AptType compileType, AptType runtimeType):base(compileType, runtimeType)
		{
		}
		/// <summary>This method returns true, since StringDomain stands for all typical string
		/// typed variables and NULL valued typed variables.
		/// </summary>
		/// <returns>true</returns>
		public override bool isStringDomain()
		{
			return true;
		}
		/// <summary>Concatenation of strings</summary>
		/// <param name="domain"/>
		/// <returns></returns>
		public AptValueDomain doADD(AptValueDomain domain)
		{
			if (domain is StringConstant)
			{
				StringConstant d = ((StringConstant) domain);
				// A constant operand always makes a non-empty result possible. Null is added only
				// in the check below.
				int newDomain = DOMAIN_NONEMPTY_STRING;
				if (d.Value == null)
				{
					// A null constant keeps null possible only when this side may also be null.
					if (mayBeNull())
					{
						// null concatinated with null is null.
						newDomain |= DOMAIN_NULL;
					}
				}
				    
				// Value is not empty and thus concatenation is not empty too.
				return new StringDomain(newDomain, compileType, d.frontEndType());
			}
			else if (domain is StringDomain)
			{
				StringDomain d = (StringDomain) domain;
				int newDomain = 0;
				// The result may be null only when both operands may be null.
				if (mayBeNull() && d.mayBeNull())
				{
					// null concatinated with null is null.
					newDomain = DOMAIN_NULL;
				}
				// One operand that may be non-null is enough to make a non-empty result possible.
				if (mayBeNonNull() || d.mayBeNonNull())
				{
					// That means, that a non-empty string may be a result of 
					// a concatenation.
					newDomain |= DOMAIN_NONEMPTY_STRING;
				}
				// If neither side may be null or non-null, the mask stays 0 and is passed to build
				// unchanged.
				return ObjectDomain.build(newDomain, compileType, d.frontEndType());
			}

			//Default is over approximation.
			int domainMask = 10;
			//The domain returned to the result is not really right hand side
			//of the concatenation. We cannot find out whether the string will
			//be empty or not.
			return new StringDomain(domainMask, compileType, compileType);
		}

		/// <summary>
		/// Delegates to doADD, so the result does not depend on which side this domain was on.
		/// </summary>
		public AptValueDomain doADDLeft(AptValueDomain domain)
		{
			return this.doADD(domain);
		}

		public static ObjectDomain getEmpty(AptType type)
		{
			return new EmptyStringDomain(type);
		}
		
		public static ObjectDomain getDefault(AptType type)
		{
			// Default is non-empty string *and* null.
			return new StringDomain(DOMAIN_NONEMPTY_STRING | DOMAIN_NULL, type, type);
		}
	}
}
