/*
 * Draws a delegate as a diagram node. The constructor stacks a hidden blank placeholder, a
 * meta-attribute box, a centered delegate mark, the stereotype and the name label in the default
 * container. A type-parameter label is built lazily by updateTParamShape, which doSpecificUpdate
 * calls on every refresh. It lives in its own perimeter container and is removed again when the
 * element has no generic parameter text. Name edits go through DelegateShapeInplace, which issues
 * an undoable command. Type-parameter edits are reachable only through getShapeInplace, and only
 * while that label exists.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes {
    public class DelegateShape : NamedStereoTopShape {
        private MultiTextShape metaAttributeBox;
        private IShapeInplace myTParamInplace;
        private TextShape myTParamShape;
        private SimpleLayoutableShapeContainer myTParamShapeContainer;
        private BlankShape blankShape;
        private TextShape delegateMark;

        /// <summary>
        /// The blank shape is added hidden and only becomes visible while a type-parameter label
        /// exists (see updateTParamShape). The mark text wraps a localized resource string in
        /// "&lt;&lt;" and "&gt;&gt;".
        /// </summary>
        public DelegateShape(Reference reference, IDiagramElement parent) : base(reference, parent, "$property.common.class_stereotype_editor", false) {
            blankShape = new BlankShape(null);
            blankShape.Style = StyleFactory.Instance.createInnerNodeStyle();
            DefaultContainer.add(blankShape);
            initMetaAttributeBox();

            delegateMark = new TextShape();
            delegateMark.UsePreferredHeightAsMinimum = true;
            delegateMark.Alignment = StringAlignment.Center;
            delegateMark.LeftTextMargin = 3;
            delegateMark.RightTextMargin = 3;
            delegateMark.Style = new SpecificMarkStyle();
            delegateMark.Text = "<<" + ResourcesAccess.ResManager.CallerResourceProvider().GetString("DelegateShape.DelegateMark") + ">>";
            DefaultContainer.add(delegateMark);
            DefaultContainer.add(StereotypeShape);
            DefaultContainer.add(NameLabelShape);
            NameInplace = new DelegateShapeInplace(this, NameLabelShape);
        }

        protected override bool AllowRoundCorners {
            get { return true; }
        }

        public override IShapeInplace getShapeInplace(Point p) {
            IShapeInplace ret = base.getShapeInplace(p);
            // The base hit test has priority, so the type-parameter editor is returned only when
            // no base editor claims the point. Checking myTParamShape for null keeps a leftover
            // myTParamInplace unreachable after the label has been removed.
            if (ret == null && myTParamShape != null && myTParamShape.containsPoint(p.X, p.Y, DrawingSurface.VisibleRequest.VISIBLE_REQUEST)) {
                ret = myTParamInplace;
            }
            return ret;
        }

        public override StringCollection getLabelCollection() {
            StringCollection ret = base.getLabelCollection();
            ret.Add(delegateMark.Text);
            return ret;
        }

        protected void updateTParamShape() {
            // ElementEntity must be a PropertyMap here, or the cast throws.
            String text = ((Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap)ElementEntity).getPropertyValue("$generic_parameters_text");
            if (text != null && text.Length > 0) {
                // The label, its editor and its container are created once and then reused; later
                // calls only replace the text.
                if (myTParamShape == null) {
                    this.myTParamShape = new TextShape();
                    myTParamShape.Style = new TemplateParameterStyle();
                    this.myTParamInplace = new Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.PropertyShapeInplace(this, myTParamShape, "TextField", "$generic_parameters_text");
                    this.blankShape.RefShape = myTParamShape;
                    this.myTParamShapeContainer = new Elrevia.Together.DrawingSurface.Shapes.Node.SimpleLayoutableShapeContainer(this, new FixedPerimeterLayout(), DrawingSurface.LCFlags.DEFAULT);
                    this.addShapeContainer(myTParamShapeContainer, true);
                    myTParamShapeContainer.add(myTParamShape, new PerimeterConstraints(16, 10, 10, -10));
                }
                myTParamShape.Text = text;
            } else {
                // A null or empty text tears down the container and label, and the next non-empty
                // text rebuilds them. myTParamInplace is left in place but is unreachable through
                // getShapeInplace.
                this.removeShapeContainer(myTParamShapeContainer);
                this.myTParamShapeContainer = null;
                this.myTParamShape = null;
            }
            // Keeps the placeholder visible exactly while the type-parameter label exists.
            this.blankShape.Visible = (this.myTParamShape != null);
        }

        protected override void doSpecificUpdate() {
            base.doSpecificUpdate();
            // Runs after the base update, so the type-parameter label follows the element's
            // current properties on every refresh.
            updateTParamShape();
            

            // The option is read on each update. When it is off, the box is emptied rather than
            // removed, and the null check covers overrides of initMetaAttributeBox that never
            // create it.
            bool metaAttributes = ViewmapUtil.getPropertyAsBool(Diagram.getOption("UML.ShowMetaAttributes"));
            if (metaAttributeBox != null) {
                metaAttributeBox.Text = metaAttributes ? ShapeUtils.getMetaAttributeList(this) : "";
            }
        }

        protected override string resolveNameLabelText() {
            return ElementReference.getPropertyValue("$inplace_string");
        }

        protected virtual void initMetaAttributeBox() {
            metaAttributeBox = new MultiTextShape();
            metaAttributeBox.UsePreferredHeightAsMinimum = true;
            metaAttributeBox.Alignment = StringAlignment.Near;
            metaAttributeBox.UseWholeWidth = true;
            DefaultContainer.add(metaAttributeBox);
        }

        protected class DelegateShapeInplace : Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace.PropertyShapeInplace{

            public DelegateShapeInplace(IDiagramElement diagel, TextShape shape): base(diagel, shape, null){
            }
            
            /// <summary>
            /// An undoable SetInplaceStringCommand runs when the displayed text was empty or
            /// differs from the new value. For example, "Foo" to "Foo" issues nothing, while "" to
            /// "" still issues a command.
            /// </summary>
            public override void OnEditFinished(string newValue) {
                String oldValue = Text;
                if (oldValue == null || oldValue.Length == 0 || !(oldValue.Equals(newValue))) {
                    CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new SetInplaceStringCommand(Reference, newValue));
                }
            }
            public override string Text {
                get {
                    // The old value is whatever the label currently shows, not a value re-read
                    // from the model.
                    return ((TextShape)this.Shape).Text;
                }
            }
        }

    }
}
