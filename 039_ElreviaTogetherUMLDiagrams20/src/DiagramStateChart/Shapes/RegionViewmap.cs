/*
 * Maps Region20 elements to RegionShape20 and passes child adds and removes straight to that
 * shape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Shapes
{
    /// <summary>
    /// A Viewmap for class Region.
    /// </summary>
    public class RegionViewmap : MutableNodeViewmap
    {
        /// <summary>
        /// becomes called by the framework to determine the view of a child diagel
        /// </summary>
        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            // Children take the Top view only when the region itself is shown as Top; any other
            // parent view hides them with Nothing.
            if ("Top" == parent.ShapeView)
            {
                return "Top";
            }
            return "Nothing";
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new RegionShape20(reference, parent);
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The parent is cast to RegionShape20, so this viewmap assumes its elements were
            // created by createTopShape; the shape's return value reports whether the child was
            // taken.
            return ((RegionShape20)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((RegionShape20)parent).removeDiagramElement(child);
        }
    }
}
