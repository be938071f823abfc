/*
 * Expands or collapses compartments of the selected diagram nodes and all nodes nested inside
 * them. IsApplicable checks only the primary subject: it must map by unique-name ID to a node on
 * the active diagram whose PossibleModifiers include either desktop compartment flag. Apply looks
 * up each selected subject the same way. For each node found, it clears $briefView, runs the
 * subclass's doAction through a DiagramBatch and then recurses into the node's container.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Diagram.Basics.Actions
{
    /// <summary>
    /// Title: ExpandCollapseElementAction
    /// Description: base class for expand and collapse diagram elements actions
    /// </summary>
    internal abstract class ExpandCollapseElementAction : BaseDiagramAction
    {
        /// <summary>
        /// Subclass hook run once per node inside the batch; the subclasses differ only in the
        /// modifier passed to node.modify.
        /// </summary>
        protected abstract void doAction(IDiagramNode node);

        protected ExpandCollapseElementAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        /// <summary>
        /// Allows multi-selection: Apply iterates every subject, while IsApplicable inspects only
        /// context.Subject.
        /// </summary>
        public override bool CanProcessSeveralSubjects
        {
            get { return true; }
        }

        public override bool IsApplicable(IActionContext context)
        {
            if (base.IsApplicable(context))
            {
                IDiagramDrawing drawing = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
                // Subjects map to drawing elements by the numeric ID of their unique name; a
                // missing element or one that is not a node gives null, and the action is not
                // applicable.
                IDiagramNode node = drawing.getDiagramElement(context.Subject.getUniqueName().getID()) as IDiagramNode;
                if (node != null)
                {
                    // Either flag is enough: a node that supports only DesktopElementsCompartment
                    // gives a non-zero AND and passes.
                    if ((node.PossibleModifiers & (Modifiers.DesktopElementsCompartment |
                        Modifiers.DesktopClassifierCompartments)) > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override bool Apply(IActionContext context)
        {
            bool result = false;
            IDiagramDrawing drawing = DiagramDrawingManagerAccess.Manager.ActiveDiagram;
            if (drawing != null)
            {
                IElementEnumerator enumerator = context.GetSubjects();
                while (enumerator.MoveNext())
                {
                    IDiagramNode node = drawing.getDiagramElement(
                        enumerator.CurrentElement.getUniqueName().getID()) as IDiagramNode;
                    // Subjects that match no node give null and are skipped inside processElement.
                    processElement(node);
                }
                // True whenever an active diagram exists, even if no subject matched a node.
                result = true;
            }
            return result;
        }

        private void processElement(IDiagramNode node)
        {
            // A node without an element container is skipped entirely, including the brief-view
            // reset and the modifier, and so are all its descendants.
            if (node != null && node.ElementContainer != null)
            {
                node.ElementReference.setPropertyValue("$briefView", null);
                // We don't want elements to go through addNode() etc
                // during this procedure because if this is a find-results
                // diagram, then this will happen at *every* recalculation.
                node.Diagram.execute(new DiagramBatch(doAction), node);
                foreach (IDiagramElement chld in node.ElementContainer.getDiagramElements())
                {
                    processElement(chld as IDiagramNode);
                }
            }
        }

        /// <summary>
        /// Adapter for the DiagramBatch delegate; the first argument is the node handed to execute.
        /// </summary>
        private void doAction(params object[] data)
        {
            doAction(data[0] as IDiagramNode);
        }
    }

    internal class ExpandElementAction : ExpandCollapseElementAction
    {
        public ExpandElementAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        protected override void doAction(IDiagramNode node)
        {
            node.modify(Modifiers.ExpandCompartments);
        }
    }

    internal class CollapseElementAction : ExpandCollapseElementAction
    {
        public CollapseElementAction(Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction.ActionInitializer initializer)
            : base(initializer)
        {
        }

        protected override void doAction(IDiagramNode node)
        {
            node.modify(Modifiers.CollapseCompartments);
        }
    }
}
