/*
 * A float domain that reports itself empty through isEmpty, with both bounds set to zero.
 */
using com.elrevia.sapient.apt;
using com.elrevia.sapient.dataflow.values;

namespace  com.elrevia.sapient.internals.dataflow.values
{

	public class EmptyFloatDomain:FloatDomain
	{
		public override bool isEmpty()
		{
			return true;
		}
		public EmptyFloatDomain():base(0.0f, 0.0f)
		{
		}
	}
}
