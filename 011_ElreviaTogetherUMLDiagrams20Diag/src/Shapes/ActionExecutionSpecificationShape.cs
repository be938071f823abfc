/*
 * Draws an action execution specification as a single editable text box. The label and its
 * in-place editor are both bound to the element's @actionText property. doSpecificUpdate copies
 * that property into the label, so model changes and in-place edits go through the same property.
 */
using System.Drawing;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Resources;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class ActionExecutionSpecificationShape : TopShape
    {
        private MultiTextShape label;
        private IShapeInplace myLabelInplace;

        public ActionExecutionSpecificationShape(Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
            // Minimum and preferred heights are both 18, so only the width can shrink, from its
            // preferred 50 down to 30.
            MinimumSize = new Size(30, 18);
            PreferredSize = new Size(50, 18);

            label = new MultiTextShape();
            label.Style = StyleFactory.Instance.createNameStyle();
            label.UsePreferredHeightAsMinimum = true;
            DefaultContainer.Insets = new Insets(0, 5, 0, 5);

            DefaultContainer.add(label, StackLayout.Constraints.USEEXTRASPACE);

            myLabelInplace = new PropertyShapeInplace(this, label, "TextArea", "@actionText");
            ContainsMoveOverHandles = false;
        }

        public override IShapeInplace BaseShapeInplace
        {
            get
            {
                return myLabelInplace;
            }
        }

        /// <summary>
        /// Returns the same editor whatever the point, so a click anywhere on the shape edits the
        /// text.
        /// </summary>
        public override IShapeInplace getShapeInplace(Point p)
        {
            return myLabelInplace;
        }

        public override int Level
        {
            get
            {
                return 9;
            }
        }

        protected override void doSpecificUpdate()
        {
            string text = ((PropertyMap)ElementEntity).getPropertyValue("@actionText");
            // A null @actionText leaves the label's previous text in place rather than clearing
            // it.
            if (text != null)
            {
                label.Text = text;
            }
        }
    }
}
