using BoxInfo = com.tormera.modules.nlayout.geometry.BoxInfo;
using VertexConstraints = com.tormera.modules.nlayout.graph.VertexConstraints;

namespace com.tormera.modules.nlayout.util
{
	/// <summary>
	/// Names for the vertex constraints of a side-affixed vertex, kept apart from ConstraintSet
	/// since an interface holds no constants. Flags and float keys are those of VertexConstraints;
	/// sides are the BoxInfo sides.
	/// </summary>
	public struct ConstraintSetConstants
	{
		public const int SIDEAFFIXED = VertexConstraints.SIDE_AFFIXED_CHILD;
		public const int PREDEFINED = VertexConstraints.PREDEFINED_COORDINATES;
		public const int VERTEX_LABEL = VertexConstraints.EXTERNAL_CHILD;

		public const int SIDENUMBER = VertexConstraints.PARENT_ATTACH_SIDE;
		public const int SIDEALIGN = VertexConstraints.SIDE_RELATIVE_ALIGN;
		public const int DISTANCEALONG = VertexConstraints.SIDE_WEIGHT;

		/// <summary>
		/// Side value meaning "the side nearest to the vertex"; it is the default attach side.
		/// </summary>
		public const sbyte CLOSEST = VertexConstraints.DEAFULT_PARENT_ATTACH_SIDE;
		public const sbyte SIDE_LEFT = BoxInfo.LEFT_SIDE;
		public const sbyte SIDE_TOP = BoxInfo.TOP_SIDE;
		public const sbyte SIDE_RIGHT = BoxInfo.RIGHT_SIDE;
		public const sbyte SIDE_BOTTOM = BoxInfo.BOTTOM_SIDE;
	}
}
