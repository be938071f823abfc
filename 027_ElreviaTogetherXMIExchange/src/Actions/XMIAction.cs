using System;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.XMIExchange.Actions
{
    /// <summary>
    /// Just a class holding a  IDs which are used to uniquely identify
    /// actions on a given context. You should be familiar with the
    /// Action Model to better understand how this works.
    /// </summary>
    public class XMIAction
    {
        /// <summary>
        /// The unique name of the first available action
        /// provided by the extension provider.
        /// </summary>
        public const string XMI_EXPORT = "$xmi_export_to_xmi";
        /// <summary>
        /// The unique name of the second available action
        /// provided by the extension provider.
        /// </summary>
        public const string XMI_IMPORT = "$xmi_import_from_xmi";
    }

    /// <summary>
    /// Identifies main action group for the XMI Encoder.
    /// </summary>
    public class XMIActionGroup
    {
        /// <summary>
        /// This is the name of the action group all actions from this bundle 
        /// should use.
        /// </summary>
        public const string XMI_GROUP = "$group_for_xmi_operations";
    }

    /// <summary>
    /// Menu item text without marker letters for UI.
    /// </summary>
    public class XMIItemText
    {
        /// <summary>
        /// Export Project to XMI menu item text.
        /// </summary>
        public const string EXPORT_PROJECT_TO_XMI = "xmi_menu_text_export_project_to_xmi";
        /// <summary>
        /// Import Project from XMI menu item text.
        /// </summary>
        public const string IMPORT_PROJECT_FROM_XMI = "xmi_menu_text_import_project_from_xmi";
    }

    /// <summary>
    /// This class extends the ActionExtensionProvider class and let the
    /// Actions API know what actions are provided.
    /// </summary>
    public class XMIActionsExtensionProvider : ActionExtensionProvider
    {

        /// <summary>
        /// Class initialization.
        /// </summary>
        /// <param name="group">Group name</param>
        public XMIActionsExtensionProvider(string group)
            : base(group)
        {
            //
            // Register groups for actions in this project.
            //
            AddActionGroup(new ActionGroup(XMIActionGroup.XMI_GROUP, 20, "$export"));

            /* Register actions */
            AddAction(CreateXMIExportAction());
            // Groups are registered before the actions that name them, so both actions can refer
            // to XMI_GROUP. Export is added before import.
            AddAction(CreateXMIImportAction());
        }

        /// <summary>
        /// Create XMI Export action.
        /// </summary>
        private IAction CreateXMIExportAction()
        {
            // The second argument is the position within XMI_GROUP. Export takes 1 and import
            // takes 2, which fixes their order in the menu.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(XMIActionGroup.XMI_GROUP, 1);
            // The text is a resource key that ResProvider resolves, not literal menu text. If the
            // key is renamed, the resource entry must be renamed with it.
            uiDescriptor.SetUIResourceText(ActionUIResource.MenuItemText,
                XMIItemText.EXPORT_PROJECT_TO_XMI, ResProvider);
            // XMI_EXPORT is the unique action name. It must not be the same as XMI_IMPORT or any
            // other action in this context.
            AbstractAction.ActionInitializer objInitializer = new AbstractAction.ActionInitializer(XMIAction.XMI_EXPORT, uiDescriptor);
            // The action is offered both in the model tree and on diagrams. The subjects added
            // below limit it to Project and Package nodes.
            objInitializer.UseAreas.Add(ActionUseArea.ModelTreeArea);
            objInitializer.UseAreas.Add(ActionUseArea.DiagramArea);
            objInitializer.Subjects.Add("Project");
            objInitializer.Subjects.Add("Package");
            return new XMIExportAction(objInitializer);
        }

        /// <summary>
        /// Create Import from XMI action.
        /// </summary>
        private IAction CreateXMIImportAction()
        {
            // Position 2 puts import right after export inside XMI_GROUP.
            ActionUIDescriptor uiDescriptor = new ActionUIDescriptor(XMIActionGroup.XMI_GROUP, 2);
            uiDescriptor.SetUIResourceText(ActionUIResource.MenuItemText,
                XMIItemText.IMPORT_PROJECT_FROM_XMI, ResProvider);
            // Only the import action sets a Description resource. Export sets menu text alone.
            uiDescriptor.SetUIResourceText(ActionUIResource.Description,
                "action_description_xmi_import", ResProvider);
            // The subjects and use areas match the export action, so both entries appear on the
            // same nodes.
            AbstractAction.ActionInitializer objInitializer = new AbstractAction.ActionInitializer(XMIAction.XMI_IMPORT, uiDescriptor);
            objInitializer.UseAreas.Add(ActionUseArea.ModelTreeArea);
            objInitializer.UseAreas.Add(ActionUseArea.DiagramArea);
            objInitializer.Subjects.Add("Project");
            objInitializer.Subjects.Add("Package");
            return new XMIImportAction(objInitializer);
        }
    }
}
