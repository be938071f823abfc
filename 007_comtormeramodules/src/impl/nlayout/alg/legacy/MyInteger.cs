/*
 * Mutable int holder whose public value field can be changed after sharing.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public sealed class MyInteger
	{
		public MyInteger(int valua)
		{
			this.valua = valua;
		}
		public int valua;
	}
}
