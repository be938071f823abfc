/*
 * Maps component model elements to diagram views. A top-level element gets a ComponentShape, and
 * nested children are added to and removed from that shape.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    public class ComponentViewmap : MutableNodeViewmap
    {
        #region constructors

        public ComponentViewmap()
        {
        }

        #endregion

        #region overridden methods

        override public string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            // Children of a "Top" view are shown as "Top" too; under any other view they get
            // "Nothing".
            if ("Top" == parent.ShapeView)
            {
                return "Top";
            }
            else
            {
                return "Nothing";
            }
        }

        override protected IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new ComponentShape(reference, parent);
        }
        #endregion

        #region overridden methods ShapeContainer

        override public bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The cast expects a parent made by createTopShape; any other parent type raises an
            // invalid cast.
            return ((ComponentShape)parent).addDiagramElement(child);
        }

        override public bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((ComponentShape)parent).removeDiagramElement(child);
        }
        #endregion
    }
}
