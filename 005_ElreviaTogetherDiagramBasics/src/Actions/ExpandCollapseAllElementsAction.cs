/*
 * Expands or collapses compartments of every node on the active diagram, recursing into nested
 * containers. For each node, the base class clears $briefView and then runs the subclass's
 * doAction inside a DiagramBatch executed by that node's diagram. ExpandAllElementsAction and
 * CollapseAllElementsAction differ only in the modifier they pass to node.modify.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.Diagram.Basics.Actions
{
    /// <summary>
    /// Title: ExpandCollapseAllElementsAction
    /// Description: base class for expand/collapse all diagram elements actions
    /// </summary>
    internal abstract class ExpandCollapseAllElementsAction : BaseDiagramAction
    {
        /// <summary>
        /// Subclass hook applied once per visited node through the batch adapter below.
        /// </summary>
        protected abstract void doAction(IDiagramNode node);

        protected ExpandCollapseAllElementsAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        public override bool Apply(Elrevia.Together.OpenAPI3.Actions.IActionContext context)
        {
            bool result = false;
            IDiagramDrawing diagram = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
            if (diagram != null)
            {
                foreach (IDiagramElement de in diagram.RootDiagramNode.ElementContainer.getDiagramElements())
                {
                    if (de is IDiagramNode)
                    {
                        // Brief view is cleared before compartments change; nested nodes get the
                        // same reset at the start of processElement.
                        de.ElementReference.setPropertyValue("$briefView", null);
                        processElement((IDiagramNode)de);
                    }
                }
                // True whenever an active diagram exists, regardless of how many nodes were
                // changed.
                result = true;
            }
            return result;
        }

        private void processElement(IDiagramNode node)
        {
            if (node != null)
            {
                node.ElementReference.setPropertyValue("$briefView", null);
                // We don't want elements to go through addNode() etc
                // during this procedure because if this is a find-results
                // diagram, then this will happen at *every* recalculation.
                node.Diagram.execute(new DiagramBatch(doAction), node);

                // Children are visited after this node's batch has run, so a parent is modified
                // before its nested nodes.
                if (node.ElementContainer != null)
                {
                    foreach (IDiagramElement de in node.ElementContainer.getDiagramElements())
                    {
                        // Non-node children become null through the as cast and are ignored by the
                        // null check.
                        processElement(de as IDiagramNode);
                    }
                }
            }
        }

        /// <summary>
        /// Matches the DiagramBatch delegate's params signature; the first argument is the node
        /// that processElement passed to execute.
        /// </summary>
        private void doAction(params object[] data)
        {
            doAction(data[0] as IDiagramNode);
        }
    }

    internal class ExpandAllElementsAction : ExpandCollapseAllElementsAction
    {
        public ExpandAllElementsAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        protected override void doAction(IDiagramNode node)
        {
            // node.modify receives ExpandCompartments here; the collapse subclass passes
            // CollapseCompartments instead.
            node.modify(Modifiers.ExpandCompartments);
        }
    }

    internal class CollapseAllElementsAction : ExpandCollapseAllElementsAction
    {
        public CollapseAllElementsAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        protected override void doAction(IDiagramNode node)
        {
            node.modify(Modifiers.CollapseCompartments);
        }
    }
}
