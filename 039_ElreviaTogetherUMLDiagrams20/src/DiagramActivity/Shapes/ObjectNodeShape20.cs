/*
 * Draws an object node as a compartment container that stacks a partition-name line, the
 * stereotype, a bold, underlined name label and a slot compartment. On each update the partition
 * line is rebuilt from the diagram, and selection toggles highlighting of the associated partition
 * names. The ids returned when the shape is selected are kept so that deselecting removes the same
 * highlights.
 */
using Elrevia.Together.UMLDiagrams20.DiagramActivity.Util;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class ObjectNodeShape20 : CompartmentContainerTopShape
    {
        private CompartmentShape slotBox;

        public ObjectNodeShape20(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
            //initializations
            NameLabelShape.Style = new ISNameLabelStyle();
            slotBox = new CompartmentShape(this, "Slot20");
            slotBox.Header.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("InstanceSpecificationShape20.Slots");
            // The slot compartment starts hidden, and AutoVisible leaves its visibility to the
            // compartment itself, so an empty slot list takes no room.
            slotBox.Visible = false;
            slotBox.AutoVisible = true;

            //setup
            myPartitionShape = new MultiTextShape();
            myPartitionShape.Style = StyleFactory.Instance.createStereotypeStyle();
            myPartitionShape.Alignment = StringAlignment.Center;
            myPartitionShape.WordWrap = true;

            // The order of these add calls is the order in which the parts are placed in the
            // default container, with the partition text first.
            DefaultContainer.add(myPartitionShape);
            DefaultContainer.add(StereotypeShape);
            DefaultContainer.add(NameLabelShape);
            DefaultContainer.add(slotBox);

            // Registered under the same "Slot20" key passed to the CompartmentShape constructor.
            registerCompartment(slotBox, "Slot20");
        }

        #region Partition name rendering
        private MultiTextShape myPartitionShape;
        private List<int> myPartitionIds = new List<int>();

        protected override void doSpecificUpdate()
        {
            var diagram = ActivityUtils.Diagram;
            // Runs on each shape update, so the partition text follows changes in partition
            // membership without extra wiring.
            myPartitionShape.Text = diagram.BuildAssociatedPartitionsText(this);
        }

        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);

            var diagram = ActivityUtils.Diagram;
            if (selected)
            {
                var model = ActivityUtils.Model;
                // The returned ids replace the stored list, so the next deselect removes only
                // these highlights.
                myPartitionIds = diagram.AddPartitionNameHighlighting(model.FindAssociatedPartitionsReferences(ElementReference), Diagram);
            }
            else
            {
                diagram.RemovePartitionNameHighlighting(myPartitionIds, Diagram);
            }
        }
        #endregion

        #region Inner classes

        /// <summary>
        /// Name label style with a transparent background, bold underlined text, and no shadow or
        /// border.
        /// </summary>
        class ISNameLabelStyle : DynamicShapeStyle
        {
            static private Hashtable table;

            static ISNameLabelStyle()
            {
                // Capacity 6 with load factor 1 holds the five entries that follow without
                // rehashing. The table is static, so every instance of the style shares it.
                table = new Hashtable(6, 1);
                table[ShapeStyleProperties.BackColor] = Color.Transparent;
                table[ShapeStyleProperties.FontStyleBold] = true;
                table[ShapeStyleProperties.FontStyleUnderline] = true;
                table[ShapeStyleProperties.DrawShadow] = false;
                table[ShapeStyleProperties.DrawBorder] = false;
            }

            protected override Hashtable getInitialState()
            {
                // The same static table is returned to every instance.
                return table;
            }
        }
        #endregion
    }
}
