/*
 * Maps a send-signal action to SendSignalActionShape20 and routes child adds and removes to that
 * shape, which places pins separately. Children inherit the "Top" view only from a "Top" parent
 * and otherwise get "Nothing".
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class SendSignalActionViewmap : MutableNodeViewmap
    {
        public SendSignalActionViewmap() : base() { }

        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            if ("Top" == parent.ShapeView)
            {
                return "Top";
            }
            else
            {
                return "Nothing";
            }
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new SendSignalActionShape20(reference, parent);
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The parent must be a SendSignalActionShape20, or the cast throws
            // InvalidCastException.
            return ((SendSignalActionShape20)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((SendSignalActionShape20)parent).removeDiagramElement(child);
        }
    }
}
