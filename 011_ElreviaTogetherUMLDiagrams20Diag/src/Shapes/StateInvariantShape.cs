/*
 * Draws a state invariant as a rounded box holding one scrollable multiline label, edited in place
 * by the nested StateInvariantInplace. The _invariant_kind property picks the stored text. For
 * "oclExpression" the label shows _constraint_text inside braces and edits write _constraint_text;
 * otherwise the label shows and edits write constraintText. doSpecificUpdate refreshes the figure,
 * style state and label text on each update, while the inplace editor reads the model directly
 * rather than the label.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Shapes.Figure;
using Elrevia.Together.OpenAPI3.Model.Elements;
using System;
using System.Drawing;
using System.Text;
using System.Collections.Specialized;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes
{
    public class StateInvariantShape : TopShape
    {
        const String OCL_State = "OCL_State";
        const String OCL_State_With_Errors = "OCL_State_With_Errors";
        const String Region_State = "Region_State";

        public StateInvariantShape(Elrevia.Together.OpenAPI3.Model.Elements.Reference reference, IDiagramElement parent)
            : base(reference, parent)
        {
            MinimumSize = new System.Drawing.Size(30, 18);
            PreferredSize = new System.Drawing.Size(50, 18);

            // The label sits in a scrollable container that takes the default container's extra
            // space, and the inplace editor is bound to this label.
            label = new MultiTextShape();
            ((Shape)label).Style = Elrevia.Together.DrawingSurface.Shapes.StyleFactory.Instance.createNameStyle();

            scroll = new ScrollableShape();
            scroll.ContentContainer.add((IShape)label);

            DefaultContainer.Insets = new Elrevia.Together.DrawingSurface.Insets(0, 5, 0, 5);
            DefaultContainer.add(scroll, Elrevia.Together.DrawingSurface.ShapeLayout.StackLayout.Constraints.USEEXTRASPACE);

            myLabelInplace = new StateInvariantInplace(this, label);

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
        /// Every point of the shape opens the same label editor.
        /// </summary>
        public override IShapeInplace getShapeInplace(Point p)
        {
            return myLabelInplace;
        }


        protected override AbstractFigure createFigure()
        {
            // Returns a field set by its initializer. C# runs field initializers before the base
            // constructor, so the figure already exists if this is called during base
            // construction.
            return myRoundRectFigure;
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
            base.doSpecificUpdate();
            Color cur = Style.BackgroundColor;
            GeomFigure = myRoundRectFigure;

            // Whatever state was applied earlier, the two OCL states are removed and Region_State
            // is fixed. Every invariant is therefore styled as a region state, regardless of its
            // kind.
            Style.cancelState(OCL_State_With_Errors);
            Style.cancelState(OCL_State);
            Style.fixState(Region_State);

            myLabelInplace.Type = "TextField";
            // Recomputed on each update so that model edits reach the label.
            label.Text = resolveLabelText();
        }

        private string resolveLabelText()
        {
            String kind = ((PropertyMap)ElementEntity).getPropertyValue("_invariant_kind");

            bool oclExpression = "oclExpression".Equals(kind);

            //OCL constraint
            if (oclExpression)
            {
                // An OCL constraint is shown in braces; a missing _constraint_text appends
                // nothing, giving "{}".
                StringBuilder sb = new StringBuilder();
                sb.Append("{");
                String res = ((PropertyMap)ElementEntity).getPropertyValue("_constraint_text");
                sb.Append(res);
                sb.Append("}");
                return sb.ToString();
            }

            //Natural language constraint
            String restxt = ((PropertyMap)ElementEntity).getPropertyValue("constraintText");
            // Natural-language text is shown as stored, quotes included, and may be null.
            return restxt;
        }

        public override StringCollection getLabelCollection()
        {
            StringCollection coll = base.getLabelCollection();
            // Adds the current label text to the labels from the base shape.
            coll.Add(label.Text);
            return coll;
        }

        protected override void OnSelected(bool selected)
        {
            base.OnSelected(selected);
            // The scroll bar is visible only while the shape is selected.
            scroll.ShowScroll = selected;
        }

        private MultiTextShape label;
        private IShapeInplace myLabelInplace;


        private ScrollableShape scroll;

        private AbstractFigure myRectFigure = new RectangleFigure();
        private AbstractFigure myRoundRectFigure = new RoundRectFigure(10, 10);

        //Inplace editor for the constraints
        private class StateInvariantInplace : PropertyShapeInplace
        {
            internal StateInvariantInplace(IDiagramElement diagel, INodeShape shape)
                : base(diagel, shape, null)
            { }

            public override void OnEditFinished(String newValue)
            {
                string text = Text;
                // Writes only when the editor's starting text was null or empty, or the value
                // changed. The write goes to the property chosen by the same kind test that Text
                // uses.
                if (text == null || text.Length == 0 || !text.Equals(newValue))
                {
                    String kind = ((PropertyMap)base.Element.ElementEntity).getPropertyValue("_invariant_kind");

                    bool oclExpression = "oclExpression".Equals(kind);

                    if (oclExpression)
                    {
                        InplaceUtils.setPropertyValue(base.Element.ElementReference, "_constraint_text", newValue);
                    }
                    else
                    {
                        InplaceUtils.setPropertyValue(base.Element.ElementReference, "constraintText", newValue);
                    }
                }
            }

            public override string Text
            {
                get
                {
                    String kind = ((PropertyMap)base.Element.ElementEntity).getPropertyValue("_invariant_kind");

                    bool oclExpression = "oclExpression".Equals(kind);

                    if (oclExpression)
                    {
                        String res = ((PropertyMap)base.Element.ElementEntity).getPropertyValue("_constraint_text");
                        return res;
                    }

                    // The editor starts from the stored constraintText with single quotes trimmed
                    // from both ends, so "'x > 0'" opens as "x > 0". Leaving it unchanged skips
                    // the write and the quoted value stays. Any change is saved as typed, without
                    // the quotes. OCL text starts raw, without the braces the label adds.
                    String inres = ((PropertyMap)base.Element.ElementEntity).getPropertyValue("constraintText");
                    if (inres == null)
                    {
                        return null;
                    }
                    return inres.Trim('\'');
                }
            }
        }
    }
}
