/*
 * Adapts a diagram drawing to the selection framework: the context serves as its own selection,
 * enabling or disabling flips the drawing's selection flag, and selected ids come from the
 * drawing's selection.
 */
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Selection;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.Diagram.Core
{
    internal class DiagramSelectionContext : AbstractSelectionContext, ISelection
    {        
        private IDiagramDrawing myDiagram;

        internal DiagramSelectionContext( IDiagramDrawing diagram )
        {
            myDiagram = diagram;
        }

        public override ISelection Selection
        {
            get { return this; }
        }

        public override void EnableSelection()
        {
            myDiagram.DiagramSelection.SelectionEnabled = true;
        }

        public override void DisableSelection()
        {
            myDiagram.DiagramSelection.SelectionEnabled = false;
        }

        public IIdCollection SelectedElementIds
        {
            get
            {
                // With nothing selected, the result holds only the diagram's own ID, so an empty
                // selection reads as the diagram itself.
                var result = (myDiagram.DiagramSelection.SelectedCount == 0)
                    ? new IdCollection(this.myDiagram.DiagramReference.getUniqueName().getID())
                    : ((IIdCollection)myDiagram.DiagramSelection.SelectedIds);
                return result;
            }
        }
    }
}
