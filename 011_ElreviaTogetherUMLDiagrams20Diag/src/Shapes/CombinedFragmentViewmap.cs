/*
 * Creates CombinedFragmentShape instances and routes child elements into them, placing fragments
 * that belong directly to an interaction on the diagram itself.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.ModuleManager.Basics;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class CombinedFragmentViewmap : MutableNodeViewmap
    {
        public CombinedFragmentViewmap()
        {
        }

        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            if (parent.ShapeView == "Top")
            {
                return "Top";
            }
            return "Nothing";
        }

        public override Reference resolveContainer(Reference reference, IDiagramDrawing diagram)
        {
            // When the parent reference's metaclass is SD20_Interaction, the diagram reference
            // becomes the container, so such a fragment is not nested inside an interaction shape;
            // any other parent uses the base resolution.
            if (reference.getParentReference().getUniqueName().getMetaclass().Equals("SD20_Interaction"))
            {
                return diagram.DiagramReference;
            }
            else
            {
                return base.resolveContainer(reference, diagram);
            }
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The parent must be a CombinedFragmentShape or the cast throws; the call lands in
            // NoLayoutShape.addDiagramElement, which always returns true.
            return ((CombinedFragmentShape)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((CombinedFragmentShape)parent).removeDiagramElement(child);
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new CombinedFragmentShape(reference, parent);
        }
    }
}
