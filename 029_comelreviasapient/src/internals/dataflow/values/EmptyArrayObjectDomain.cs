/*
 * An array object domain that always reports itself empty. It is built with 0 and the default
 * array-index domain passed to ArrayObjectDomain. Its EQ and NE propagation return an empty
 * boolean domain whatever the other operand.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	using AptType = com.elrevia.sapient.apt.AptType;
	using AptBooleanDomain = com.elrevia.sapient.dataflow.values.AptBooleanDomain;
	using AptIntegralDomain = com.elrevia.sapient.dataflow.values.AptIntegralDomain;
	using AptObjectDomain = com.elrevia.sapient.dataflow.values.AptObjectDomain;

	public class EmptyArrayObjectDomain : ArrayObjectDomain
	{
		public EmptyArrayObjectDomain(AptType compileType, AptType runtimeType)
			: base(0, compileType, runtimeType, (AptIntegralDomain)IntegralDomain.defaultDomainForArrayIndex())
		{
		}

		public AptBooleanDomain propagateEQ(AptObjectDomain domain)
		{
			return BooleanDomain.getEmpty();
		}

		public AptBooleanDomain propagateNE(AptObjectDomain domain)
		{
			return BooleanDomain.getEmpty();
		}

		public override bool isEmpty()
		{
			return true;
		}
	}

}
