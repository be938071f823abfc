/*
 * Opens, closes, creates and looks up diagrams by ReferenceCollection, and reports the active
 * diagram and its view. getDiagrams takes its scope as an int, the type of the DiagramScope
 * constants. Tools are reached through Facilities, whose getTool takes a tool type string.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface;
using System.Collections;

namespace Elrevia.Together.Diagram.Basics.Diagram {
    /// <summary>
    /// Note that this is a convenience interface; the preferred methods are those in a Facilities object.
    /// </summary>
    public interface IDiagramDrawingManager {
        bool showElementOnDiagram(Element element,bool inCenter);
        
        IDiagramDrawing getDiagram(ReferenceCollection refColl);
        IDiagramView getDiagramView(ReferenceCollection refColl);
        
        IDiagramDrawing openDiagram(ReferenceCollection refColl);
        void closeDiagram(ReferenceCollection refColl);
        void closeAllDiagrams();

        IDiagramDrawing ActiveDiagram {
            get;
        }

        IDiagramView ActiveDiagramView {
            get;
        }

        IDiagramDrawing[] getDiagrams(int scope);

        ICollection ActivatedDiagrams {
            get;
        }

        IDiagramFacilities Facilities {
            get;
        }

        // diagram inplace editor controll
        IInplaceEditorManager InplaceEditorManager {
            get;
        }

        /// <summary>
        /// Looks up a diagram element by integer id on the manager, whereas
        /// IDiagramDrawing.getDiagramElement is asked of a single diagram.
        /// </summary>
        IDiagramElement findElementById(int refId);
        
        void rebuildDiagram(IDiagramDrawing diagram);
        
        IDiagramDrawing createDiagram(ReferenceCollection refColl);
    }
}
