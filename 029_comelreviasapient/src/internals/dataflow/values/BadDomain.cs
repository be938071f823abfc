/*
 * Serves as one shared marker for an invalid value domain, reached through getInstance because the
 * constructor is private. It reports itself as both empty and full, and intersect and join return
 * it unchanged, so once it enters a combination it absorbs the result. BooleanConstant.intersect
 * returns it when handed a domain of value type 0, the type reported here.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	using System;

	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptTypeImpl = com.elrevia.sapient.internals.apt.AptTypeImpl;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	public class BadDomain : ValueDomain
	{
		private static BadDomain theInstance = new BadDomain();

		public override bool Bad
		{
			get
			{
				return true;
			}
		}

		public override int ValueKind
		{
			get
			{
				return 2;
			}
		}

		public override int ValueType
		{
			get
			{
				return 0;
			}
		}

		public override bool FullDomain
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Symbolic values are dropped, so getSymbolicValue answers null.
		/// </summary>
		public override void setSymbolicValue(AptExpression val)
		{
		}

		public override AptExpression getSymbolicValue()
		{
			return null;
		}

		public override bool isEmpty()
		{
			return true;
		}

		public override bool isVariable()
		{
			return false;
		}

		public override AptType frontEndType()
		{
			return AptTypeImpl.Bad;
		}

		public override bool equalsValue(AptValueDomain domain)
		{
			// Identity is the test, so only the singleton itself compares equal.
			return (object) domain == (object) this;
		}

		public override AptValueDomain intersect(AptValueDomain domain)
		{
			return this;
		}

		public override AptValueDomain join(AptValueDomain domain)
		{
			return this;
		}

		public override string printBrief(int language)
		{
			return "<bad domain>";
		}

		public static BadDomain getInstance()
		{
			return theInstance;
		}

		private BadDomain() : base()
		{
		}

		/// <summary>
		/// The singleton is its own copy.
		/// </summary>
		public override object Clone()
		{
			return theInstance;
		}
	}

}
