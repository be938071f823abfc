/*
 * Switches brief view on or off for every node of the active diagram. It walks from the root
 * node's container down through each node's nested container. The direction is fixed per subclass:
 * BriefViewElementsOnAction passes true and writes "true", and BriefViewElementsOffAction passes
 * false and clears the property with null.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
    /// <summary>
    /// Title: BriefViewElementsAction
    /// Description: base class for brief view elements on diagrams
    /// </summary>
    abstract class BriefViewElementsAction : BaseDiagramAction
    {
        /// <summary>
        /// Fixed at construction; decides whether the traversal sets or clears the property.
        /// </summary>
        private bool myOn = true;

        protected BriefViewElementsAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer, bool on)
            : base(initializer)
        {
            myOn = on;
        }

        public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
        {
            bool result = false;
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
            if (diagram != null)
            {
                // Only top-level elements that are nodes start a traversal; other element kinds at
                // the root are skipped.
                foreach (IDiagramElement de in diagram.RootDiagramNode.ElementContainer.getDiagramElements())
                {
                    if (de is IDiagramNode)
                    {
                        processElement((IDiagramNode)de);
                    }
                }
                // True whenever an active diagram exists, even if it holds no nodes.
                result = true;
            }
            return result;
        }

        private void processElement(IDiagramNode node)
        {
            if (node != null)
            {
                string value = myOn ? "true" : null;
                bool hasProperty = node.ElementReference.hasProperty("$briefView");
                // Writes only when the state differs. With myOn true, a node that already has the
                // property is left untouched, so its existing value is kept rather than
                // overwritten.
                if ((hasProperty && !myOn) || (!hasProperty && myOn))
                {
                    node.ElementReference.setPropertyValue("$briefView", value);
                }

                if (node.ElementContainer != null)
                {
                    foreach (IDiagramElement de in node.ElementContainer.getDiagramElements())
                    {
                        // Children that are not nodes become null through the as cast and are
                        // ignored by the null check at the top.
                        processElement(de as IDiagramNode);
                    }
                }
            }
        }
    }

    class BriefViewElementsOnAction : BriefViewElementsAction
    {
        public BriefViewElementsOnAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
            : base(initializer, true)
        {
        }
    }

    class BriefViewElementsOffAction : BriefViewElementsAction
    {
        public BriefViewElementsOffAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
            : base(initializer, false)
        {
        }
    }
}
