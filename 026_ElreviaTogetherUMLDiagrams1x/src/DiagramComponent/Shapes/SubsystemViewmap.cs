/*
 * Maps subsystem model elements to diagram views. A top-level element gets a SubsystemShape, which
 * then holds and releases nested child elements.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramComponent.Shapes
{
    public class SubsystemViewmap : MutableNodeViewmap
    {
        #region constructors

        public SubsystemViewmap()
        {
        }

        #endregion

        #region overridden methods

        override public string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            // A "Top" parent view passes "Top" to its children; every other parent view yields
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
            return new SubsystemShape(reference, parent);
        }
        #endregion

        #region overridden methods ShapeContainer

        override public bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The cast expects a parent made by createTopShape; a parent of another type raises an
            // invalid cast.
            return ((SubsystemShape)parent).addDiagramElement(child);
        }

        override public bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((SubsystemShape)parent).removeDiagramElement(child);
        }
        #endregion
    }
}
