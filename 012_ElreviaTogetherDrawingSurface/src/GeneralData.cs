/*
 * Shared declarations for the drawing surface: a predicate delegate that tests a shape, enums for
 * background image mode and grid style, a container change event delegate with its event kinds,
 * and integer constants that classify shape change events.
 */
namespace Elrevia.Together.DrawingSurface
{
	public delegate bool ApplicableShape(IShape shape);

	public enum BackImageMode : int
	{
		Backdrop = 1,
		Foredrop = 2,
		/// <summary>
		/// Alias members reuse the values of the primary members, so ENUM_TILE_MODE equals Backdrop
		/// (1) and compares equal to it.
		/// </summary>
		ENUM_TILE_MODE = Backdrop,
		ENUM_STRETCH_MODE = Foredrop
	}

	public enum GridStyle : int
	{
		Dots = 1,
		Lines = 2,
		Dot = Dots,
		ENUM_DOTTED = Dots,
		ENUM_CROSSED = Lines
	}

	public delegate void ContainerEventHandler(ContainerEventType type, IShapeContainer container, IShape shape);

	public enum ContainerEventType: int
	{
		SHAPE_ADDED = 1, SHAPE_REMOVED = 2, BEFORE_SHAPE_REMOVED = 3,
		ADD = SHAPE_ADDED, Added = SHAPE_ADDED, CET_CHILD_ADDED = SHAPE_ADDED,
		CET_CHILD_REMOVED = SHAPE_REMOVED, REMOVE = SHAPE_REMOVED
	}

	public struct EventCategory
	{
		public const int NONE = 0;
		public const int LOCATION = 1;
		public const int SIZE = 2;
		/// <summary>
		/// Each constant is a distinct power of two or an OR of them, so categories combine and
		/// test bitwise; BOUNDS is 1 | 2 = 3 and ADD_REMOVE is 8 | 16 = 24.
		/// </summary>
		public const int BOUNDS = EventCategory.LOCATION | EventCategory.SIZE;
		public const int STYLE = 4;
		public const int ADD = 8;
		public const int REMOVE = 16;
		public const int ADD_REMOVE = EventCategory.ADD | EventCategory.REMOVE;
		public const int LAYOUT_REQUEST = 32;
		public const int VISIBLE = 64;
		public const int INVISIBLE = 128;
		public const int VIEW = 256;
		public const int LINK_PARTICIPANT_CHANGED = 512;
		public const int REMOVED = 2048;
		public const int INNER_LAYOUT = 4096;
		public const int PROPERTY_CHANGED = 1024;
	}
}
