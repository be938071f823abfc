using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    /// <summary>
    /// Diagram link shape for the Supports relationship.
    /// </summary>
    public class SupportsLinkShape : DiagramLinkShape
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SupportsLinkShape"/> class.
        /// </summary>
        /// <param name="reference">The reference.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="source">The source.</param>
        /// <param name="dest">The dest.</param>
        public SupportsLinkShape(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest)
            : base(reference, parent, source, dest)
        {
        }
    }
}
