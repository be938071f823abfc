/*
 * Abstract base whose Constant property reports true for every derived domain.
 */
namespace com.elrevia.sapient.internals.dataflow.values
{
	public abstract class ConstantValue : ValueDomain
	{
		public override bool Constant
		{
			get
			{
					return true;
			}
		}

		protected ConstantValue()
		{
		}
	}

}
