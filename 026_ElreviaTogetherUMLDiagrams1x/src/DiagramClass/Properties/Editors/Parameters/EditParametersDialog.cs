/*
 * Hosts the modal editing of an operation's parameters and works out what was edited. Each
 * parameter is a property group in a ParameterPropertyHolder: adding a group extends that holder,
 * and removing one rebuilds it. When results are first read, the dialog compares the initial
 * holder with the current one. It splits the parameters into deleted, added and changed sets,
 * which Params2Editor then applies to the model.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.UI.Properties;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters
{
public class EditParametersDialog : PropertiesDialog
{

  /// <summary>
  /// The three result collections stay null until CollectResults runs, which fills all of them at
  /// once.
  /// </summary>
  private Hashset myDeletedParameters;

  private Hashset myChangedParameters;

  private ArrayList myAddedParameters;

  /// <summary>
  /// Builds the replacement holder when a group is removed.
  /// </summary>
  private PropertyHolderFactory myPropertyHolderFactory;


  internal EditParametersDialog(ParameterPropertyHolder propertyHolder, PropertyHolderFactory phfactory, Entity entity)
    : base(propertyHolder, entity)
  {
    this.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("EditParametersDialog.Title");

    this.HelpKeyword = 15031;

    myPropertyHolderFactory = phfactory;
  }

  protected ParameterPropertyHolder ParameterPropertyHolder
  {
    get
    {
      return this.PropertyHolder as ParameterPropertyHolder;
    }
    set
    {
      this.PropertyHolder = value;
    }
  }

  protected override void AddPropertyGroup()
  {
    // A null argument makes the holder create a parameter with a generated unused name and the
    // default type.
    this.ParameterPropertyHolder.AddNewParameterProperties(null);
    this.Reset();
  }

  protected override void RemovePropertyGroup(String gropId)
  {
      // Rather than deleting items in place, the holder is rebuilt. Every parameter whose category
      // differs from the removed group is re-added to a fresh holder, which numbers categories
      // from its own count.
      ParameterPropertyHolder newPH =
               myPropertyHolderFactory.newParameterPropertyHolder(this.InspectableElement);

      Hashset added = new Hashset();

      foreach (IProperty aProp in this.ParameterPropertyHolder.GetProperties())
      {
              ParameterPropertyItem p = (ParameterPropertyItem)aProp;
              // Each parameter owns several property items built from one ParameterData2, so the
              // added set keeps it from being re-added once per item.
              if ((p.Category.DisplayName != gropId) && (!added.Contains(p.ParameterData)))
              {
                      added.Add(p.ParameterData);
                      newPH.AddParameterProperties(p.ParameterData);
              }
      }

      this.ParameterPropertyHolder = newPH;
  }

  public ParameterPropertyHolder.ParameterData2[] DeletedParameters
  {
    get
    {
      // Results are computed on the first read of any of the three properties and reused
      // afterwards.
      if (myDeletedParameters == null)
        CollectResults();
      return (ParameterPropertyHolder.ParameterData2[])myDeletedParameters.ToArray( typeof(ParameterPropertyHolder.ParameterData2) );
    }
  }

  public ParameterPropertyHolder.ParameterData2[] ChangedParameters
  {
    get
    {
      if (myChangedParameters == null)
        CollectResults();
      return (ParameterPropertyHolder.ParameterData2[])myChangedParameters.ToArray( typeof(ParameterPropertyHolder.ParameterData2) );
    }
  }

  public ParameterPropertyHolder.ParameterData2[] AddedParameters
  {
    get
    {
      if (myAddedParameters == null)
        CollectResults();
      return (ParameterPropertyHolder.ParameterData2[] )myAddedParameters.ToArray( typeof(ParameterPropertyHolder.ParameterData2) );
    }
  }

  private void CollectResults()
  {
    // The deleted parameters are the initial holder's parameters minus those still present at the
    // end. A removed parameter is absent from the final holder because RemovePropertyGroup skipped
    // it.
    Hashset deleted = new Hashset( ((ParameterPropertyHolder)this.InitPropertyHolder).GetParametersData() );
    ArrayList final = new ArrayList( this.ParameterPropertyHolder.GetParametersData() );

    myDeletedParameters = Hashset.Subtract(deleted, new Hashset(final));

    myChangedParameters = new Hashset();
    myAddedParameters = new ArrayList();

    // Parameters with no model identity were created in the dialog and count as added. The rest
    // count as changed only if at least one of their values changed, and unchanged ones appear in
    // no set.
    foreach (ParameterPropertyHolder.ParameterData2 data in final)
      if (data.IdentityObject == null)
        myAddedParameters.Add(data);
      else
        if (data.Changed == true)
          myChangedParameters.Add(data);
  }
}
}
