/*
 * Resizes a diagram node through a resize handle. Each mouse event is grid-snapped and passed
 * first to the base tool and then to the handle's own tool. On mouse up, if the handle reports a
 * size change, doResize runs a DiagramBatch through Diagram.execute; the batch marks the handle's
 * owner node as user-sized and applies the handle's new bounds.
 */
using System.Windows.Forms;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;

namespace Elrevia.Together.Diagram.Tools
{
	public class ResizeTool : BaseTool
	{
		protected IResizeHandle myHandle;
		protected IDNode myDiagramNode;

		public ResizeTool()
		{
		}

		protected IDDrawing Diagram 
		{
			get 
			{
				return (this.DrawingView as IDView).Diagram;
			}
		}

		public override void setData(params object[] data)
		{
			myHandle = data[0] as IResizeHandle;
			myDiagramNode = data[1] as IDNode;
            // The handle's tool draws into this tool's view.
            myHandle.Tool.DrawingView = this.DrawingView;
		}

		public override void MouseDown(MouseEventArgs evt)
		{
			MouseEventArgs copy = getGridSnappedMouseEvent(evt);
			
			base.MouseDown(copy);
			myHandle.Tool.MouseDown(copy);
		}

		public override void MouseDrag(MouseEventArgs evt)
		{
			MouseEventArgs copy = getGridSnappedMouseEvent(evt);
			
			base.MouseDrag(copy);
			myHandle.Tool.MouseDrag(copy);
		}

		public override void MouseUp(MouseEventArgs evt)
		{
			MouseEventArgs copy = getGridSnappedMouseEvent(evt);
			base.MouseUp(copy);
			myHandle.Tool.MouseUp(copy);
			
			if(myHandle.SizeChanged)
			{
				doResize();
			}
		}

        protected virtual void doResize()
        {
            this.Diagram.execute(new DiagramBatch(DoResizeHandler), null);
        }

        private void DoResizeHandler(params object[] data)
        {
			// If the owner is not an IDNode, the bounds still change but UserSize is not set.
			IDNode dn = ((IHandle)myHandle).Owner as IDNode;
			if(dn != null)
			{
				((IShape)dn).UserSize = true;
			}
            myHandle.setNewBounds();
        }
	}
}
