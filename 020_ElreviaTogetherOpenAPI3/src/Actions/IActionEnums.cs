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
		LinkOriented = 2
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
		Description = 8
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
		InDiagramShape = 512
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
