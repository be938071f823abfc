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

		/// <summary>
		/// Names the diagram side gives to the same keys: one key serves a vertex set and an edge set
		/// (MODIFICATION_FREEDOM is EXTERNAL_CHILD on a label vertex, HIERARCHICAL on an edge and
		/// TO_PLACE_LABELS in edge reshape instructions). PLACEMENT_FREEDOM is a float key whose values are
		/// the position prescriptions. AUTOCENTERING and NO_POSITION_SPECIFIED are bits of their own that
		/// the engine does not read.
		/// </summary>
		public const int MODIFICATION_FREEDOM_CONSTRAINT = VertexConstraints.EXTERNAL_CHILD;
		public const int PLACEMENT_FREEDOM_CONSTRAINT = VertexConstraints.POSITION_PRESCRIPTION;
		public const int SHOULD_BE_CIRCLE_CONSTRAINT = VertexConstraints.IS_CIRCULAR;
		public const int SIDE_FIXED_CONSTRAINT = VertexConstraints.LINK_TO_LATTERAL_SIDE;
		public const int RESTRICTED_ORTHOGONAL_CONSTRAINT = VertexConstraints.LINK_ORTH_ATTACHED;
		public const int AUTOCENTERING_CONSTRAINT = 256;
		public const int NO_POSITION_SPECIFIED = 512;
	}
}
