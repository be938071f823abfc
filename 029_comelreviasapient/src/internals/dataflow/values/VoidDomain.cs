using AptValueDomain_Fields = com.elrevia.sapient.dataflow.values.AptDomainType_Fields;
using System;
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;
using com.elrevia.sapient.internals.apt;

namespace com.elrevia.sapient.internals.dataflow.values
{
	/// <summary>
	/// Single shared instance for void values. Equality is by reference, and combining with
	/// anything else gives BadDomain.
	/// </summary>
	public class VoidDomain : ValueDomain
	{
		private static VoidDomain theInstance = new VoidDomain();

		public override bool Void => true;


		public override int ValueType
		{
			get
			{
				return AptValueDomain_Fields.VOID_DOMAIN;
			}
		}

		// it's void, so informationally it's FullDomain, but in the absence
		// of special handling for void, we dare to assume that it's empty.
		public override bool FullDomain => true;

		public override AptType frontEndType()
		{
			return AptTypeImpl.Void;
		}

		/// <summary>
		/// Always reports empty, even though FullDomain is true.
		/// </summary>
		public override bool isEmpty()
		{
			return true;
		}

		public static VoidDomain getInstance()
		{
			return theInstance;
		}

		public override bool equalsValue(AptValueDomain domain)
		{
			return this == domain;
		}

		public override AptValueDomain intersect(AptValueDomain domain)
		{
			if (domain == this)
			{
				return this;
			}

			// Mixing void with any other domain has no meaning, so the result is the bad marker
			// rather than an exception.
			return BadDomain.getInstance();
		}

		public override AptValueDomain join(AptValueDomain domain)
		{
			if (domain == this)
			{
				return this;
			}

			// We want to return something "bad" rather than raise an exception here.
			return BadDomain.getInstance();
		}

		public override string printBrief(int language)
		{
			return "<void domain>";
		}

		/// <summary>
		/// Void holds no value, so a symbolic value is ignored.
		/// </summary>
		public override void setSymbolicValue(AptExpression val)
		{
		}

		private VoidDomain()
		{
			// do not allow instantiation apart from getInstance()
		}

		public override object Clone()
		{
			return theInstance;
		}
	}
}
