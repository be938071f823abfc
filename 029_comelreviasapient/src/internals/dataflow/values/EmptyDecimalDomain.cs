/*
 * A DecimalDomain that reports itself empty and otherwise inherits everything.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	public class EmptyDecimalDomain : DecimalDomain
	{
		public override bool isEmpty()
		{
			return true;
		}
	}

}
