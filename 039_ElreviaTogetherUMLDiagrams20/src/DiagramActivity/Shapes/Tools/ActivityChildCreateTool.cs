/*
 * A node-creation tool that, while a new activity child is being placed, highlights candidate
 * partitions through ActivityHighlightUtil. The highlighting helper is built in setData, the arrow
 * keys and Space cycle the highlighted destination, and deactivation saves the ids that are
 * highlighted at that moment before clearing the highlighting. Those saved ids are then passed as
 * the "partition_references_ids" context parameter, so they are only set once deactivate has run.
 */
using Elrevia.Together.UMLDiagrams20.DiagramActivity.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Tools;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System.Collections;
using System.Windows.Forms;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes.Tools
{
    internal class ActivityChildCreateTool : BaseCreateNodeTool
    {
        private ActivityHighlightUtil myHighlightUtil;
        private IList myHighlightedIds;

        public override void setData(params object[] data)
        {
            base.setData(data);
            myHighlightUtil = new ActivityHighlightUtil((IDiagramView)DrawingView);
            // The highlighting helper is created here, so setData must run before any key or
            // parent-highlighting call uses it.
            myHighlightUtil.init(null);
        }

        /// <summary>
        /// Handles the pressed keys
        /// </summary>
        /// <param name="evt">The pressed key</param>
        public override bool KeyDown(KeyEventArgs evt)
        {
            // Right, Up and Space move to the next destination, and Left and Down move back. Both
            // cases consume the key, while any other key returns false.
            if (evt.KeyCode == Keys.Right || evt.KeyCode == Keys.Up || evt.KeyCode == Keys.Space)
            {
                myHighlightUtil.highlightNextDestination(true);
                return true;
            }
            else if (evt.KeyCode == Keys.Left || evt.KeyCode == Keys.Down)
            {
                myHighlightUtil.highlightNextDestination(false);
                return true;
            }

            return false;
        }

        public override void deactivate()
        {
            base.deactivate();
            // The highlighted ids must be read before removeHighlighting runs, or the creation
            // context would receive ids that have already been cleared.
            myHighlightedIds = myHighlightUtil.getHighlightedIds();
            myHighlightUtil.removeHighlighting(true);
        }

        protected override void highlightOnParentFound(int x, int y)
        {
            // With no future parent, the helper still receives null and the default highlighting
            // also runs.
            if (FutureParent == null)
            {
                myHighlightUtil.highlightOnParentFound(x, y, FutureParent);
                base.highlightOnParentFound(x, y);
                return;
            }

            if ("Activity20" == FutureParent.getRegistrationClass())
            {
                DrawingView.Cursor = Cursors.Cross;
                myHighlightUtil.highlightOnParentFound(x, y, FutureParent);
            }
            else if ("ActivityPartition" == FutureParent.getRegistrationClass())
            {
                // Inside a partition, the highlighting is computed against the shape of the
                // enclosing activity, looked up by the ID of that activity's reference.
                Reference activityRef = ActivityUtils.Model.GetParentActivityReference(FutureParent.ElementReference);
                IDiagramElement activityShape = Diagram.getDiagramElement(activityRef.getUniqueName().getID());

                DrawingView.Cursor = Cursors.Cross;
                myHighlightUtil.highlightOnParentFound(x, y, activityShape);
            }
            else
            {
                base.highlightOnParentFound(x, y);
                return;
            }
        }

        protected override void addContextParameters(System.Collections.Hashtable htData)
        {
            // Null if deactivate has not yet run for this tool.
            htData["partition_references_ids"] = myHighlightedIds;
        }
    }
}
