/*
 * Link-creation tool that asks the LB model whether a link between two elements is allowed. While
 * the pointer moves, checkEdge finds the visible, selectable element under it and sets the cursor
 * from the model's answer: 0 shows No, 1 Hand, 2 Help. On release, createLink asks again; answer 1
 * adds the link to the model directly, and answer 2 opens the diagram view's context menu with a
 * "createlink" context.
 */
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.Diagram;
using Elrevia.Together.Diagram.Export;
using Elrevia.Together.Diagram.Shapes;
using Elrevia.Together.Diagram.Tools;

using System.Windows.Forms;

using System.ComponentModel.Design;
using RM = System.Resources.ResourceManager;

namespace Branetec.Studio.LBVis
{
    class CreateLBLinkTool : BaseCreateLinkTool
    {
        protected override IDElement findSuitableSourceNode(int x, int y)
        {
            return checkEdge(x, y);
        }

        protected override IDElement findSuitableDestNode(int x, int y)
        {
            return checkEdge(x, y);
        }

        private IDElement checkEdge(int x, int y)
        {
            IDDrawing diagram = base.Diagram;
            IDNode rootDiagramNode = base.Diagram.RootDiagramNode;
            int x_ = x;
            int y_ = y;
            ApplicableShape[] checkers = new ApplicableShape[] { VisibleElement.Checker, SelectableElement.Checker };                                   
            IDElement element = diagram.findElement(rootDiagramNode, x_, y_, checkers);
            int caseSrcId;
            int caseDestId;
            int answ = this.canApplyAction(element, out caseSrcId, out caseDestId);
            // Any other answer leaves the cursor as it was, and the hit element is returned in
            // every case.
            switch (answ)
            {
                case 0:
                    base.DrawingView.Cursor = Cursors.No;
                    break;
                case 1:
                    base.DrawingView.Cursor = Cursors.Hand;                    
                    break;
                case 2:
                    base.DrawingView.Cursor = Cursors.Help;                    
                    break;
            }
            return element;
        }

        protected override void createLink()
        {
            int srcId;
            int destId;
            int result = this.canApplyAction(base.DestNode, out srcId, out destId);
            switch (result)
            {
                // Answers other than 1 or 2 create nothing and show no menu.
                case 1:
                    ((LBDiagram)base.Diagram).Model.addLink(0, srcId, destId);
                    return;
                case 2:
                    int descr = 0;
                    // descr becomes 1 only when the destination is a Node shape and the drop point
                    // lies in its footer area; the menu passes it on to the model's buildMenu.
                    if ((base.DestNode.Kind == "Node") && ((LBNodeShape)base.DestNode).IsFooterArea(base.DestPoint))
                    {
                        descr = 1;
                    }
                    ((LBDiagramView)base.DrawingView).ShowMenu(base.DestPoint, new LBMenuContext("createlink", descr));
                    return;
            }
        }

        private int canApplyAction(IDElement otherNode, out int srcId, out int destId)
        {

            // OutgoingLink sets the direction: when it is true, the start node is the source and
            // the element under the pointer is the destination; otherwise they swap. An element
            // that is not an ILBElement, including a null hit, gives an id of -1.
            ILBElement element = base.OutgoingLink ? (base.SourceNode as ILBElement) : (otherNode as ILBElement);
            ILBElement element2 = base.OutgoingLink ? (otherNode as ILBElement) : (base.SourceNode as ILBElement);
            srcId = (element != null) ? element.ModelId : -1;
            destId = (element2 != null) ? element2.ModelId : -1;
            return ((LBDiagram)base.Diagram).Model.canApplyAction(1, -1, srcId, destId);
        }
    }
}
