/*
 * Edits an operation's parameter list through a modal dialog and writes the outcome back to the
 * model. EditValue builds a parameter holder from the operation's "$Parameters" properties and
 * shows the dialog. On OK it applies deletions, additions and changes in that order, then returns
 * the recomputed "$Params" string. A subclass must set the holder factory before EditValue is
 * called.
 */
using System;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters
{
public abstract class Params2Editor : PropertyEditor, IExternalPropertyEditor
{

  private Entity myOperation;
  private PropertyHolderFactory myPropertyHolderFactory;

  protected Params2Editor(String id, Element operation)
    : base(id, PropertyEditorType.EXTERNAL)
  {
    // An element that isn't an Entity leaves the operation null.
    myOperation = operation is Entity ? (Entity)operation : null;
    // Stays null until a subclass calls setPropertyHolderFactory, and EditValue dereferences it.
    myPropertyHolderFactory = null;
  }

  protected void setPropertyHolderFactory(PropertyHolderFactory f)
  {
    myPropertyHolderFactory = f;
  }

  protected virtual void fillParametersPropertyHolder(ParameterPropertyHolder propHolder)
  {
    PropertyEnumeration parameters = (this.Operation).properties("$Parameters");

    while(parameters.hasMoreElements())
    {
      Property prop = parameters.next();

      // Each model parameter becomes its own group, with its Property kept as the identity.
      propHolder.AddNewParameterProperties(prop);
    }
  }

  protected virtual String processEditResults(ParameterPropertyHolder.ParameterData2[] deleted, ParameterPropertyHolder.ParameterData2[] added, ParameterPropertyHolder.ParameterData2[] changed)
  {
    foreach(ParameterPropertyHolder.ParameterData2 data in deleted)
    {
      // Deleting sets the model parameter's value to null. A veto is shown, and the remaining
      // deletions still run.
      try
      {
        ((Property)data.IdentityObject).setValue(null);
      }
      catch (VetoException e)
      {
        MessageBox.Show(e.Message);
      }
    }

    // added parameters

    foreach (ParameterPropertyHolder.ParameterData2 data in added)
    {
      try
      {
        // A name the operation refuses is skipped without any message.
        if (this.Operation.canAddProperty("$Parameters", data.GetValue("$name")))
        {
          Property newProperty = this.Operation.addProperty("$Parameters", data.GetValue("$name"));

          PropertyMap pmap = newProperty.getSubproperties();

          foreach (String key in data.GetKeys())
          {
            // Every value except the modifiers text is written as a subproperty. Modifiers are
            // applied separately as individual flags.
            if (key != "$$modifiers")
              pmap.setPropertyValue(key, data.GetValue(key));
          }

          setModifiers(pmap, data, this.Operation);
        }
      }
      catch (VetoException e)
      {
        // A veto on an addition is shown and stops the remaining additions, but the changes below
        // are still applied.
        MessageBox.Show(e.Message);
        break;
      }
    }

    // changed parameters
    foreach (ParameterPropertyHolder.ParameterData2 data in changed)
    {
      try
      {
        // All values of a changed parameter are written back, not only the ones that changed.
        PropertyMap pmap = ((Property)data.IdentityObject).getSubproperties();

        foreach (String key in data.GetKeys())
        {
          if (key != "$$modifiers")
            pmap.setPropertyValue(key, data.GetValue(key));
        }

        setModifiers(pmap, data, this.Operation);
      }
      catch (VetoException e)
      {
        MessageBox.Show(e.Message);
      }
    }

    ((PropertyCache)this.Operation).ClearPropertyCache("$Params", false);
    return this.Operation.getPropertyValue("$Params");
  }

  public String EditValue(String sValue)
  {
    // If the dialog isn't confirmed with OK, the incoming value is returned unchanged.
    String result = sValue;

    // prepare the parameters property holder

    ParameterPropertyHolder propHolder = myPropertyHolderFactory.newParameterPropertyHolder(this.Operation);
    this.fillParametersPropertyHolder(propHolder);

    // init the edit parameters dialog
    EditParametersDialog dialog = new EditParametersDialog(propHolder, myPropertyHolderFactory, this.Operation);

    // show the dialog
    base.IsModalEditorActive = true;
    try
    {
      if (dialog.ShowDialog() == DialogResult.OK)
      {
        result = this.processEditResults(dialog.DeletedParameters, dialog.AddedParameters, dialog.ChangedParameters);
      }
    }
    finally
    {
      // Runs even if the dialog or the update throws, so the editor is never left marked as modal.
      base.IsModalEditorActive = false;
    }
    return result;
  }

  /// <summary>
  /// These names are sorted once in the static constructor because setModifiers looks them up with
  /// Array.BinarySearch, which needs a sorted array.
  /// </summary>
  private static String[] modifierPropertyNames = { "param_in", "param_out",
                                                            "param_ref", "param_byval", "param_params",
                                                            "param_optional"};

  /// <summary>
  /// An override must also return a sorted array, for the same reason.
  /// </summary>
  protected virtual String[] ModifierPropertyNames
  {
    get
    {
      return modifierPropertyNames;
    }
  }

    static Params2Editor()
    {
      Array.Sort(modifierPropertyNames);
    }

  protected virtual void setModifiers(PropertyMap pmap, ParameterPropertyHolder.ParameterData2 data, Element modelElement)
  {
    String modifiers = data.GetValue("$$modifiers");
    // All modifier flags are cleared first, so a null modifiers value leaves none set.
    this.clearAllModifiers(pmap);

    if (modifiers != null)
    {
      // Splitting on commas and spaces turns "param_ref, param_optional" into "param_ref", an
      // empty token and "param_optional". Only tokens found in the name list are set, here the two
      // names, each to an empty string.
      String[] modifierPairs = modifiers.Split(new char[] { ',', ' ' });

      foreach (String modifierPair in modifierPairs)
      {
        if (Array.BinarySearch(this.ModifierPropertyNames, modifierPair) >= 0)
          pmap.setPropertyValue(modifierPair, string.Empty);
      }
    }
  }

  private void clearAllModifiers(PropertyMap pmap)
  {
    String[] modifierPropertyNames = this.ModifierPropertyNames;
    foreach (String property in modifierPropertyNames)
    {
      pmap.setPropertyValue(property, null);
    }
  }

  protected Entity Operation
  {
    get
    {
      return myOperation;
    }
  }
}
}
