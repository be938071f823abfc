/*
 * Maps action execution specification elements to ActionExecutionSpecificationShape instances and
 * decides which view a child gets.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class ActionExecutionSpecificationViewmap : MutableNodeViewmap
    {
        public ActionExecutionSpecificationViewmap()
        {
        }

        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            // A child is shown as Top only when its parent's view is Top; a parent in any other
            // view, whatever the string, gives the child Nothing.
            if (parent.ShapeView == "Top")
            {
                return "Top";
            }
            return "Nothing";
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new ActionExecutionSpecificationShape(reference, parent);
        }
    }
}
