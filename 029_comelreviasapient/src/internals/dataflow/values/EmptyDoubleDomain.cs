/*
 * A DoubleDomain over [0, 0] with default flags 7 that always reports empty.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	public class EmptyDoubleDomain : DoubleDomain
	{
		public override bool isEmpty()
		{
			return true;
		}

		public EmptyDoubleDomain()
			: base(0, 0)
		{
		}
	}

}
