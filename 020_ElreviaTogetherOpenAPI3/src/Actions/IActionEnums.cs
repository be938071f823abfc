namespace Elrevia.Together.OpenAPI3.Actions {
	/// <summary>
	/// Specifies the kind of an action.
	/// </summary>
	public enum ActionKind {
		/// <summary>
		/// Action which is neither node-oriented nor link-oriented.
		/// </summary>
		Universal = 0,
		/// <summary>
		/// Action which is oriented on nodes.
		/// </summary>
		NodeOriented = 1,
		/// <summary>
		/// Action which is oriented on links.
		/// </summary>
		LinkOriented = 2,
		HELPER = Universal,
		Diagram = Universal,
		ActiveProperty = Universal,
		Menu = Universal,
		FUNCTIONAL = Universal,
		Secondary = Universal,
		Dragndrop = Universal,
		BUTTON = Universal,
		ACTIVE_ELEMENT = Universal,
		ToggleAction = Universal,
		Normal = Universal,
		Fake = Universal,
		CONTEXT = Universal,
		ActionReleased = Universal,
		ACTION_KIND_PERFORMING = Universal,
		ACT_PALETTE = NodeOriented,
		/// <summary>
		/// 026's deployment node tools.
		/// </summary>
		ACTION = NodeOriented,
		/// <summary>
		/// 039's class diagram node create actions and tools.
		/// </summary>
		PopupAction = NodeOriented,
		CREATE = NodeOriented,
		CREATE_NODE = NodeOriented,
		/// <summary>
		/// The activity diagram's node create actions.
		/// </summary>
		ACTIONKIND_NORMAL = NodeOriented,
		Create = NodeOriented,
		CreateNode = NodeOriented,
		MODEL_ELEMENT_INSTANCE = NodeOriented,
		SynchShortcut = NodeOriented,
		TRIGGER = NodeOriented,
		USER = NodeOriented,
		Other = NodeOriented,
		DISPLAY = NodeOriented,
		TOGGLE = NodeOriented,
		Transient = NodeOriented,
		ACT_LINK = LinkOriented,
		CREATE_LINK = LinkOriented,
		/// <summary>
		/// 026's component diagram supports-link tool.
		/// </summary>
		TOGGLE_PAIR = LinkOriented,
		/// <summary>
		/// The activity diagram's flow link create actions.
		/// </summary>
		ACTIONKIND_CONTAINER = LinkOriented,
		CreateLink = LinkOriented,
		LinkCreate = LinkOriented,
		Link = LinkOriented,
		RELATION = LinkOriented,
		RELATION_CONNECTION = LinkOriented,
		TransientLink = LinkOriented,
		TOOL = LinkOriented,
		DRAWING = LinkOriented,
		Asynch = LinkOriented,
	}

	/// <summary>
	/// Specifies the part of an action to be returned to the user.
	/// </summary>
	public enum ActionUIResource {
		/// <summary>
		/// Caption which will be used as the caption for a corresponding menu item.
		/// </summary>
		MenuCaption = 0,
		/// <summary>
		/// String which contains the shortcut key combination for a corresponding menu item.
		/// </summary>
		MenuShortcut = 1,
		/// <summary>
		/// Hint that can be used for showing a tool tip for a corresponding toolbar button.
		/// </summary>
		Hint = 2,
		/// <summary>
		/// Not used at the moment.
		/// </summary>
		ButtonText = 3,
		/// <summary>
		/// Small image which can be used as an image for a corresponding toolbar buttin.
		/// </summary>
		SmallImage = 4,
		/// <summary>
		/// Large image which can be used as an image for a corresponding toolbar buttin.
		/// </summary>
		LargeImage = 5,
		/// <summary>
		/// Image which can be used in IDE menus as a menu item icon.
		/// </summary>
		MenuImage = 6,
		/// <summary>
		/// Label which will be used for an action in the IDE UI.
		/// </summary>
		Label = 7,
		/// <summary>
		/// Description of the resource which can be presented to the user in more detail
		/// than just the menu item caption.
		/// </summary>
		Description = 8,
		MENU = MenuCaption,
		Text = MenuCaption,
		TEXT = MenuCaption,
		Name = MenuCaption,
		NAME = MenuCaption,
		CAPTION = MenuCaption,
		CONTEXT_MENU_TEXT = MenuCaption,
		MENU_TOOLBAR_COMMAND_TEXT = MenuCaption,
		MENU_TEXT = MenuCaption,
		MenuText = MenuCaption,
		MenuItemText = MenuCaption,
		MainMenu = MenuCaption,
		Menu = MenuCaption,
		DiagramMenu = MenuCaption,
		UITEXT = MenuCaption,
		ACTION_UI_RESOURCE_TEXT = MenuCaption,
		ActionUIResource_menu_text = MenuCaption,
		ACTION_TEXT = MenuCaption,
		ACTION_NAME = MenuCaption,
		UIRES_NAME = MenuCaption,
		TextFull = MenuCaption,
		FullText = MenuCaption,
		SimpleName = MenuCaption,
		POPUP_MENU_CAPTION = MenuCaption,
		MENU_TEXT_TOOLBAR_AND_PALETTE = MenuCaption,
		Title = MenuCaption,
		COMMON_TITLE = MenuCaption,
		DIALOG_TITLE = MenuCaption,
		DIAGRAM_PRESENTATION_TITLE = MenuCaption,
		ACT_RESTEXT_DETAILED_NAME = MenuCaption,
		CHECK_BOX_TEXT = MenuCaption,
		Default = MenuCaption,
		UndoText = MenuCaption,
		PROPERTY = MenuCaption,
		TOOLTIP = Hint,
		/// <summary>
		/// 026 sets its toolbox tools' texts (tb_text_*) under this name; the toolbox reads the label.
		/// </summary>
		TOOL_TIP = Label,
		ContextTooltip = Hint,
		/// <summary>
		/// 005 BaseCreateAction gives a create tool its default text (the metaclass name) under this name; the
		/// toolbox reads the label.
		/// </summary>
		ToolbarToolTip = Label,
		TOOLBAR_TOOLTIP = Hint,
		HintInfo = Hint,
		TOOLBAR_BUTTON_TEXT = ButtonText,
		/// <summary>
		/// 004 sets its toolbox Create by Pattern tool's text under this name; the toolbox reads the label.
		/// </summary>
		ShortText = Label,
		SHORT_TEXT = ButtonText,
		TOOLBAR_CONDENSED_BUTTON = ButtonText,
		SMALLICON = SmallImage,
		SMALL_ICON_IMAGE = SmallImage,
		SMALL_IMAGE = SmallImage,
		SmallImageName = SmallImage,
		ACT_RESKEY_SMALL_ICON = SmallImage,
		AlternateSmallIcon = SmallImage,
		TITLEBAR_ICON = SmallImage,
		BIG_ICON = LargeImage,
		ICON_LARGE = LargeImage,
		ToolbarImage = LargeImage,
		ToolboxIcon = LargeImage,
		ToolboxImage = LargeImage,
		TOOLBAR_IMAGE = LargeImage,
		TOOL_BAR = LargeImage,
		TOOLBAR = LargeImage,
		DIAGRAM = LargeImage,
		UNDOREDO_IMAGE = LargeImage,
		PALETTE_TOOLBAR_TEXT = LargeImage,
		TOOLBAR_CONTEXT_TEXT = LargeImage,
		MENU_TOOLBAR_TEXT = LargeImage,
		LargeIcon = LargeImage,
		LARGE_IMAGE = LargeImage,
		BigToolbarImage = LargeImage,
		ToolbarLargeImage = LargeImage,
		ToolbarSmallImage = LargeImage,
		LargeToolboxImage = LargeImage,
		AlternateLargeIcon = LargeImage,
		ADD_DIAGRAM_ICON_32x32 = LargeImage,
		RESOURCE_TOOLBAR_CONDENSED_BUTTON_IMAGE = LargeImage,
		ICON_SMALL = MenuImage,
		Icon16x16 = MenuImage,
		UIRES_SMALLICON_IMAGE = MenuImage,
		MENUIMAGE = MenuImage,
		ACTION_UI_RESOURCE_MENU_IMAGE = MenuImage,
		ACTION_MENU_IMAGE = MenuImage,
		BIG_MENU_IMAGE = MenuImage,
		POPUPMENU = MenuImage,
		ContextMenu = MenuImage,
		CompositeMenuText = MenuImage,
		IMAGE = MenuImage,
		Image = MenuImage,
		ImageName = MenuImage,
		ImageNormal = MenuImage,
		Image2 = MenuImage,
		/// <summary>
		/// The model view's refresh action sets its toolbar icon under this name.
		/// </summary>
		ICON = LargeImage,
		LABEL = Label,
		LabelText = Label,
		DISPLAY_LABEL = MenuCaption,
		TBX_LABEL = Label,
		ADD_DIAGRAM_LABEL2 = Label,
		ToolboxText = Label,
		LargeToolboxText = Label,
		ToolboxTitle = Label,
		DESCRIPTION = Description,
		DescriptionInStatusBar = Description,
		StatusBar = Description,
		STATUS_BAR = Description,
		DESCRIPTION_GENERIC = Description,
		DescriptionText = Description,
		DescrShort = Description,
		DESCRIPTION_SHORT = Description,
		ACTION_DESCRIPTION = Description,
		DIAGRAM_PRESENTATION_DESCRIPTION = Description,
	}

	/// <summary>
	/// Specifies the UI areas in which an action can be used.
	/// </summary>
	public enum ActionUseArea {
		/// <summary>
		/// No use area defined.
		/// </summary>
		Undefined = 0,
		/// <summary>
		/// The main menu.
		/// </summary>
		InMainMenu = 1,
		/// <summary>
		/// The context menu of a diagram.
		/// </summary>
		InDiagramContextMenu = 2,
		/// <summary>
		/// The context menu of the model view.
		/// </summary>
		InModelViewContextMenu = 4,
		/// <summary>
		/// The toolbox of a diagram.
		/// </summary>
		InDiagramToolbox = 8,
		/// <summary>
		/// The toolbar of the model view.
		/// </summary>
		InModelViewToolBar = 16,
		/// <summary>
		/// The new diagram dialog.
		/// </summary>
		InNewDiagramDialog = 32,
		/// <summary>
		/// The text editor.
		/// </summary>
		InTextEditor = 64,
		/// <summary>
		/// Not shown in any UI area.
		/// </summary>
		Invisible = 128,
		/// <summary>
		/// The handle menu of a diagram.
		/// </summary>
		InDiagramHandleMenu = 256,
		/// <summary>
		/// A shape on a diagram.
		/// </summary>
		InDiagramShape = 512,
		None = Undefined,
		Undo = Undefined,
		VersionControl = Undefined,
		Menu = InMainMenu,
		MainMenu = InMainMenu,
		MAIN_MENU = InMainMenu,
		Main = InMainMenu,
		MenuAccess = InMainMenu,
		MENU_GUI = InMainMenu,
		BIG_MENU = InNewDiagramDialog,
		IDE = InMainMenu,
		ACT_NORMAL = InMainMenu,
		/// <summary>
		/// The project manager's menu: 032 finds its action by id and asks for the main menu's area
		/// (MenuItemAdapter).
		/// </summary>
		ACT_PROJECT = InMainMenu,
		SYSTEM = InMainMenu,
		ARCHITECT = InMainMenu,
		INSTANCE = InMainMenu,
		ActiveWindow = InMainMenu,
		Project = InModelViewToolBar,
		WORKSPACE = InMainMenu,
		/// <summary>
		/// The entries 010 adds to a diagram element's context submenu (an object's classes to choose).
		/// </summary>
		ANALYSIS_DIAG_MENU = InDiagramContextMenu,
		PREFERENCES_ACTION_AREA = InMainMenu,
		/// <summary>
		/// Both context menus; no menu asks for both at once, so ActionCache's diagram filter narrows neither.
		/// </summary>
		Popup = InDiagramContextMenu | InModelViewContextMenu,
		ContextMenu = InDiagramContextMenu,
		POPUP_MENU = InDiagramContextMenu,
		PopupMenu = InDiagramContextMenu,
		CONTEXT_MENU = InDiagramContextMenu,
		CONTEXT_MENU_ITEM = InDiagramContextMenu,
		ContextualMenu = InDiagramContextMenu,
		ActionUseArea_ContextMenu = InDiagramContextMenu,
		Context = InDiagramContextMenu,
		CONTEXT = InDiagramContextMenu,
		POPUP_ACTION_AREA = InDiagramContextMenu,
		USEAREA_SH_DIAGRAM_ELEMENT_POPUP = InDiagramContextMenu,
		USEAREA_SH_BACKGROUND_POPUP = InDiagramContextMenu,
		USEAREA_SH_EMPTY_SURFACE_POPUP = InDiagramContextMenu,
		DIAGRAM_ITEM_POPUP = InDiagramContextMenu,
		DIAGRAM_AREA_MENUS = InDiagramContextMenu,
		CANVAS_MENUS = InDiagramContextMenu,
		Popup_Event_Menu = InDiagramContextMenu,
		ShortcutMenu = InDiagramContextMenu,
		Quickmenu = InDiagramContextMenu,
		DIAGRAM_LOCAL = InDiagramContextMenu,
		DRAWING_SURFACE_LOCAL = InDiagramContextMenu,
		ShortcutsPopup = InDiagramContextMenu,
		Shortcuts = InDiagramContextMenu,
		/// <summary>
		/// 008 SCShapeDoubleClickTool runs the Hyperlink actions (go to definition) in a shape context, 019
		/// ModelTree's double click and Enter in the model view's Menu | Treeview context; no menu asks for them.
		/// </summary>
		Hyperlink = InDiagramShape | InMainMenu,
		VisualActions = InDiagramContextMenu,
		REPORT_VIEW = InDiagramContextMenu,
		OVERVIEW_ACTION_AREA = InDiagramContextMenu,
		NAVIGATION = InDiagramContextMenu,
		Model = InModelViewContextMenu,
		Treeview = InModelViewContextMenu,
		TREE = InModelViewContextMenu,
		Tree = InModelViewContextMenu,
		ModelTree = InModelViewContextMenu,
		MODEL_TREE = InModelViewContextMenu,
		MODELTREE = InModelViewContextMenu,
		MODEL_VIEW_TREE = InModelViewContextMenu,
		MODEL_VIEW = InModelViewContextMenu,
		ModelView = InModelViewContextMenu,
		MODEL_VIEW_MENUS = InModelViewContextMenu,
		/// <summary>
		/// 027's XMI export and import: the model view's context menu and the File menu items 032 lists.
		/// </summary>
		ModelTreeArea = InModelViewContextMenu | InMainMenu,
		BROWSER = InModelViewContextMenu,
		Browser = InModelViewContextMenu,
		BROWSER_TREE = InModelViewContextMenu,
		BROWSER_TREES = InModelViewContextMenu,
		BROWSER_POPUP = InModelViewContextMenu,
		Explorer = InModelViewContextMenu,
		DIAGRAMS_TREE = InModelViewContextMenu,
		USE_AREA_SUBJECT_BROWSER = InModelViewContextMenu,
		ModelSearch = InModelViewContextMenu,
		/// <summary>
		/// 004's pattern wizard takes the selection of the toolbox context it runs in (Create by Pattern, Link
		/// by Pattern).
		/// </summary>
		ArchitectureModel = InDiagramToolbox,
		/// <summary>
		/// 014's hyperlink actions: the model view's and the diagram's context menus.
		/// </summary>
		TreeShortcut = InModelViewContextMenu | InDiagramContextMenu,
		Toolbox = InDiagramToolbox,
		TOOLBOX = InDiagramToolbox,
		ToolBox = InDiagramToolbox,
		TOOL_BOX = InDiagramToolbox,
		Palette = InDiagramToolbox,
		PALETTE = InDiagramToolbox,
		/// <summary>
		/// A toolbar no window here builds: 026's state chart menu and in-package create actions carry it beside the
		/// context menu (as the toolbox it listed them in the palette under no caption).
		/// </summary>
		PALETTE_TOOLBAR = Invisible,
		/// <summary>
		/// The palette at a drawn link's free end: 026's state chart tools and its node-with-link create actions.
		/// </summary>
		PALETTE_TOOLBAR_EXLICIT = InDiagramHandleMenu,
		PALETTE_TOOLBAR_TOOLBOX = InDiagramToolbox,
		DIAGRAM_PALETTE_TOOLBOX = InDiagramToolbox,
		DIAGRAM_TOOLBOX = InDiagramToolbox,
		/// <summary>
		/// 005: a node drawn with a toolbox tool is shown and edited in place.
		/// </summary>
		DIAGRAM_WORKING_AREA = InDiagramToolbox,
		DiagramElementsPalette = InDiagramToolbox,
		ElementsToolbox = InDiagramToolbox,
		TOOLBOX_ACTION_AREA = InDiagramToolbox,
		TOOLBOX_LINKS_ACTION_AREA = InDiagramToolbox,
		USEAREA_SH_TOOLBOX = InDiagramToolbox,
		Toolbar = InDiagramToolbox,
		TOOLBAR = InDiagramToolbox,
		TOOLBAR_ACTIONS = InDiagramToolbox,
		TOOLBAR_CONTEXT = InDiagramToolbox,
		/// <summary>
		/// The open diagram action's selection toolbar, which no window here builds.
		/// </summary>
		TOOLBAR_SELECTION = Invisible,
		/// <summary>
		/// 010 adds it beside POPUP_MENU on element entries (an object's classes, a block type, a message's
		/// operation); the toolbox gets its own tools.
		/// </summary>
		DRAW_TOOLBAR = InDiagramContextMenu,
		/// <summary>
		/// A toolbar no window here builds: 039's component menu and in-package create actions carry it beside the
		/// main menu (as the toolbox it listed them in the palette under no caption).
		/// </summary>
		MAIN_TOOLBAR = Invisible,
		/// <summary>
		/// A toolbar no window here builds: 039's state chart menu and in-package create actions carry it beside the
		/// context menu (as the toolbox it listed them in the palette under no caption).
		/// </summary>
		SubdiagramToolbar = Invisible,
		MODEL_VIEW_TOOLBAR = InModelViewToolBar,
		Menu_Model_View_Toolbox_Item = InDiagramToolbox,
		DIAGRAM_ACTION_ELEMENT = InDiagramToolbox,
		View_Connection_Create_View = InDiagramToolbox,
		/// <summary>
		/// 005: the diagram view's shortcut keys and Insert run actions of the diagram's context menu.
		/// </summary>
		NewDiagram = InDiagramContextMenu,
		NewDiagramMenu = InNewDiagramDialog,
		/// <summary>
		/// The context of the toolbox tool a diagram click creates with (005 BaseEventHandler); its create
		/// tools and actions take the toolbox path on this area.
		/// </summary>
		New = InDiagramToolbox,
		CreateDiagram = InNewDiagramDialog,
		ADD_DIAGRAM_DIALOG = InNewDiagramDialog,
		ANALYSIS_DIAG_DIALOG = InNewDiagramDialog,
		ActionBarFileNewOtherDiagramMenu = InNewDiagramDialog,
		NodesAndEdges = InNewDiagramDialog,
		EDITOR = InDiagramContextMenu,
		Editor = InTextEditor,
		TOOL_TIP = Invisible,
		DIAGRAM_UPDATER = InDiagramContextMenu,
		EXECUTE_END = Invisible,
		Drag = InDiagramHandleMenu,
		MouseReleased = InDiagramHandleMenu,
		USEAREA_CREATE_LINK_END_POINT = InDiagramHandleMenu,
		IN_LINK = InDiagramHandleMenu,
		ASSOCIATION_LINK = InDiagramHandleMenu,
		CreateTreeOfFloating = InDiagramHandleMenu,
		/// <summary>
		/// 005: the palette at a drawn link's free end, whose node actions need a link action.
		/// </summary>
		DIAGRAM_PALETTE = InDiagramHandleMenu,
		SubCreate = InDiagramHandleMenu,
		SUBJECT_AREA = InDiagramHandleMenu,
		NavigationMenu = InDiagramHandleMenu,
		DSD = InDiagramHandleMenu,
		STD = InDiagramContextMenu,
		SQD = InMainMenu,
		SAND = InNewDiagramDialog,
		DELETE = InDiagramHandleMenu,
		Diagram = InDiagramContextMenu,
		/// <summary>
		/// 005's rename, delete and create actions tell the diagram's context menu by this name.
		/// </summary>
		DIAGRAM = InDiagramContextMenu,
		/// <summary>
		/// 014's hyperlink go-to entries on a diagram shape's context menu (Hyperlinks submenu).
		/// </summary>
		USE_AREA_DIAGRAM = InDiagramContextMenu,
		DIAGRAM_UA = InDiagramShape,
		DIAGRAM_ELEMENT = InDiagramShape,
		DIAGRAMS_AREA = InDiagramShape,
		/// <summary>
		/// 026's note rename reads as Edit Text on the diagram's context menu.
		/// </summary>
		DiagramArea = InDiagramContextMenu,
		/// <summary>
		/// (GenDoc only) offered on the diagram the active editor shows.
		/// </summary>
		DiagramActiveEditor = InDiagramContextMenu,
		/// <summary>
		/// (GenDoc only) offered with no diagram editor active: the IDE's Tools menu, where 032 lists the action.
		/// </summary>
		DiagramInactiveEditor = InMainMenu,
		/// <summary>
		/// 006's diagram document (File > Save as Image, Print, the Edit commands): the area 009's and 005's
		/// actions register for it (DIAGRAM, EDITOR, DIAGRAM_UPDATER).
		/// </summary>
		SELECTION = InDiagramContextMenu,
		GEOMETRICALLAY = InDiagramShape,
		STRUCTURE = InDiagramShape,
		Structure = InDiagramShape,
		/// <summary>
		/// 004's Show Participants on a pattern object's context menu.
		/// </summary>
		Designing = InDiagramContextMenu,
	}

	/// <summary>
	/// Specifies the type of a UIDescriptorInfo object.
	/// </summary>
	public enum DescriptorInfoType {
		/// <summary>
		/// The info contains a UI descriptor.
		/// </summary>
		Descriptor = 0,
		UIDescriptor = Descriptor,
		ActionUIDescriptor = Descriptor,
		AddToToolbar = Descriptor,
		DIRECT_LINK = Descriptor,
		FACTORY = Descriptor,
		MENU_TOOLBOX = Descriptor,
		/// <summary>
		/// The info contains a priority only.
		/// </summary>
		PriorityOnly = 1,
		Action = PriorityOnly,
		ContextMenu = PriorityOnly,
		MENU = PriorityOnly,
		MENU_TOP = PriorityOnly,
		MenuText = PriorityOnly,
		ToolbarButton = PriorityOnly,
		FROM_ACTION = PriorityOnly,
		UI_DESCRIPTOR_EX = PriorityOnly
	}
}
