/*
 * Layout view of a graph vertex. Its layout data lives in its VertexDescriptor, size and position
 * are read into caller-supplied storage, and resize changes the size. VertexConstraints lists its
 * constraint codes.
 */
using System.Drawing;

using com.tormera.modules.nlayout.graph;

namespace com.tormera.modules.nlayout.graph
{
	/// <summary>
	/// <code>Vertex</code> defines the layout core view on the vertexes of layouted
	/// <code>Graph</code>s.
	/// </summary>
	public interface Vertex : GraphElement 
	{
		VertexDescriptor getDescriptor();

		/// <summary>
		/// Size and Point are structs, so the storage argument is passed as a copy; callers must
		/// use the returned value.
		/// </summary>
		Size getSizeTo(Size sizeStorage);

		Point getPositionTo(Point positionStorage);

		void resize(int newWidth, int newHeight);
	}


	/// <summary>
	/// The flag values are distinct powers of two, so they combine by bitwise OR: EXTERNAL_CHILD |
	/// IS_CIRCULAR gives 1 + 8 = 9.
	/// </summary>
	public struct VertexConstraints
	{
		public const int EXTERNAL_CHILD         = 1;
		public const int SIDE_AFFIXED_CHILD     = 2;
		public const int CHILDREN_ARE_FREE      = 4;
		public const int IS_CIRCULAR            = 8;
		public const int PREDEFINED_COORDINATES = 16;
		public const int CAN_BE_OVERLAPPED      = 32;
		public const int LINK_TO_LATTERAL_SIDE  = 64;
		public const int LINK_ORTH_ATTACHED     = 128;

		public const int  PARENT_ATTACH_SIDE                = 0;
		public const sbyte  DEAFULT_PARENT_ATTACH_SIDE        = 0x4d;
		public const int  SIDE_RELATIVE_ALIGN               = 1;
		public const double DEAFAULT_SIDE_RELATIVE_ALIGN       = 0.5;
		public const int  SIDE_WEIGHT                       = 2;
		public const double DEAFAULT_SIDE_WEIGHT               = 0.0;
		public const int  POSITION_PRESCRIPTION             = 3;
		public const sbyte  PARENT_RELATIVE_POSITION_PRESCRIPTION = 4;
		public const sbyte  DEFAULT_POSITION_PRESCRIPTION         = 8;
	}
}
