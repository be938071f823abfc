/*
 * Draws a UML central buffer node as a round-cornered shape showing, from top to bottom: the
 * associated partition names, a fixed localized stereotype label, the user stereotypes, and the
 * name. The partition text is rebuilt from the model on every update. While the shape is selected,
 * the names of its associated partitions are highlighted. The ids returned when highlighting
 * starts are kept in myPartitionIds and passed back when the selection ends, so highlight removal
 * depends on that call order.
 */
using Elrevia.Together.UMLDiagrams20.DiagramActivity.Util;
using System.Drawing;
using System.Collections.Generic;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams20.DiagramActivity.Shapes
{
    public class CentralBufferShape20 : NamedStereoTopShape
    {
        private MultiTextShape myPartitionShape;
        /// <summary>
        /// Starts empty, so a deselect before any select removes nothing recorded.
        /// </summary>
        private List<int> myPartitionIds = new List<int>();

        public CentralBufferShape20(Reference reference, IDiagramElement parent) : base(reference, parent)
        {
            myPartitionShape = new MultiTextShape();
            myPartitionShape.Style = StyleFactory.Instance.createStereotypeStyle();
            myPartitionShape.Alignment = StringAlignment.Center;
            myPartitionShape.WordWrap = true;

            TextShape stereotypeShape = new TextShape();
            stereotypeShape.Style = StyleFactory.Instance.createStereotypeStyle();
            stereotypeShape.Alignment = StringAlignment.Center;

            // The stereotype text comes from the resource key "CentralBufferShape.Stereotype"
            // wrapped in guillemet-style angle brackets, and is set once at construction.
            stereotypeShape.Text = "<<" + ResourcesAccess.ResManager.CallerResourceProvider().GetString("CentralBufferShape.Stereotype") + ">>";

            this.DefaultContainer.add(myPartitionShape);
            this.DefaultContainer.add(stereotypeShape);
            this.DefaultContainer.add(StereotypeShape);
            this.DefaultContainer.add(NameLabelShape);
        }

        protected override bool AllowRoundCorners
        {
            get {return true;}
        }

        protected override void doSpecificUpdate()
        {
            myPartitionShape.Text = ActivityUtils.Diagram.BuildAssociatedPartitionsText(this);
        }

        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);
            if (selected)
            {
                // The returned ids replace the stored list, so only the latest selection's
                // highlights are tracked.
                myPartitionIds = ActivityUtils.Diagram.AddPartitionNameHighlighting(ActivityUtils.Model.FindAssociatedPartitionsReferences(this.ElementReference), Diagram);
            }
            else
            {
                ActivityUtils.Diagram.RemovePartitionNameHighlighting(myPartitionIds, Diagram);
            }
        }
    }
}
