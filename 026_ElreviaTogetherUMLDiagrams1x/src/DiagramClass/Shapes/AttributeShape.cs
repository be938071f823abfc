/*
 * Draws a class attribute as an inner member row whose name can be edited in place, and underlines
 * the name whenever the element's "@Static" property is set.
 */
using System.Resources;
using System.Windows.Forms;

using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.DrawingSurface;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Shapes
{
  public class AttributeShape : Common.Diagram.Shapes.ExtendedInnerMemberWithInplaceAsNameShape
  {
    private AttributeShape(Reference reference, IDiagramElement parent, bool showStereotype)
      : base(reference, parent, showStereotype)
    {
    }
    public AttributeShape(Reference reference, IDiagramElement parent)
      : this(reference, parent, true)
    {
      // Built here rather than in the private constructor, once the base has created
      // NameLabelShape, so the in-place editor is bound to that label.
      NameInplace = new Common.Diagram.Shapes.InnerShapeInplace(this, NameLabelShape);
    }

    protected override void doSpecificUpdate()
    {
      bool isStatic = ViewmapUtil.convertFromString(((PropertyMap)ElementEntity).getPropertyValue("@Static"));
      NameLabelShape.Style.FontStyleUnderline = isStatic;
      // The false branch cancels the state, so an attribute switched back to non-static loses the
      // STATIC style on the next update.
      if (isStatic) {
        NameLabelShape.Style.fixState(StyleStates.STATIC);
      }
      else {
        NameLabelShape.Style.cancelState(StyleStates.STATIC);
      }
    }
  }
}
