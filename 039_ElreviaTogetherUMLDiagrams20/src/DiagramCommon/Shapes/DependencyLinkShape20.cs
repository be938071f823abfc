/*
 * Draws a dependency link with an arrow at its destination end and a custom border style taken
 * from the shared style factory.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Shapes
{
    public class DependencyLinkShape20 : DiagramLinkShape
    {
        public DependencyLinkShape20(Reference reference, IDiagramElement parent, IDiagramElement source, IDiagramElement dest) : 
                base(reference, parent, source, dest)
        {
            // Set once at construction; nothing here reads model properties to change it.
            setEndDecoration("pointer_arrow");
        }

        protected override ShapeStyle createStyle()
        {
            return StyleFactory.Instance.createCustomBorderStyle();
        }
    }
}
