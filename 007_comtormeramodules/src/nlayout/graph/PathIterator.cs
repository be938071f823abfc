/*
 * Walks a shape outline segment by segment, after java.Shape's path iterator; WindingRule and the
 * int segment kinds use the WIND_ and SEG_ codes in PathIteratorConstants.
 */
using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.nlayout.graph
{
	public interface PathIterator
	{
		int WindingRule
		{
			get;
		}

		bool Done
		{
			get;
		}

		void next();

		int currentSegment(double[] coords);
	}

	public struct PathIteratorConstants {
			public const int WIND_EVEN_ODD  = 0;
			public const int WIND_NON_ZERO  = 1;

			public const int SEG_MOVETO     = 0;
			public const int SEG_LINETO     = 1;
			public const int SEG_QUADTO     = 2;
			public const int SEG_CUBICTO    = 3;
			public const int SEG_CLOSE      = 4;
		}
}
