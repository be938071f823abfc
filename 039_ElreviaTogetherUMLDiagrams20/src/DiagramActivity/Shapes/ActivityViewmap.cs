/*
 * Viewmap for activity elements that builds ActivityShape20 as the top shape and hands child
 * addition and removal to it. Children get the "Top" view only inside a "Top" parent, and
 * otherwise "Nothing". Removing a partition forces the parent to be rebuilt, and a modify forces a
 * rebuild when the shape's notation no longer matches the reference.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Viewmap;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class ActivityViewmap : MutableNodeViewmap
    {
        public ActivityViewmap()
        {
        }

        public override string getChildShapeView(IDiagramElement parent, Reference reference)
        {
            if ("Top" == parent.ShapeView)
                return "Top";
            else
                return "Nothing";
        }

        protected override IDiagramElement createTopShape(Reference reference, IDiagramElement parent)
        {
            return new ActivityShape20(reference, parent);
        }

        public override bool addChildElement(IDiagramElement parent, IDiagramElement child)
        {
            // The cast assumes the parent was built by createTopShape.
            return ((ActivityShape20)parent).addDiagramElement(child);
        }

        public override bool removeChildElement(IDiagramElement parent, IDiagramElement child)
        {
            return ((ActivityShape20)parent).removeDiagramElement(child);
        }

        public override bool doesParentHaveToBeRebuiltOnChildRemove(IDiagramElement parent, IDiagramElement child)
        {
            String oMetaclass = ((Element)child.ElementEntity).getUniqueName().getMetaclass();
            // Partitions shape the parent's layout, so removing one rebuilds the parent instead of
            // only removing the child.
            return "ActivityPartition" == oMetaclass;
        }

        public override bool doesElementHaveToBeRebuiltOnModify(IDiagramElement diagel)
        {
            bool doesHaveToBeRebuilt = base.doesElementHaveToBeRebuiltOnModify(diagel);
            if (!doesHaveToBeRebuilt)
            {
                bool activityHasFrameNotation = !((ActivityShape20)diagel).UseFrameNotation;
                bool refHasNoteNotation = ((PropertyMap)diagel.ElementReference).hasProperty("$annotation_view");
                // The XOR is true when the shape's notation disagrees with the reference: a shape
                // built in frame notation whose reference now has "$annotation_view" gives false
                // XOR true, so it is rebuilt.
                doesHaveToBeRebuilt = activityHasFrameNotation ^ refHasNoteNotation;
            }
            return doesHaveToBeRebuilt;
        }
    }
}
