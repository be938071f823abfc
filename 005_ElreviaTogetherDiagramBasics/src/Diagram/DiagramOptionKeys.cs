using Elrevia.Together.OpenAPI3.Config;

namespace Elrevia.Together.Diagram.Basics.Diagram
{
	/// <summary>
	/// The names of the diagram-wide configuration options.
	/// </summary>
	public class Diagram
	{
		public const string GRID_COLOR_KEY = ConfigOptionName.DIAGRAM_GRIDCOLOR;
		public const string GRID_STYLE_KEY = ConfigOptionName.DIAGRAM_GRIDSTYLE;
		public const string GRID_WIDTH_KEY = ConfigOptionName.DIAGRAM_GRIDWIDTH;
		public const string GRID_HEIGHT_KEY = ConfigOptionName.DIAGRAM_GRIDHEIGHT;
		public const string GRID_SHOW = ConfigOptionName.DIAGRAM_SHOWGRID;
		public const string GRID_SNAP = ConfigOptionName.DIAGRAM_SNAPTOGRID;
		public const string INHERITANCE_RECTILINEAR = ConfigOptionName.DIAGRAM_SHOWINHERITANCELINKSRECTILINEAR;
		public const string SHOW_PAGE_BORDERS = ConfigOptionName.DIAGRAM_SHOWPAGEBORDERS;
		public const string DEFAULT_FONT = ConfigOptionName.DIAGRAM_DEFAULTFONT;
		public const string COMPARTMENT_AS_LINE = ConfigOptionName.DIAGRAM_COMPARTMENTASLINE;
		public const string LOOK_3D = ConfigOptionName.DIAGRAM_3DLOOK;
		public const string DETAIL_LEVEL = ConfigOptionName.DIAGRAM_DETAILLEVEL;
		public const string MEMBER_FORMAT = ConfigOptionName.DIAGRAM_MEMBERFORMAT;
		public const string ALPHABETICALLY_SORT = ConfigOptionName.DIAGRAM_ALPHABETSORT;
		public const string SORT_BY_VISIBILITY = ConfigOptionName.DIAGRAM_SORTBYVISIBILITY;
		public const string MANUAL_SORT = ConfigOptionName.DIAGRAM_MANUAL_ORDERING;
		public const string ROUND_RECTANGLES = ConfigOptionName.DIAGRAM_ROUND_RECTANGLES;
		public const string BACKGROUND_IMAGE_FILE = ConfigOptionName.DIAGRAM_BACKGROUNDIMAGE_FILE;
		public const string BACKGROUND_IMAGE_MODE = ConfigOptionName.DIAGRAM_BACKGROUNDIMAGE_MODE;
		public const string BACKGROUND_IMAGE_TRANSPARENCY = ConfigOptionName.DIAGRAM_BACKGROUNDIMAGE_TRANSPARENCY;
		public const string LINKS_WRAP_WIDTH_KEY = ConfigOptionName.DIAGRAM_LINKSLABELSWRAPWIDTH;
		public const string NODES_LABELS_WRAP_KEY = ConfigOptionName.DIAGRAM_NODESLABELSWRAP;
		public const string LINKS_LABELS_WRAP_KEY = ConfigOptionName.DIAGRAM_LINKSLABELSWRAP;
		public const string COLOR_MODELLING = ConfigOptionName.COLOR_MODELLING_IS_ON;
		public const string CM_DESCRIPTION = ConfigOptionName.CM_DESCRIPTION;
		public const string CM_DETAIL_KEY = ConfigOptionName.CM_MI_DETAIL;
		public const string CM_MOMENT_KEY = ConfigOptionName.CM_MOMENT_INTERVAL;
		public const string CM_PARTY_KEY = ConfigOptionName.CM_PARTY;
		public const string CM_PLACE_KEY = ConfigOptionName.CM_PLACE;
		public const string CM_ROLE_KEY = ConfigOptionName.CM_ROLE;
		public const string CM_THING_KEY = ConfigOptionName.CM_THING;
	}

	/// <summary>
	/// The names of the options of the diagram background.
	/// </summary>
	public class NotationElement
	{
		public const string COLOR_KEY = ConfigOptionName.DIAGRAM_BACKGROUNDCOLOR;
		public const string COLOR_KEY_2 = ConfigOptionName.DIAGRAM_BACKGROUNDCOLOR_2;
		public const string GRADIENT_MODE_KEY = ConfigOptionName.DIAGRAM_GRADIENT_MODE;
		public const string GRADIENT_ON_KEY = ConfigOptionName.DIAGRAM_GRADIENT_ON;
		public const string USE_DEFAULT_BACKGROUND_KEY = ConfigOptionName.DIAGRAM_USEDEFAULTBACKGROUNDCOLOR;
	}

	/// <summary>
	/// The names of the options of the elements drawn on diagrams.
	/// </summary>
	public class DiagramElement
	{
		public const string GRADIENT_COLOR_KEY_ONE = ConfigOptionName.DIAGRAM_ELEMENT_GRADIENT_COLOR_1;
		public const string GRADIENT_COLOR_KEY_TWO = ConfigOptionName.DIAGRAM_ELEMENT_GRADIENT_COLOR_2;
		public const string GRADIENT_MODE_KEY = ConfigOptionName.DIAGRAM_ELEMENT_GRADIENT_MODE;
		public const string GRADIENT_AREA_KEY = ConfigOptionName.DIAGRAM_ELEMENT_GRADIENT_AREA;
		public const string GRADIENT_ON_KEY = ConfigOptionName.DIAGRAM_ELEMENT_GRADIENT_ON;
		public const string GRADIENT_OPTION_PRIORITY_KEY = ConfigOptionName.DIAGRAM_ELEMENT_GRADIENT_OPTION_PRIORITY;
		public const string USE_METACLASS_COLORS_KEY = ConfigOptionName.DIAGRAM_ELEMENT_USE_METACLASS_COLORS;
	}
}
