using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  /// <summary>
  /// A member row whose label shows and edits the element's "$inplace_string" in place of its name.
  /// </summary>
  public class InnerMemberWithInplaceAsNameShape : InnerMemberShape
  {
    public InnerMemberWithInplaceAsNameShape(Reference reference, IDiagramElement parent)
      : base(reference, parent, false)
    {
      NameInplace = new InnerShapeInplace(this, this);
    }

    protected override string getNameLabelText()
    {
      return ((PropertyMap)ElementReference).getPropertyValue("$inplace_string");
    }
  }
}
