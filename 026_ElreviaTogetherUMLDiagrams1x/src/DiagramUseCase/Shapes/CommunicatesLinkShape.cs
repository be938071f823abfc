/*
 * Declares a link shape type that takes all of its behavior from DiagramLinkShape and adds no
 * members of its own.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramUseCase.Shapes {
    
    public class CommunicatesLinkShape : DiagramLinkShape {
        /// <summary>
        /// Passes the reference, parent, source and destination unchanged to the base constructor,
        /// doing no work of its own.
        /// </summary>
        public CommunicatesLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) : base(reference, parent, source, dest) {
        }
    }
}
