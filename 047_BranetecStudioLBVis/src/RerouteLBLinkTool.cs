/*
 * A link reroute tool that asks the model whether the dragged link end may attach to the element
 * under the cursor and shows the answer as the cursor. When the link end is dropped, it reroutes
 * the link in the model or opens a "createlink" menu.
 */
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Tools;
using System.Windows.Forms;

namespace Branetec.Studio.LBVis
{
    class RerouteLBLinkTool : BaseRerouteLinkTool
    {
        /// <summary>
        /// Cursor by model state: 1 gives Hand, 0 gives No, 2 gives Help. The element found is
        /// returned whatever the state is.
        /// </summary>
        protected override IDElement findSuitableNewNode(int x, int y)
        {
            IDElement newNode = this.Diagram.findElement(this.Diagram.RootDiagramNode,
                x, y, VisibleElement.Checker, SelectableElement.Checker);
            int state = canApplyAction(2, newNode);
            switch (state)
            {
                case 1:
                    DrawingView.Cursor = System.Windows.Forms.Cursors.Hand;
                    break;
                case 0:
                    DrawingView.Cursor = System.Windows.Forms.Cursors.No;
                    break;
                case 2:
                    DrawingView.Cursor = System.Windows.Forms.Cursors.Help;
                    break;
            }
            return newNode;
        }

        protected override void routeLink()
        {
            // State 1 reroutes the link in the model, with the old end node taken as the parent of
            // the changed node; if the new node is not an ILBElement, nothing is called. State 2
            // opens a "createlink" menu at the drop point instead.
            int state = canApplyAction(1, NewNode);
            switch (state)
            {
                case 1:
                    ILBElement oldEdge = (ILBElement)ChangedNode.Parent;
                    ILBElement newEdge = NewNode as ILBElement;
                    if (newEdge != null)
                    {
                        ((LBDiagram)Diagram).Model.reroutLink(((LBLinkShape)Link).ModelId, oldEdge.ModelId, newEdge.ModelId);
                    }
                    break;
                case 2:
                    int canConnectToElement = 0;
                    // The menu context is given 1 only when the link end is dropped on a node's
                    // footer strip.
                    if ((NewNode.Kind == "Node") && ((LBNodeShape)NewNode).IsFooterArea(DragPoint))
                    {
                        canConnectToElement = 1;
                    }

                    ((LBDiagramView)DrawingView).ShowMenu(DragPoint, new LBMenuContext("createlink", canConnectToElement));
                    break;
            }
        }

        /// <summary>
        /// ChangedDest decides which end is being replaced. The other end comes from the parent of
        /// the start or end node. Any end that is not an ILBElement is sent as -1.
        /// </summary>
        private int canApplyAction(int action, IDElement newNode)
        {
            ILBElement start = ChangedDest ? StartNode.Parent as ILBElement : newNode as ILBElement;
            ILBElement dest = ChangedDest ? newNode as ILBElement : EndNode.Parent as ILBElement;
            int startId = start != null ? start.ModelId : -1;
            int destId = dest != null ? dest.ModelId : -1;
            int state = ((LBDiagram)Diagram).Model.canApplyAction(1, ((LBLinkShape)Link).ModelId,
                startId, destId);
            return state;
        }

    }
}
