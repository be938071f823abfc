/*
 * Draws an enumeration as a compartment container node. It stacks a meta-attribute box, a centered
 * enumeration mark, the stereotype, the name label and one value compartment. The compartment is
 * registered under the key "rc:EnumValue" and starts hidden with AutoVisible set. Each refresh
 * fills or empties the meta-attribute box from a diagram option. The comparer chosen for the
 * compartment depends on the element's language property.
 */
using System.Text;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.DrawingSurface;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Comparers;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.ShapeLayout;
using Elrevia.Together.DrawingSurface.Shapes;
using Elrevia.Together.UMLDiagrams1x.DiagramClass.Utils;

using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;

namespace Elrevia.Together.DiagramClass.Diagram.Shapes {
    public class EnumerationShape : CompartmentContainerTopShape {
        private MultiTextShape metaAttributeBox;
        private TextShape enumMark;

        public EnumerationShape(Reference reference, IDiagramElement parent) : base(reference, parent, "$property.common.class_stereotype_editor") {
            initMetaAttributeBox();

            enumMark = new TextShape();
            enumMark.UsePreferredHeightAsMinimum = true;
            enumMark.Alignment = StringAlignment.Center;
            enumMark.LeftTextMargin = 3;
            enumMark.RightTextMargin = 3;
            enumMark.Style = new SpecificMarkStyle();
            enumMark.Text = "<<" + ResourcesAccess.ResManager.CallerResourceProvider().GetString("EnumerationShape.EnumMark") + ">>";

            // "EnumValue" names the kind of child this compartment holds. Its action handle
            // invokes "$create_enumvalue" and shows the shared add-to-compartment image.
            CompartmentShape enumConstantCompartment = new CompartmentShape(this, "EnumValue");
            enumConstantCompartment.Header.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("EnumerationShape.Values");
            enumConstantCompartment.Visible = false;
            enumConstantCompartment.AutoVisible = true;
            enumConstantCompartment.setActionHandle("$create_enumvalue", CompartmentContainerTopShape.GetAddToCompImage());

            DefaultContainer.add(enumMark);
            DefaultContainer.add(StereotypeShape);
            DefaultContainer.add(NameLabelShape);
            DefaultContainer.add(enumConstantCompartment);
            // The registration key is built as "rc:" plus the same kind name used for the
            // compartment.
            registerCompartment(enumConstantCompartment, "rc:" + "EnumValue");
        }

        protected override bool AllowRoundCorners {
            get { return true; }
        }

        protected override void doSpecificUpdate() {
            base.doSpecificUpdate();
            // When the option is off, the box is set to an empty string rather than removed. The
            // null check covers overrides of initMetaAttributeBox that skip creating the box.
            bool metaAttributes = ViewmapUtil.getPropertyAsBool(Diagram.getOption("UML.ShowMetaAttributes"));
            if (metaAttributeBox != null) {
                metaAttributeBox.Text = metaAttributes ? ShapeUtils.getMetaAttributeList(this) : "";
            }
        }

        protected override string resolveNameLabelText() {
            // Unlike the delegate shape, the label shows an alias or fully qualified name rather
            // than the "$inplace_string" property.
            return InplaceUtils.getAliasOrFQNameText(this);
        }

        public override StringCollection getLabelCollection() {
            StringCollection ret = base.getLabelCollection();
            ret.Add(enumMark.Text);
            return ret;
        }

        protected override IComparer getCompartmentComparer(CompartmentShape shape) {
            // Only a language value exactly equal to "cpp" sorts values by name. Any other value,
            // including null, keeps position order; for example "csharp" uses PositionComparer.
            if (ElementEntity.getPropertyValue("$language") == "cpp") {
                return NameComparer.Instance;
            }
            return Comparers.PositionComparer.Instance;
        }

        protected virtual void initMetaAttributeBox() {
            metaAttributeBox = new MultiTextShape();
            metaAttributeBox.UsePreferredHeightAsMinimum = true;
            metaAttributeBox.Alignment = StringAlignment.Near;
            metaAttributeBox.UseWholeWidth = true;
            metaAttributeBox.LeftTextMargin = 3;
            metaAttributeBox.RightTextMargin = 3;
            DefaultContainer.add(metaAttributeBox);
        }

    }
}
