namespace com.tormera.modules.nlayout.graph.edge 
{
	/// <summary>
	/// Types of the EdgeSegment classes.
	/// </summary>
	public struct EdgeSegmentConstants
	{
		public const sbyte LINE = 5;
		public const sbyte STABLE_BOX = 3;
		public const sbyte ROTATED_BOX = 17;
		public const sbyte ARC = 42;
	}
}
