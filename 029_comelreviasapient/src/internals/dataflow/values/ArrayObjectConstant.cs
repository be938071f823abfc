/*
 * Represents an array object whose value is known, within the dataflow value domains. The
 * constructor picks the base mask from whether a value is held: 5 for null, 10 otherwise.
 * Membership tests and cloning work off the inherited inSet and notIn sets.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptExpression = com.elrevia.sapient.apt.AptExpression;
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptIntegralDomain = com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	using AptArrayObjectDomain = com.elrevia.sapient.dataflow.values.AptArrayObjectDomain;
	using AptValueDomain = com.elrevia.sapient.dataflow.values.AptValueDomain;

	using SafeHashSet = com.elrevia.sapient.util.SafeHashSet;

	public class ArrayObjectConstant : ArrayObjectDomain, AptArrayObjectDomain
	{
		private object val;
		public override bool Constant
		{
			get
			{
				return true;
			}
		}

		public ArrayObjectConstant(AptType type, AptIntegralDomain lengthDomain, object val) : base((val == null) ? 5 : 10, type, type, lengthDomain)
		{
			this.val = val;
		}

		protected internal override ArrayObjectDomain createDefaultDomain(ArrayObjectDomain domain)
		{
			// A constant argument yields a fresh constant of this compile type, with the default
			// array-index length and no held value. Any other domain is left to the base rule.
			return domain.Constant ? new ArrayObjectConstant(this.compileType, IntegralDomain.defaultDomainForArrayIndex(), null): base.createDefaultDomain(domain);
		}

		public override AptBooleanDomain doIN(AptIntegralDomain op)
		{
			// Only a single index (low equals high) gets an exact answer: [3,3] against an inSet
			// holding 3 gives constant true. A range, or no inSet, gives the unknown boolean.
			if (this.inSet == null || op.LowValue != op.HighValue)
			{
				return BooleanDomain.getDefault();
			}

			return new BooleanConstant(this.inSet.contains(op.LowValue));
		}

		public override object Clone()
		{
			ArrayObjectConstant @object = new ArrayObjectConstant(this.compileType, this.lengthDomain, this.val);
			// notIn is copied only when inSet is set, so both sets are assumed to be present
			// together.
			if (this.inSet != null)
			{
				@object.inSet = new SafeHashSet(this.inSet);
				@object.notIn = new SafeHashSet(this.notIn);
			}
			return @object;
		}
	}

}
