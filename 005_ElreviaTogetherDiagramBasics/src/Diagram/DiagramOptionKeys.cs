using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Config;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram.Util;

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

	/// <summary>
	/// The names of the printing options.
	/// </summary>
	public class Print
	{
		public const string HEADER = ConfigOptionName.PRINT_HEADER;
		public const string FOOTER = ConfigOptionName.PRINT_FOOTER;
		public const string ZOOM = ConfigOptionName.PRINT_ZOOM;
		public const string CUSTOM_HEIGHT = ConfigOptionName.PRINT_CUSTOMHEIGHT;
		public const string CUSTOM_WIDTH = ConfigOptionName.PRINT_CUSTOMWIDTH;
		public const string MARGIN_BOTTOM = ConfigOptionName.PRINT_MARGINBOTTOM;
		public const string MARGIN_LEFT = ConfigOptionName.PRINT_MARGINLEFT;
		public const string MARGIN_TOP = ConfigOptionName.PRINT_MARGINTOP;
		public const string MARGIN_RIGHT = ConfigOptionName.PRINT_MARGINRIGHT;
		public const string FIT_TO_PAGE = ConfigOptionName.PRINT_FITTOPAGE;
		public const string PRINT_BORDER = ConfigOptionName.PRINT_PRINTBORDER;
		public const string PRINT_PAGE_NUMBERS = ConfigOptionName.PRINT_PRINTPAGENUMBERS;
		public const string EMPTY_PAGE = ConfigOptionName.PRINT_EMPTYPAGES;
		public const string PRINT_HEADER = ConfigOptionName.PRINT_PRINTHEADER;
		public const string SHADOWS = ConfigOptionName.PRINT_SHADOWS;
		public const string COMPARTMENT_AS_LINE = ConfigOptionName.PRINT_COMPARTMENTASLINE;
		public const string PRINT_FOOTER = ConfigOptionName.PRINT_PRINTFOOTER;
		public const string FONT = ConfigOptionName.PRINT_FONT;
		public const string ORIENTATION = ConfigOptionName.PRINT_ORIENTATION;
		public const string PAPERSIZE = ConfigOptionName.PRINT_PAPERSIZE;
		public const string PAGE_NUMBERS_ALIGN = ConfigOptionName.PRINT_PAGENUMBERSALIGN;
		public const string HEADER_ALIGN = ConfigOptionName.PRINT_HEADERALIGN;
		public const string FOOTER_ALIGN = ConfigOptionName.PRINT_FOOTERALIGN;
	}

	/// <summary>
	/// The names of the UML options.
	/// </summary>
	public class UmlPlugin
	{
		public const string UML_SHOW_REFERENCED_CLASSES_NAMES_KEY = ConfigOptionName.UML_SHOWREFCLASSNAMES;
		public const string UML_SHOW_REFERENCED_CLASSES_WITH_FQN_KEY = ConfigOptionName.UML_SHOWREFCLASSESWITHFQN;
		public const string UML_SHOW_IMPORTED_CLASSES_WITH_FQN_KEY = ConfigOptionName.UML_SHOWIMPORTEDCLASSESWITHFQN;
	}

	/// <summary>
	/// The names of the view management options.
	/// </summary>
	public class ViewOptions
	{
		public const string SHOW_SHORTCUTS = ConfigOptionName.VIEWMANAG_SHOWSHORTCUTS;
	}

	/// <summary>
	/// The keys the diagram extensions are registered under: editor and decorator types,
	/// metaclass categories and the zoom option.
	/// </summary>
	public class ResLiterals
	{
		public const string TEXT_FIELD_TYPE = InplaceType.TEXT_FIELD;
		public const string TEXT_AREA_TYPE = InplaceType.TEXT_AREA;
		public const string SHORTCUT_VM_DECORATOR_TYPE = DecoratorType.SHORTCUT_ICON;
		public const string LOCKED_VM_DECORATOR_TYPE = DecoratorType.LOCKED_ICON;
		public const string CATEGORY_DIAGRAM = MetaCategory.DIAGRAM;
		public const string CATEGORY_NODE = MetaCategory.NODE;
		public const string DIAGRAM_ZOOM_FACTOR = DiagramViewOptionsHandler.ZOOM_FACTOR_OPTION;
	}

	/// <summary>
	/// The tool types the tool factories are registered under.
	/// </summary>
	public class ToolStates
	{
		public const string EVENT_HANDLER = DiagramToolType.HANDLE_EVENT;
		public const string RESIZE_ELEMENT = DiagramToolType.RESIZE_ELEMENT;
		public const string MOVE_NODE = DiagramToolType.MOVE_NODE;
		public const string MOVE_LINK = DiagramToolType.MOVE_LINK;
		public const string CREATE_NODE = DiagramToolType.CREATE_NODE;
		public const string CREATE_LINK = DiagramToolType.CREATE_LINK;
		public const string SELECT_AREA = DiagramToolType.SELECT_AREA;
		public const string ROUTE_SOURCE = DiagramToolType.ROUTE_LINK_SOURCE;
		public const string ROUTE_DEST = DiagramToolType.ROUTE_LINK_DEST;
		public const string DRAG_AND_DROP = DiagramToolType.DRAG_AND_DROP;
		public const string INVOKE_INPLACE = DiagramToolType.INVOKE_INPLACE;
	}
}
