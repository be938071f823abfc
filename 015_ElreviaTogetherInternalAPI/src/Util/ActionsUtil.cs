/*
 * Connects the action framework to Windows Forms. It selects toolbox panes for a diagram, turns an
 * action menu tree into nested menu items, and runs actions through the command processor inside
 * an undoable Command. It also collects the diagrams that hold given model elements.
 */
using System;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Menu;
using Elrevia.Together.OpenAPI3.Actions.ToolBox;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Undo;
using Elrevia.Together.InternalAPI.UI;
using Elrevia.Together.InternalAPI.Util.Undo;

using Elrevia.Together.OpenAPI3.Commands;

namespace Elrevia.Together.InternalAPI.Util
{
	public class ActionsUtil
	{		
		/// <summary>
		/// When the id resolves to an element, builds a ToolBox context holding the element as
		/// "$diagram" and its "$registrationClass" as "$diagramRegistrationClass", then selects the
		/// panes found for that context. Refresh runs even for an unknown id.
		/// </summary>
		public static void SelectToolboxPanel(int nRefColId)
		{
			Element element = ModelAccess.getInstance().findElement(nRefColId);

			if (element != null)
			{
				string registrationClass = ((PropertyMap)element).getPropertyValue("$registrationClass");
				IActionContext context = ActionsAccess.ContextCreator.CreateContext(ActionUseArea.ToolBox, false);
				ActionsAccess.ContextCreator.AddContextParameter( context, "$diagramRegistrationClass", registrationClass);
				ActionsAccess.ContextCreator.AddContextParameter( context, "$diagram", element);

				System.Collections.Generic.List<IToolboxPane> panes = ActionsAccess.ToolboxManager.GetToolboxPanes( context);
				ActionsAccess.ToolboxManager.SelectedPanes = panes;
			}
			ActionsAccess.ToolboxManager.Refresh();
		}

		/// <summary>
		/// Builds given menu using provided action context.
		/// </summary>
		/// <param name="menu">Menu to build.</param>
		/// <param name="context">Context used to pass information to actions during construction of the menu.</param>
		public static void BuildMenu( System.Windows.Forms.Menu menu, IActionContext context)
		{
			IActionContext unmodifiableContext = ActionsAccess.ContextCreator.CreateUnmodifiableContext( context);
			IActionMenu actMenu = ActionsAccess.MenuBuilder.BuildMenu( unmodifiableContext);
			// Flattens one level: if the built menu has exactly one entry and the context names a
			// group, that entry's children go straight into the target menu. Example: a lone
			// submenu "Add" with items A and B yields A and B at the top level.
			bool onlyGroup = (actMenu.Count == 1) && context.HasParameter("$groupName");
			buildSubmenu( actMenu, menu, unmodifiableContext, onlyGroup);
		}

		private static void buildSubmenu( IActionMenu actionMenu, System.Windows.Forms.Menu menu, IActionContext context, bool onlyGroup)
		{						
			for ( int i = 0; i < actionMenu.Count; i++)
			{
				if (actionMenu[i].IsSubmenu)
				{				
					// Only the top call can pass true, and recursion always passes false, so at
					// most one level is flattened.
					if (onlyGroup)
						//if true then submenu has vilid group -> the "recursion" will be on level deeper :)
						buildSubmenu( actionMenu[i].Submenu, menu, context, false);				
					else
					{
						VsStyleMenuItem item = new VsStyleMenuItem( actionMenu[i].Caption);
						menu.MenuItems.Add( item);
						buildSubmenu( actionMenu[i].Submenu, item, context, false);
					}
				}
				else if (actionMenu[i].IsSeparator)
				{
					menu.MenuItems.Add( new VsStyleMenuItem("-"));
				}
				else
				{
					menu.MenuItems.Add( CreateMenuItem( actionMenu[i]));
				}
			}
		}
	
