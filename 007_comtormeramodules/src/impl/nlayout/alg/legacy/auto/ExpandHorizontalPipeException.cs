/*
 * Serializable exception carrying one integer, howMuch, given to its constructor.
 */
using System;

namespace com.tormera.modules.impl.nlayout.alg.legacy.auto
{
	[Serializable]
	sealed class ExpandHorizontalPipeException : Exception
	{
		internal int howMuch;

		public ExpandHorizontalPipeException(int howMuch)
		{
			this.howMuch = howMuch;
		}
	}
}
