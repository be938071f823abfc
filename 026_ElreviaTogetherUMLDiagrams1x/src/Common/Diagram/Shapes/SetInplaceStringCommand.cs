/*
 * Undoable command that sets the reference's own $inplace_string property to a new value;
 * InnerShapeInplace runs it when an edit finishes. It records a localized description and an undo
 * context for the reference's diagram.
 */
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Undo;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  public class SetInplaceStringCommand : IUndoableCommand
  {
    public SetInplaceStringCommand(Reference reference, string propValue)
    {
      myReference = reference;
      myPropValue = propValue;
      myDescriptions = ResourcesAccess.ResManager.CallerResourceProvider().GetString("InplaceEdit.Command.Description");

      myContexts = new IUndoContext[] { UndoContext.CreateContextForDiagram(reference.getReferenceCollection()) };
    }

    public string Description
    {
      get
      {
        return myDescriptions;
      }
    }

    public IUndoContext[] GetUndoContexts()
    {
      return myContexts;
    }

    public void Execute()
    {
      string currentValue = ((PropertyMap) myReference).getPropertyValue(myPropName);
      // Writes only when the value is missing or different. A VetoException is reported in a
      // message box instead of propagating.
      if (currentValue == null || !currentValue.Equals(myPropValue))
      {
        try
        {
          ((PropertyMap) myReference).setPropertyValue(myPropName, myPropValue);
        }
        catch (VetoException e)
        {
          InplaceUtils.ShowMessageBox(e.Message);
        }
      }
    }

    private Reference myReference;
    private string myPropValue;

    /// <summary>
    /// A fixed name, so every instance writes the same property.
    /// </summary>
    private readonly string myPropName = "$inplace_string";

    private IUndoContext[] myContexts;
    private string myDescriptions;
  }
}
