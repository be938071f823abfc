/*
 * Maps an activity partition model element to its diagram shape and passes child elements through
 * to that shape. A partition marked with the "$annotation_view" property gets no top shape, and
 * child views inherit "Top" only from a "Top" parent.
 */
using Elrevia.Together.UMLDiagrams20.DiagramActivity.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class ActivityPartitionViewmap : MutableNodeViewmap
    {
        public ActivityPartitionViewmap() : base() { }

        /// <summary>
        /// A parent whose ShapeView is "Top" gives its children the "Top" view; any other parent
        /// view, including null, gives "Nothing".
        /// </summary>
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
            IDiagramElement topShape = null;
            Reference parentRef = ActivityUtils.Model.GetParentActivityReference(reference);
            bool isAnnotationActivity = reference.hasProperty("$annotation_view");
            // Annotation references get null here, so no partition shape is built for them.
            if (!isAnnotationActivity)
            {
                topShape = new PartitionShape20(reference, parent);
            }
            return topShape;
        }

        /// <summary>
        /// Assumes the parent was built by createTopShape; any other parent type throws
        /// InvalidCastException at the cast.
        /// </summary>
        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((PartitionShape20)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((PartitionShape20)parent).removeDiagramElement(child);
        }
    }
}
