/*
 * Link-creation tool that starts from a dragged subnode: a plain click with no drag ends the tool
 * instead of finishing a link.
 */
using System.Windows.Forms;

using Elrevia.Together.Diagram;


namespace Branetec.Studio.LBVis
{
    class CreateLBLinkFromSubNodeTool : CreateLBLinkTool
    {
        public override void MouseUp(MouseEventArgs evt)
        {
            if (CreationStarted) // Drag and drop
            {
                if (!DragStarted) // click on the subnode
                {
                    deactivate();
                    return;
                }
            }
            base.MouseUp(evt);
        }
    }
}
