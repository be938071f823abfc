/*
 * Draws a send-signal action as a signal-send figure whose stacked text holds a partition-name
 * line, the stereotype and the name label. Pins with the metaclass InputPin20, OutputPin20 or
 * ValuePin20 go into a separate pin container, are placed relative to the shape's location and are
 * removed from there first. All other children fall through to the base container logic. As on
 * other activity shapes, selection highlights the associated partition names and keeps the
 * returned ids so that deselecting removes them.
 */
using Elrevia.Together.UMLDiagrams20.DiagramActivity.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Figure;
using System.Collections.Generic;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class SendSignalActionShape20 : LayoutableContainerTopShape
    {
        private LayoutableShapeContainer myPinContainer;

        public SendSignalActionShape20(Reference reference, IDiagramElement parent) : base(reference, parent)
        {
            // Activate pin Container
            myPinContainer = new SimpleLayoutableShapeContainer(this, null, (Elrevia.Together.DrawingSurface.LCFlags.DIMCHANGE | Elrevia.Together.DrawingSurface.LCFlags.POSCHANGE | Elrevia.Together.DrawingSurface.LCFlags.VISCHANGE | Elrevia.Together.DrawingSurface.LCFlags.ADD | Elrevia.Together.DrawingSurface.LCFlags.REMOVE));
            addShapeContainer(myPinContainer);
            // Ties the pin container to this shape, so it holds the pin diagram elements added
            // below.
            registerDiagramElementContainer(this, myPinContainer);

            myPartitionShape = new MultiTextShape();
            myPartitionShape.Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createStereotypeStyle();
            myPartitionShape.Alignment = StringAlignment.Center;
            myPartitionShape.WordWrap = true;

            DefaultContainer.add(myPartitionShape);
            DefaultContainer.add(StereotypeShape);
            DefaultContainer.add(NameLabelShape);
        }

        protected override AbstractFigure createFigure()
        {
            return new SignalSendFigure();
        }

        #region Partition name rendering
        private MultiTextShape myPartitionShape;
        private List<int> myPartitionIds = new List<int>();

        protected override void doSpecificUpdate()
        {
            var diagram = ActivityUtils.Diagram;
            // The partition line is rebuilt on every update, so it tracks changes in partition
            // membership.
            myPartitionShape.Text = diagram.BuildAssociatedPartitionsText(this);
        }

        public override Point getChildOffset(Reference child)
        {
            Point offset = Point.Empty;
            string metaclass = child.getUniqueName().getMetaclass();
            // Pin metaclasses are offset by the shape's own location; every other child uses the
            // base offset.
            if ("OutputPin20".Equals(metaclass) || "InputPin20".Equals(metaclass) || "ValuePin20".Equals(metaclass))
            {
                offset = Location;
            }
            else
            {
                offset = base.getChildOffset(child);
            }

            return offset;
        }

        public override bool addDiagramElement(IDiagramElement diagElem)
        {
            bool added = false;
            string metaclass = diagElem.getMetaclass();
            // Pins always go into the pin container and report success; other metaclasses follow
            // the base rules.
            if ("OutputPin20".Equals(metaclass) || "InputPin20".Equals(metaclass) || "ValuePin20".Equals(metaclass))
            {
                myPinContainer.add(diagElem);
                added = true;
            }
            else
            {
                added = base.addDiagramElement(diagElem);
            }

            return added;
        }

        public override bool removeDiagramElement(IDiagramElement diagElem)
        {
            bool removed = false;
            string metaclass = diagElem.getMetaclass();
            if ("OutputPin20".Equals(metaclass) || "InputPin20".Equals(metaclass) || "ValuePin20".Equals(metaclass))
            {
                removed = myPinContainer.remove(diagElem);
            }
            // The base removal also runs when a pin is not found in the pin container, so a pin
            // held elsewhere is still removed.
            if (!removed)
            {
                removed = base.removeDiagramElement(diagElem);
            }
            return removed;
        }

        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);

            var diagram = ActivityUtils.Diagram;
            if (selected)
            {
                var model = ActivityUtils.Model;
                // The returned ids replace the stored list for the next deselect.
                myPartitionIds = diagram.AddPartitionNameHighlighting(model.FindAssociatedPartitionsReferences(ElementReference), Diagram);
            }
            else
            {
                diagram.RemovePartitionNameHighlighting(myPartitionIds, Diagram);
            }
        }
        #endregion
    }
}
