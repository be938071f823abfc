/*
 * Decides how children of a state are shown and passes their addition and removal to StateShape.
 * Under a parent in the "Top" view, deferred events and internal transitions get "Inner" and every
 * other metaclass gets "Top". Under any other parent view the answer is "Nothing".
 */
namespace Elrevia.Together.UMLDiagrams1x.DiagramStateChart.Shapes
{
    using Elrevia.Together.Diagram.Basics.Diagram;
    using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
    using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.ModuleManager.Basics;

    public class StateViewmap : MutableNodeViewmap
    {
        public override string getChildShapeView( IDiagramElement parent, Reference reference )
        {
            if ( "Top" == parent.ShapeView )
            {
                string retValue = "Top";

                UniqueName name = ( ( Element )reference.getEntity() ).getUniqueName();

                // The metaclass is taken from the element's unique name. For example, a child of
                // metaclass "Internal Transition" yields "Inner", and one of metaclass "State"
                // yields "Top".
                switch ( name.getMetaclass() )
                {
                    case "Deferred Event":
                    case "Internal Transition":
                        retValue = "Inner";
                        break;

                    default:
                        break;
                }
                return retValue;
            }
            else
                return "Nothing";

        }

        public override bool addChildElement( IDiagramElement parent, IDiagramElement child )
        {
            // The cast requires the parent to be a StateShape; a parent of any other type throws
            // InvalidCastException.
            return ( ( StateShape )parent ).addDiagramElement( child );
        }


        public override bool removeChildElement( IDiagramElement parent, IDiagramElement child )
        {
            // Has the same StateShape precondition as addChildElement.
            return ( ( StateShape )parent ).removeDiagramElement( child );
        }

        protected override IDiagramElement createTopShape( Reference reference, IDiagramElement parent )
        {
            return new StateShape( reference, parent );
        }
    }
}
