/*
 * Registers three diagram actions (print, save as image, shortcuts) and three action groups with
 * the host's extension framework when an instance is constructed. Each Create method builds an
 * ActionUIDescriptor that names a group id, sets display text and an icon from ResProvider, wraps
 * it in an ActionInitializer with an action id and its use areas, and returns the concrete action.
 * RegisterActionGroup then adds groups whose ids match those descriptors.
 */
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

namespace Elrevia.Together.DiagramExtensions.Actions
{
	class DiagramExtensionActionsProvider:ActionExtensionProvider
	{

		public DiagramExtensionActionsProvider(string group): base(group)
		{
			// Actions are added first and their groups second; both go through the base provider's
			// AddAction and AddActionGroup.
			this.RegisterActions();
			RegisterActionGroup();
		}
		/// <summary>
		/// Register here all the actions
		/// </summary>
		private void RegisterActions ()
		{
			AddAction (CreatePrintAction ());
			AddAction (CreateSaveAsImageAction ());
			AddAction (CreateShortcutsAction ());
		}
		private void RegisterActionGroup()
		{   
            //Shortcuts ActionGroup
            ActionGroup shortcutsActionGroup = new ActionGroup("$diagram.extension.shortcuts", 100, "$diagram.basic.add");
            AddActionGroup(shortcutsActionGroup);

            //Export to Image ActionGroup
            ActionGroup exportActionGroup = new ActionGroup("$diagram.extension.export", 40, "$export");
            AddActionGroup(exportActionGroup);

            //Printing ActionGroup
            ActionGroup printActionGroup = new ActionGroup("$diagram.extension.print", 10, "$diagram.basic.view");
            AddActionGroup(printActionGroup);
		}
		/// <summary>
		/// Creates the print action 
		/// </summary>
		/// <returns>An initialized print action</returns>
		private IAction CreatePrintAction()
		{
			AbstractAction.ActionInitializer initializer;
			ActionUIDescriptor actionUIDescriptor;

            // The descriptor places the print action in the "$diagram.extension.print" group
            // registered in RegisterActionGroup.
            actionUIDescriptor = new ActionUIDescriptor("$diagram.extension.print", 10); 
			
			actionUIDescriptor.SetUIResourceText(ActionUIResource.NAME ,"dcm_text_print", ResProvider);

			initializer = new AbstractAction.ActionInitializer("$print", actionUIDescriptor);
			// Only DIAGRAM_UPDATER is listed; PrintAction.IsApplicable returns true for that area
			// without consulting its base.
			initializer.UseAreas.Add(ActionUseArea.DIAGRAM_UPDATER);

			return new PrintAction(initializer);
		}

		/// <summary>
		/// Creates the save as image action 
		/// </summary>
		/// <returns>An initialized save as image action</returns>
		private IAction CreateSaveAsImageAction()
        {
            AbstractAction.ActionInitializer initializer;
            ActionUIDescriptor actionUIDescriptor;

            actionUIDescriptor = new ActionUIDescriptor("$diagram.extension.export", 20);

			actionUIDescriptor.SetUIResourceText (ActionUIResource.NAME, "dcm_text_save_as_image", ResProvider);

			 // Unlike the print action, this one also gets a small icon from the same resource
			 // provider.
			 actionUIDescriptor.SetUIResourceImage (ActionUIResource.SMALLICON, "mn_export_image", ResProvider);

			initializer = new AbstractAction.ActionInitializer("$save_as_image", actionUIDescriptor);
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM);
			initializer.UseAreas.Add(ActionUseArea.EDITOR);
			initializer.UseAreas.Add(ActionUseArea.DIAGRAM_UPDATER);
			// Subjects lists the subject kinds for this action; SaveAsImageAction handles a
			// Project subject by looking up its default class diagram.
			initializer.Subjects.Add("Project");
			initializer.Subjects.Add("rc:Namespace");

			return new SaveAsImageAction(initializer);
		}
        private IAction CreateShortcutsAction()
        {
            AbstractAction.ActionInitializer initializer;
            ActionUIDescriptor actionUIDescriptor;

            // The key shortcut Ctrl+Shift+M is built by OR-ing the Keys flags and casting to int,
            // the form the descriptor constructor takes.
            actionUIDescriptor = new ActionUIDescriptor("$diagram.extension.shortcuts", 2000, (int)(Keys.Control | Keys.Shift | Keys.M));

            actionUIDescriptor.SetUIResourceText(ActionUIResource.NAME, "dcm_text_shortcuts", ResProvider);
            // This action alone also gets a description text resource besides its name.
            actionUIDescriptor.SetUIResourceText(ActionUIResource.DESCRIPTION, "action_description_shortcuts", ResProvider);
          
            initializer = new AbstractAction.ActionInitializer("$shortcuts", actionUIDescriptor);
     
            initializer.UseAreas.Add(ActionUseArea.DIAGRAM);
            initializer.UseAreas.Add(ActionUseArea.EDITOR);

            return new ShortcutsAction(initializer);
        }
	}
}
