/*
 * Gives cardinality labels on links a combo-box inplace editor. The satellite shape swaps its base
 * name inplace for one whose Type is the cardinality key string, the same string the editor
 * reports from Type. The factory creates that editor, which lists the multiplicity values and also
 * accepts typed text.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;
using Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes;
using Elrevia.Together.DrawingSurface.InplaceEditor;
using Elrevia.Together.UMLDiagrams1x.Common.Properties.Editors;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class LinkCardinalitySatelliteShape : LinkPropertySatelliteShape
  {
    public LinkCardinalitySatelliteShape(Reference reference, IDiagramElement parent, string propName, int positionPrescription)
      : base(reference, parent, propName, null, positionPrescription, true)
    {
      base.NameInplace = new Elrevia.Together.Diagram.Basics.Diagram.Shapes.PropertySatelliteShape.SatelliteInplace(this.ParentReferenceElement, this, PropertyName);
      // Set after the inplace is built; it is this key that pairs the label with
      // CardinalityInplaceEditor.
      base.NameInplace.Type = CardinalityInplaceEditor.CARDINALITY_EDITOR;
    }
  }

  public class CardinalityInplaceEditorFactory : IInplaceEditorFactory
  {
    public IInplaceEditor CreateInplaceEditor()
    {
      return new CardinalityInplaceEditor();
    }
  }

  internal class CardinalityInplaceEditor : ComboBoxInplaceEditor
  {
    public CardinalityInplaceEditor()
    {
      MultiplicityEditor cardinalityEditor = new MultiplicityEditor();
      ComboBox.Items.AddRange(cardinalityEditor.GetValues());
      // Lets the user type a value that is not in the list.
      TextEditable = true;
    }

    public override string Type
    {
      get
      {
        return CARDINALITY_EDITOR;
      }
    }

    public static string CARDINALITY_EDITOR = "Cardinality_Editor";
  }
}