		private static VsStyleMenuItem CreateMenuItem( IActionMenuItem objActItem)
		{
			VsStyleMenuItem menuItem = new VsStyleMenuItem( objActItem.Caption, objActItem.EventHandler);
			menuItem.Enabled = objActItem.Enabled;
			menuItem.ShortcutCode = objActItem.ShortcutCode;
			menuItem.Checked = objActItem.Checked;
			
			// Non-Bitmap icons are dropped. MakeTransparent alters the action's own bitmap, making
			// pure green (0, 255, 0) pixels transparent.
			System.Drawing.Bitmap bitmap = objActItem.Icon as System.Drawing.Bitmap;
			if (bitmap != null)
			{
				bitmap.MakeTransparent( System.Drawing.Color.FromArgb( 0, 255, 0 ));
				menuItem.Icon = bitmap;
			}
		
			return menuItem;
		}

		/// <summary>
		/// Command.Execute is what calls Apply. PostApply follows with the same context after
		/// ExecuteUndoableCommand returns.
		/// </summary>
		public static void ExecuteUndoableAction(IAction action, IActionContext context)
		{
			CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new Command(action, context));
			action.PostApply( context);
		}

		private class Command : IUndoableCommand
		{
			private IAction myAction;
			private IActionContext myContext;
			private string myDescription;

			public Command(IAction action, IActionContext context)
			{
				myAction = action;
				myContext = context;
				// The fallback order is UndoText, then FullText, then ShortText. Blank undo and
				// full texts are skipped, but ShortText is kept even if blank, and only null
				// becomes "". Example: UndoText " ", FullText null and ShortText "Delete" give
				// "Delete".
				myDescription = myAction.GetUIDescriptor( myContext).GetUIResourceText( ActionUIResource.UndoText);
				if (myDescription == null || myDescription.Trim().Length == 0)
				{
					myDescription = myAction.GetUIDescriptor( myContext).GetUIResourceText( ActionUIResource.FullText);
				}
				if (myDescription == null || myDescription.Trim().Length == 0)
				{
					myDescription = myAction.GetUIDescriptor( myContext).GetUIResourceText( ActionUIResource.ShortText);
				}
				if (myDescription == null)
				{
					myDescription = "";
				}
			}

			public void Execute()
			{										
				myAction.Apply( myContext);
			}

			public string Description
			{
				get
				{																	
					return myDescription;
				}
			}

			/// <summary>
			/// Shared zero-length result used when the context has no diagram, so GetUndoContexts
			/// never returns null.
			/// </summary>
			private static IUndoContext[] EMPTY_UNDO_CONTEXTS = new IUndoContext[0];

			public IUndoContext[] GetUndoContexts()
			{
				IUndoContext[] contexts = null;				
				ReferenceCollection refCol = myContext.Diagram;
				if (refCol != null)
				{
					contexts = new IUndoContext[] { UndoContext.CreateContextForDiagram( refCol)};
				}
				else
				{
					contexts = EMPTY_UNDO_CONTEXTS;
				}
				return contexts;
			}
		}	// end of class Command

		/// <summary>
		/// Returns an array of the diagrams that contain given elements.
		/// </summary>
		/// <param name="elements">Array of a model elements to find the diagrams for.</param>
		public static ReferenceCollection[] GetDiagramsForElements(Element[] elements)
		{
			// Hashset ignores null and keeps each diagram once. Elements without a
			// ReferenceCollection diagram are dropped, so the result may be shorter than the
			// input, and its order is the hash table's.
			Hashset diagarms = new Hashset();
			foreach (Element element in elements)
			{
				Entity entity = ModelSearchHelper.GetEntity(element);
				ReferenceCollection refCol = ModelSearchHelper.FindDiagramForEntity(entity, true) as ReferenceCollection;
				diagarms.Add(refCol);
			}
			ReferenceCollection[] result = new ReferenceCollection[diagarms.Count];
			diagarms.CopyTo(result, 0);
			return result;
		}
	}
}
