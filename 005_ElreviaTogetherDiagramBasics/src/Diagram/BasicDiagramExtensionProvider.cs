/*
 * Registers the standard diagram extensions for one group: in-place text editors, decorators, tool
 * factories keyed by tool state, setters for configuration options, handlers for some of those
 * options, a shortcut filter and a diagram view handler. All of it happens in the constructor.
 * Most calls pass the base class an object array whose first item is a key (an editor type, tool
 * state, option key or category) and whose last item is the object serving it. A shared
 * DiagramPropertySetter backs one set of options, OptionSetter.Instance backs most others, and
 * many keys are also paired with RefreshDiagramHandler.Instance.
 */
using System;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.InternalAPI;
using Elrevia.Together.DrawingSurface;

using Elrevia.Together.Diagram.Basics.Diagram.Util;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap.Decorator;
using Elrevia.Together.DrawingSurface.InplaceEditor;


namespace Elrevia.Together.Diagram.Basics.Diagram {
	/// <summary>
	/// Has no members beyond its constructor; everything it contributes is handed to the base
	/// class's add methods.
	/// </summary>
	class BasicDiagramExtensionProvider : DiagramExtensionProvider {
		/// <summary>
		/// The group string goes straight to the base constructor, so every instance contributes
		/// the same entries under whatever group the caller names.
		/// </summary>
		public BasicDiagramExtensionProvider(string group) : base(group) {
			//InplaceEditors
			this.addInplaceEditor(new Object[] {ResLiterals.TEXT_FIELD_TYPE, new TextFieldInplaceEditorFactory()});
			// Each provider creates its own editor factory objects here rather than sharing
			// instances, so providers built for different groups never hold the same factory.
			this.addInplaceEditor(new Object[] {ResLiterals.TEXT_AREA_TYPE, new TextAreaInplaceEditorFactory()});
			
			//Decorators
			this.addDecorator(new Object[] {ResLiterals.SHORTCUT_VM_DECORATOR_TYPE, new ShortcutDecorator()});
			this.addDecorator(new Object[] {ResLiterals.LOCKED_VM_DECORATOR_TYPE, new LockedDecorator()});
			
			//Tool Factories
			this.addToolFactory(new Object[] {ToolStates.EVENT_HANDLER, new DefaultEventHandlerToolFactory()});
			this.addToolFactory(new Object[] {ToolStates.RESIZE_ELEMENT, new DefaultResizeToolFactory()});
			this.addToolFactory(new Object[] {ToolStates.MOVE_NODE, new DefaultMoveNodeToolFactory()});
			this.addToolFactory(new Object[] {ToolStates.MOVE_LINK, new DefaultMoveLinkToolFactory()});
			this.addToolFactory(new Object[] {ToolStates.CREATE_NODE, new DefaultCreateNodeToolFactory()});
			this.addToolFactory(new Object[] {ToolStates.CREATE_LINK, new DefaultCreateLinkToolFactory()});
			this.addToolFactory(new Object[] {ToolStates.SELECT_AREA, new DefaultSelectAreaToolFactory()});
			// ROUTE_SOURCE and ROUTE_DEST map to the same factory type but get two separate
			// instances, so both ends of a link are routed through DefaultRouteLinkToolFactory.
			this.addToolFactory(new Object[] {ToolStates.ROUTE_SOURCE, new DefaultRouteLinkToolFactory()});
			this.addToolFactory(new Object[] {ToolStates.ROUTE_DEST, new DefaultRouteLinkToolFactory()});
			this.addToolFactory(new Object[] {ToolStates.DRAG_AND_DROP, new DefaultDndToolFactory()});			
			this.addToolFactory(new Object[] {ToolStates.INVOKE_INPLACE, new DefaultInvokeInplaceToolFactory()});		
			// INVOKE_INPLACE is registered twice: the preceding two-item entry holds the general
			// factory, and this three-item entry puts CATEGORY_DIAGRAM between key and factory,
			// adding a second factory for the same tool state tied to that category.
			this.addToolFactory(new Object[] {ToolStates.INVOKE_INPLACE, ResLiterals.CATEGORY_DIAGRAM, new OnDiagramShapeInvokeInplaceToolFactory()});		
			
			//Configuration Options
			DiagramPropertySetter dgmPropertySetter = new DiagramPropertySetter();
			// A single DiagramPropertySetter instance is shared by every key it is registered for
			// in this constructor, so any state it keeps is common to all of them; the remaining
			// keys use the OptionSetter.Instance singleton or, for shortcuts,
			// ViewOptionSetter.Instance.
			addConfigOptionSetter(new Object[]{NotationElement.COLOR_KEY, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{NotationElement.COLOR_KEY_2, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{NotationElement.GRADIENT_MODE_KEY, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{NotationElement.GRADIENT_ON_KEY, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{NotationElement.USE_DEFAULT_BACKGROUND_KEY, dgmPropertySetter});
			
			addConfigOptionSetter(new Object[]{Diagram.GRID_COLOR_KEY, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{Diagram.GRID_STYLE_KEY, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{Diagram.GRID_WIDTH_KEY, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{Diagram.GRID_HEIGHT_KEY, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{Diagram.GRID_SHOW, dgmPropertySetter});
			// INHERITANCE_RECTILINEAR sits among the grid and page keys but goes through
			// OptionSetter.Instance instead of the shared property setter, and it gets no handler.
			addConfigOptionSetter(new Object[]{Diagram.INHERITANCE_RECTILINEAR, OptionSetter.Instance});
			addConfigOptionSetter(new Object[] {Diagram.GRID_SNAP, dgmPropertySetter});
			addConfigOptionSetter(new Object[] {Diagram.SHOW_PAGE_BORDERS, dgmPropertySetter});
			addConfigOptionSetter(new Object[] {Diagram.DEFAULT_FONT, dgmPropertySetter});
			addConfigOptionSetter(new Object[] {Diagram.COMPARTMENT_AS_LINE, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{Diagram.LOOK_3D, dgmPropertySetter});
			addConfigOptionSetter(new Object[] {Diagram.DETAIL_LEVEL, OptionSetter.Instance});
			addConfigOptionSetter(new Object[] {Diagram.MEMBER_FORMAT, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Diagram.ALPHABETICALLY_SORT, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Diagram.SORT_BY_VISIBILITY, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Diagram.MANUAL_SORT, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Diagram.ROUND_RECTANGLES, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Diagram.BACKGROUND_IMAGE_FILE, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{Diagram.BACKGROUND_IMAGE_MODE, dgmPropertySetter});
			addConfigOptionSetter(new Object[]{Diagram.BACKGROUND_IMAGE_TRANSPARENCY, dgmPropertySetter});

			// Of the keys set above, only DETAIL_LEVEL and MEMBER_FORMAT get a handler at this
			// point; the sort and round-rectangle keys get theirs a little further down, and none
			// of the keys routed to dgmPropertySetter gets a handler.
			addConfigOptionHandler(new Object[] {Diagram.DETAIL_LEVEL, RefreshDiagramHandler.Instance});
			addConfigOptionHandler(new Object[] {Diagram.MEMBER_FORMAT, RefreshDiagramHandler.Instance});
			
			addConfigOptionSetter(new Object[]{DiagramElement.GRADIENT_COLOR_KEY_ONE, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{DiagramElement.GRADIENT_COLOR_KEY_TWO, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{DiagramElement.GRADIENT_MODE_KEY, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{DiagramElement.GRADIENT_AREA_KEY, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{DiagramElement.GRADIENT_ON_KEY, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{DiagramElement.GRADIENT_OPTION_PRIORITY_KEY, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{DiagramElement.USE_METACLASS_COLORS_KEY, OptionSetter.Instance});

			// The seven DiagramElement keys set above each get RefreshDiagramHandler.Instance as
			// well, pairing one setter with one handler per key.
			addConfigOptionHandler(new Object[] {DiagramElement.GRADIENT_COLOR_KEY_ONE, RefreshDiagramHandler.Instance});
			addConfigOptionHandler(new Object[] {DiagramElement.GRADIENT_COLOR_KEY_TWO, RefreshDiagramHandler.Instance});
			addConfigOptionHandler(new Object[] {DiagramElement.GRADIENT_MODE_KEY, RefreshDiagramHandler.Instance});
			addConfigOptionHandler(new Object[] {DiagramElement.GRADIENT_ON_KEY, RefreshDiagramHandler.Instance});
			addConfigOptionHandler(new Object[] {DiagramElement.GRADIENT_AREA_KEY, RefreshDiagramHandler.Instance});
			addConfigOptionHandler(new Object[] {DiagramElement.GRADIENT_OPTION_PRIORITY_KEY, RefreshDiagramHandler.Instance});
			addConfigOptionHandler(new Object[] {DiagramElement.USE_METACLASS_COLORS_KEY, RefreshDiagramHandler.Instance});

			addConfigOptionHandler(new Object[] {Diagram.ALPHABETICALLY_SORT, RefreshDiagramHandler.Instance});			
			addConfigOptionHandler(new Object[] {Diagram.SORT_BY_VISIBILITY, RefreshDiagramHandler.Instance});			
			addConfigOptionHandler(new Object[] {Diagram.MANUAL_SORT, RefreshDiagramHandler.Instance});			
			addConfigOptionHandler(new Object[] {Diagram.ROUND_RECTANGLES, RefreshDiagramHandler.Instance});			
			
			//Labels wrap
			addConfigOptionSetter(new object[] {Diagram.LINKS_WRAP_WIDTH_KEY, OptionSetter.Instance });
			addConfigOptionHandler(new object[] {Diagram.LINKS_WRAP_WIDTH_KEY, RefreshDiagramHandler.Instance });
			addConfigOptionSetter(new object[] {Diagram.NODES_LABELS_WRAP_KEY, OptionSetter.Instance });
			addConfigOptionHandler(new object[] {Diagram.NODES_LABELS_WRAP_KEY, RefreshDiagramHandler.Instance });
			addConfigOptionSetter(new object[] {Diagram.LINKS_LABELS_WRAP_KEY, OptionSetter.Instance });
			addConfigOptionHandler(new object[] {Diagram.LINKS_LABELS_WRAP_KEY, RefreshDiagramHandler.Instance });

			//Color Modelling
			addConfigOptionHandler(new Object[] {Diagram.CM_DESCRIPTION, RefreshDiagramHandler.Instance});			
			addConfigOptionHandler(new Object[] {Diagram.CM_DETAIL_KEY, RefreshDiagramHandler.Instance});				
			addConfigOptionHandler(new Object[] {Diagram.CM_MOMENT_KEY, RefreshDiagramHandler.Instance});				
			addConfigOptionHandler(new Object[] {Diagram.CM_PARTY_KEY, RefreshDiagramHandler.Instance});				
			addConfigOptionHandler(new Object[] {Diagram.CM_PLACE_KEY, RefreshDiagramHandler.Instance});				
			addConfigOptionHandler(new Object[] {Diagram.CM_ROLE_KEY, RefreshDiagramHandler.Instance});				
			addConfigOptionHandler(new Object[] {Diagram.CM_THING_KEY, RefreshDiagramHandler.Instance});				
			addConfigOptionHandler(new Object[] {Diagram.COLOR_MODELLING, RefreshDiagramHandler.Instance});				

			// These setters cover exactly the eight keys whose handlers were registered just
			// above, so each colour-modelling key ends up with both.
			addConfigOptionSetter(new Object[] {Diagram.CM_DESCRIPTION, OptionSetter.Instance});			
			addConfigOptionSetter(new Object[] {Diagram.CM_DETAIL_KEY, OptionSetter.Instance});				
			addConfigOptionSetter(new Object[] {Diagram.CM_MOMENT_KEY, OptionSetter.Instance});				
			addConfigOptionSetter(new Object[] {Diagram.CM_PARTY_KEY, OptionSetter.Instance});				
			addConfigOptionSetter(new Object[] {Diagram.CM_PLACE_KEY, OptionSetter.Instance});				
			addConfigOptionSetter(new Object[] {Diagram.CM_ROLE_KEY, OptionSetter.Instance});				
			addConfigOptionSetter(new Object[] {Diagram.CM_THING_KEY, OptionSetter.Instance});				
			addConfigOptionSetter(new Object[] {Diagram.COLOR_MODELLING, OptionSetter.Instance});				

			// This key gets a setter only, unlike the two FQN keys registered near the end, which
			// also get refresh handlers.
			addConfigOptionSetter(new Object[]{UmlPlugin.UML_SHOW_REFERENCED_CLASSES_NAMES_KEY, OptionSetter.Instance});

			//Printing
			addConfigOptionSetter(new Object[]{Print.HEADER, OptionSetter.Instance});
			// The print keys all go to OptionSetter.Instance, and none of them gets a handler in
			// this constructor.
			addConfigOptionSetter(new Object[]{Print.FOOTER, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.ZOOM, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.CUSTOM_HEIGHT, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.CUSTOM_WIDTH, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.MARGIN_BOTTOM, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.MARGIN_LEFT, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.MARGIN_TOP, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.MARGIN_RIGHT, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.FIT_TO_PAGE, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.PRINT_BORDER, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.PRINT_PAGE_NUMBERS, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.EMPTY_PAGE, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.PRINT_HEADER, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.SHADOWS, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.COMPARTMENT_AS_LINE, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.PRINT_FOOTER, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.FONT, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.ORIENTATION, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.PAPERSIZE, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.PAGE_NUMBERS_ALIGN, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.HEADER_ALIGN, OptionSetter.Instance});
			addConfigOptionSetter(new Object[]{Print.FOOTER_ALIGN, OptionSetter.Instance});

			// One ShortcutFilter, built around the SHOW_SHORTCUTS key, serves both the node and
			// the diagram categories. The same key gets ViewOptionSetter.Instance as setter and
			// VisibilityHandler.Instance as handler, which no other key uses.
			ShortcutFilter scFilter = new ShortcutFilter(ViewOptions.SHOW_SHORTCUTS);
			addConfigOptionSetter(new Object[]{ViewOptions.SHOW_SHORTCUTS, ViewOptionSetter.Instance});
			addFilter(new Object[] {ResLiterals.CATEGORY_NODE, scFilter});
			addFilter(new Object[] {ResLiterals.CATEGORY_DIAGRAM, scFilter});
			addConfigOptionHandler(new Object[] {ViewOptions.SHOW_SHORTCUTS, VisibilityHandler.Instance});

			
			//*****Default Handlers
			addDiagramViewHandler(new Object[] {DiagramViewOptionsHandler.Instance});
			
			// Both FQN keys pair OptionSetter.Instance with RefreshDiagramHandler.Instance.
			addConfigOptionSetter(new Object[]{UmlPlugin.UML_SHOW_REFERENCED_CLASSES_WITH_FQN_KEY, OptionSetter.Instance});
			addConfigOptionHandler(new Object[]{UmlPlugin.UML_SHOW_REFERENCED_CLASSES_WITH_FQN_KEY, RefreshDiagramHandler.Instance});
			addConfigOptionSetter(new Object[]{UmlPlugin.UML_SHOW_IMPORTED_CLASSES_WITH_FQN_KEY, OptionSetter.Instance});
			addConfigOptionHandler(new Object[]{UmlPlugin.UML_SHOW_IMPORTED_CLASSES_WITH_FQN_KEY, RefreshDiagramHandler.Instance});
			// DIAGRAM_ZOOM_FACTOR has a handler but no setter in this provider, and that handler
			// is DiagramViewOptionsHandler.Instance, the same object passed to
			// addDiagramViewHandler above.
			addConfigOptionHandler(new Object[]{ResLiterals.DIAGRAM_ZOOM_FACTOR, DiagramViewOptionsHandler.Instance});
			

		}
	}
}
