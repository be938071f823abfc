/*
 * Edits an inner shape's text through the reference's $inplace_string property. Text reads that
 * property and passes it through the property converter when one is set. Finishing an edit runs an
 * undoable SetInplaceStringCommand unless the current text is non-empty and equal to the new
 * value.
 */
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.DrawingSurface.Shapes.Node;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class InnerShapeInplace : PropertyShapeInplace
  {
    public InnerShapeInplace(IDiagramElement diagel, INodeShape shape)
    : base(diagel, shape, null)
    {
    }

    public override void OnEditFinished(string newValue)
    {
      string oldValue = Text;
      if (oldValue == null || oldValue.Length == 0 || !oldValue.Equals(newValue))
        CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(new SetInplaceStringCommand(this.Reference, newValue));
    }

    public override string Text
    {
      get
      {
        string inplaceString = ((PropertyMap) this.Reference).getPropertyValue("$inplace_string");
        string retVal = (this.PropertyConverter == null) ? inplaceString : this.PropertyConverter.ConvertToDisplayValue(inplaceString);

        return retVal;
      }
    }
  }
}
