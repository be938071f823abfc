/*
 * Carries one edge end's solver inputs, bounds and attractor settings, plus its solved offset;
 * offset and bestOffset start at -1.
 */
namespace com.tormera.modules.impl.nlayout.alg.legacy
{
	public class Injection
	{
		public int bary1;
		public int bary2;
		public bool attractorFlag;
		public int attractorOffset;
		public int offset = - 1;
		public int leftIconSpace = - 1;
		public int rightIconSpace = - 1;
		public int minBound = int.MinValue;
		public int maxBound = int.MaxValue;
		public int bestOffset = - 1;
	}
}
