/*
 * Values for the sbyte Affixment of EdgeSegmentRotatedBox: start or end.
 */
using com.tormera.modules.nlayout.graph.edge;

namespace com.tormera.modules.nlayout.graph.edge
{
	public struct EdgeSegmentRotatedBoxConstants
	{
		public const sbyte START_AFFIXMENT = 1;
		public const sbyte END_AFFIXMENT = 2;
	}
}
