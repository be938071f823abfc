/*
 * Sets or clears the Highlighted flag of diagram elements and repaints the view. addHighlight and
 * removeHighlight raise a STYLE change only when the flag actually changes, but repaint whenever a
 * view is given; highlightNode moves the highlight from destNode to node.
 */
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.InternalAPI.Diagram;

namespace Elrevia.Together.Diagram.Basics.Diagram.Tools {
    public class HighlightUtil {
        public static void addHighlight(IDiagramView diagram, IDiagramElement node) {
            if ((node != null) && (!node.Highlighted)) {
                node.Highlighted = true;
                node.changed(EventCategory.STYLE);
            }
            if (diagram != null) {
                diagram.repaintImmediately();
            }
        }
        public static void removeHighlight(IDiagramView diagram, IDiagramElement node) {
            if ((node != null) && (node.Highlighted)) {
                node.Highlighted = false;
                node.changed(EventCategory.STYLE);
            }
            if (diagram != null) {
                diagram.repaintImmediately();
            }
        }

        public static void highlightNode(IDiagramView diagram,
                IDiagramElement node, IDiagramElement destNode) {
            // add node's highlight
            if (node != null) {
                // Elements are compared by Id; when they match nothing happens and the cursor is
                // untouched.
                if ((destNode == null) || !(node.Id == destNode.Id)) {
                    // A null view here leaves the single repaint to addHighlight.
                    removeHighlight(null, destNode);
                    addHighlight(diagram, node);
                    diagram.Cursor = Cursors.Cross;
                }
            }
            else {
                if (destNode != null) {
                    removeHighlight(diagram, destNode);
                }
            }
        }
    }
}
