/*
 * Reattaches one end of a collaboration link to another node. canRouteLink checks the target node,
 * and routeLink runs the change as an undoable RerouteCollaborationLinkCommand through the shared
 * command processor. myChangeDest tells which end moves.
 */
using System;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.Tool
{
    public class CollaborationLinkRouteLinkTool : BaseRouteLinkTool
    {
        public CollaborationLinkRouteLinkTool()
        {
        }

        protected override void routeLink()
        {
            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new RerouteCollaborationLinkCommand(
                myDiagramLink.ElementEntity, myNewNode.ElementEntity, myChangeDest));
        }

        protected override bool canRouteLink(IDiagramElement node)
        {
            String spropEle = node.ElementEntity.getPropertyValue("$ReadOnly");
            String spropDia = Diagram.DiagramReference.getPropertyValue("$ReadOnly");
            // Rejects the target when the node's entity or the diagram has $ReadOnly equal to
            // Boolean.TrueString ("True", compared case-sensitively). A missing property counts as
            // not read-only.
            if ((spropEle != null && Boolean.TrueString.Equals(spropEle)) || (spropDia != null && Boolean.TrueString.Equals(spropDia)))
            {
                return false;
            }
            Elrevia.Together.OpenAPI3.Model.Elements.Entity link = myDiagramLink.ElementEntity;
            Elrevia.Together.OpenAPI3.Model.Elements.Entity newNode = node.ElementEntity;
            // Routing to the node that end is already attached to is refused.
            if (myChangeDest && link.Destination == newNode || !myChangeDest && link.Source == newNode)
            {
                return false;
            }
            return true;
        }
    }
}
