/*
 * Applies a table of property edits from an inplace editor to a model entity as one undoable
 * command. The command carries a localized description and an undo context for the diagram that
 * holds the reference.
 */
using Elrevia.Together.Diagram.Basics.Diagram.ShapeInplace;
using Elrevia.Together.InternalAPI.Util.Undo;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Undo;
using System.Collections;

namespace Elrevia.Together.UMLDiagrams1x.Common.Diagram.Shapes
{
  internal class InplaceCommand : IUndoableCommand
  {
    public InplaceCommand(Reference reference, Hashtable parameters)
    {
      // Edits are written to the entity behind the reference, not to the reference itself.
      myEntity = reference.getEntity();
      myParameters = parameters;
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
      IDictionaryEnumerator paramEnumerator = myParameters.GetEnumerator();
      while (paramEnumerator.MoveNext())
      {
        // A key or value that is not a string becomes null here.
        string key = paramEnumerator.Key as string;
        string value = paramEnumerator.Value as string;

        // When the entity already has a non-empty Alias, a $name edit goes to Alias, since Alias
        // is what the label shows; otherwise $name itself is set.
        if ("$name" == key)
        {
          string alias = ((PropertyMap) myEntity).getPropertyValue("Alias");
          if (alias != null && alias.Length > 0)
            SetPropertyValue("Alias", value);
          else
            SetPropertyValue("$name", value);
        }
        else if ("@visibility" == key)
        {
          // Visibility edits are dropped when the entity's parent has the metaclass "Interface".
          if ("Interface" != ((Element) ((Element) myEntity).getParent()).getUniqueName().getMetaclass())
            SetPropertyValue(key, value);
        }
        else
          SetPropertyValue(key, value);
      }
    }

    private void SetPropertyValue(string propName, string propValue)
    {
      string oldValue = ((PropertyMap) myEntity).getPropertyValue(propName);
      try
      {
        // Writes only when the value changed. A VetoException shows its message, and the loop goes
        // on with the remaining parameters.
        if (oldValue == null || !oldValue.Equals(propValue))
          ((PropertyMap) myEntity).setPropertyValue(propName, propValue);
      }
      catch (VetoException e)
      {
        InplaceUtils.ShowMessageBox(e.Message);
      }
    }

    private Entity myEntity;
    private Hashtable myParameters;

    IUndoContext[] myContexts;
    private string myDescriptions;
  }
}
