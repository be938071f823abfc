/*
 * Non-instantiable static accessor that exposes the StaticAnalyzer instance as IStaticAnalyzer.
 */
namespace com.elrevia.sapient.core.misc
{
	using com.elrevia.sapient.internals.core;
	
	public sealed class Factory
	{
		public static IStaticAnalyzer Analyzer
		{
			get
			{
				return StaticAnalyzer.Instance;
			}
		}

		private Factory()
		{
		}
	}
}
