/*
 * Shows the in-place editor for a diagram element when the mouse is released, at a point given
 * beforehand through setData. The factory hands out a new tool on each request.
 */
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Tools;
using Elrevia.Together.InternalAPI.Diagram;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
    public class InvokeInplaceTool : BaseTool {
        private IDiagramElement myDiagramElement;
        private IDiagramView myDiagramView;
        private Point myPoint = Point.Empty;

        public InvokeInplaceTool() {
        }
        /// <summary>
        /// Expects the view, the element and a boxed Point in that order; the first two become null
        /// if of another type, while the cast of the third throws.
        /// </summary>
        public override void setData(params object[] data) {
            myDiagramView = data[0] as IDiagramView;
            myDiagramElement = data[1] as IDiagramElement;
            myPoint = (Point) (data[2]);
        }
        public override void MouseUp(MouseEventArgs evt) {
            base.MouseUp(evt);
            DiagramDrawingManagerAccess.Manager.InplaceEditorManager.ShowInplaceEditor(
                myDiagramView, myDiagramElement, myPoint);
        }

        /// <summary>
        /// Let subclasses read what setData stored.
        /// </summary>
        protected IDiagramElement DiagramElement { get { return myDiagramElement; } }
        protected IDiagramView DiagramView { get { return myDiagramView; } }
        protected Point UpPoint { get { return myPoint; } }
    }

    public class DefaultInvokeInplaceToolFactory : IToolFactory {
        internal DefaultInvokeInplaceToolFactory() {
        }

        #region IToolFactory Members
        public ITool createTool() {
            return new InvokeInplaceTool();
        }
        #endregion
    }
}
