/*
 * Holds shared constants for the layout module: colors, property and handler name strings, a
 * separator and an initial graph position; the protected constructor keeps it from being created
 * except through a subclass.
 */
using Color = com.tormera.modules.impl.nlayout.graph.GraphicsUtil.Color;

namespace com.tormera.modules.impl.nlayout
{
	
	public abstract class Keys
	{
		public static readonly Color DC_FIXED_CHILDREN_VERTEX_COLOR = new Color(252, 99, 7);
		public static readonly Color DC_DISPLAY_BOX_COLOR = new Color(146, 145, 162);
		public static readonly Color DC_SHAPE_COLOR = new Color(94, 166, 106);
		public static readonly Color DC_STABLE_BOX_FILL_COLOR = new Color(192, 199, 209);
		public static readonly Color DC_STABLE_BOX_BOUND_COLOR = new Color(70, 79, 96);
		
		
		/// <summary>
		/// This and LMS_DIAGRAM_TYPE_NAME hold the same string, so either name reads the same key.
		/// </summary>
		public const System.String AS_LAYTOU_QUALITY_PN = "layoutquality";
		public const System.String AS_LAYTOU_TYPE_PN = "layouttype";
		public const System.String AS_ALGORITHM_NAME = "algname";
		public const System.String AS_ALGORITHM_HANDLER = "handler";
		public const System.String AS_ALGORITHM_DESCRIPTION = "description";
		public const System.String AS_SEPARATOR = " ";
		
		public const System.String LMS_DIAGRAM_TYPE_NAME = "layouttype";
		
		public const int GC_GRAPH_POSITION_X = 10;
		public const int GC_GRAPH_POSITION_Y = 10;
		
		
		protected Keys()
		{
		}
	}
}
