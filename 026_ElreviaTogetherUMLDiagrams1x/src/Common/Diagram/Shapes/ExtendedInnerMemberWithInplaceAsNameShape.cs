using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  /// <summary>
  /// A member row with an optional stereotype label whose name label shows the element's
  /// "$inplace_string"; subclasses set the name's in-place editor.
  /// </summary>
  public class ExtendedInnerMemberWithInplaceAsNameShape : ExtendedInnerMemberShape
  {
    public ExtendedInnerMemberWithInplaceAsNameShape(Reference reference, IDiagramElement parent, bool showStereotype)
      : base(reference, parent, null, false, showStereotype)
    {
    }

    protected override string getNameLabelText()
    {
      return ((PropertyMap)ElementReference).getPropertyValue("$inplace_string");
    }
  }
}
