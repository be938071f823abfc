/*
 * Turns an action group name and the current diagram's registration class into a resource key,
 * then returns the string the core resource provider holds for that key. The toolbox manager's
 * pane builder calls it once per action group to get each pane's caption. Only the "$create" group
 * depends on the diagram kind; "$create_com" has one fixed key.
 */
namespace Elrevia.Together.Actions.Toolbox
{
    using System.Diagnostics;
    using OpenAPI3.Actions;
    using OpenAPI3.Actions.ToolBox;
    using OpenAPI3.Model.Elements;
    using OpenAPI3.Resources;
    using InternalAPI.IDEInterop;
    using OpenAPI3;
    using OpenAPI3.ServiceProvider;
    /// <summary>
    /// Static helper only: the private constructor below blocks instances, and sealed blocks
    /// subclasses.
    /// </summary>
    sealed class ToolboxUtil
    {
        /*
         * Constructor, hidden from user.
         */
        private ToolboxUtil()
        {
        }


        internal static string GetCaption(IActionContext context, string groupName)
        {
            // Without a diagram there is no registration class to look up, so the caption is null
            // and the pane is built with a null caption.
            if (context.Diagram == null)
            {
                return null;
            }
            string diagramRc = context.Diagram.getPropertyValue("$registrationClass");
            // If neither the group nor the registration class matches a case, the key stays as
            // this initial value and is still passed to the resource lookup.
            string key = "";
            switch (groupName)
            {
            // Creation groups take their caption from the diagram kind. For example, group
            // "$create" on a "Package Diagram" falls through to the "Class Diagram" case, so key
            // becomes "dgr_caption_class" and both diagram kinds get the same caption.
            case "$create":
            {
                switch (diagramRc)
                {
                case "Activity Diagram":
                {
                    key = "dgr_caption_activity";
                    break;
                }
                case "Class Diagram":
                case "Package Diagram":
                {
                    key = "dgr_caption_class";
                    break;
                }
                case "Component Diagram":
                {
                    key = "dgr_caption_component";
                    break;
                }
                case "Deployment Diagram":
                {
                    key = "dgr_caption_deployment";
                    break;
                }
                // Some registration classes carry an "rc:" prefix and others do not, so each case
                // must match the stored value exactly.
                case "rc:Sequence Diagram":
                {
                    key = "dgr_caption_sequence";
                    break;
                }
                case "rc:Collaboration Diagram":
                {
                    key = "dgr_caption_collaboration";
                    break;
                }
                case "State Diagram":
                {
                    key = "dgr_caption_statechart";
                    break;
                }
                case "Use Case Diagram":
                {
                    key = "dgr_caption_usecase";
                    break;
                }
                case "UseCaseDiagram20":
                {
                    key = "dgr_caption_usecase_20";
                    break;
                }
                case "StateDiagram20":
                {
                    key = "dgr_caption_statechart_20";
                    break;
                }
                case "ActivityDiagram20":
                {
                    key = "dgr_caption_activity_20";
                    break;
                }
                case "ComponentDiagram20":
                {
                    key = "dgr_caption_component_20";
                    break;
                }
                case "DeploymentDiagram20":
                {
                    key = "dgr_caption_deployment_20";
                    break;
                }
                case "CompositeStructureDiagram20":
                {
                    key = "dgr_caption_composite_structure_20";
                    break;
                }
                // The " 20" design variants and the plain design variants map to separate keys.
                // Package and class diagrams share a key within each variant.
                case "rc:Design Package Diagram 20":
                case "rc:Design Class Diagram 20":
                {
                    key = "dgr_caption_design_class_20";
                    break;
                }
                case "rc:Design Package Diagram":
                case "rc:Design Class Diagram":
                {
                    key = "dgr_caption_design_class";
                    break;
                }
                case "SequenceDiagram20":
                {
                    key = "dgr_caption_sequence_20";
                    break;
                }
                case "CommunicationDiagram20":
                {
                    key = "dgr_caption_communication_20";
                    break;
                }
                }
                break;
            }
            // The "$create_com" group uses one key for every diagram kind.
            case "$create_com":
            {
                key = "caption_com_elements";
                break;
            }
            }
            return ResourcesAccess.ResManager.CoreResourceProvider().GetString(key);
        }
    }
}
