/*
 * Holds an operation's parameters as groups of inspector property items, one category per
 * parameter. Each parameter's values live in one ParameterData2 from which all of its items are
 * built. Subclasses supply the modifier editor and a way to create a fresh holder, which Copy and
 * the dialog's group removal rely on. A running parameter count drives both category names and
 * default parameter names.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Elrevia.Together.InternalAPI.UI.Properties;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.Properties.Editors.Parameters
{
public abstract class ParameterPropertyHolder : PropertyHolder
{
  /// <summary>
  /// Keeps one parameter's values keyed by property name in insertion order. It also holds the
  /// model Property the values came from, or null for a parameter created in the editor.
  /// </summary>
  public class ParameterData2
  {
    private Object identity;

    private OrderedDictionary dataMap = new OrderedDictionary();

    public ParameterData2(String[,] map, Object identity)
    {
      // Length counts all cells and Rank counts dimensions, so for a two-column table this gives
      // the row count: a 3 by 2 map gives 6 / 2 = 3 rows.
      for (int n = 0; n < map.Length / map.Rank; n++)
      {
        String key = map[n,0];
        String value = map[n,1];
        // A key repeated in the map overwrites the earlier entry but keeps its original position.
        dataMap[key] = new ElementPropertyData(key, value);
      }

      this.identity = identity;
    }

    public ICollection GetKeys()
    {
      return dataMap.Keys;
    }

    /// <summary>
    /// The key must exist here and in the two accessors below. OrderedDictionary returns null for a
    /// missing key, and reading Value then throws NullReferenceException.
    /// </summary>
    public String GetValue(String key)
    {
      return ((ElementPropertyData)dataMap[key]).Value;
    }

    public void SetValue(String key, String value)
    {
      ((ElementPropertyData)dataMap[key]).Value = value;
    }

    public Boolean IsChanged(String key)
    {
      return ((ElementPropertyData)dataMap[key]).Changed;
    }

    public Object IdentityObject
    {
      get
      {
        return identity;
      }
    }

    /// <summary>
    /// True when any stored value reports a change, and false when none do or the map is empty.
    /// </summary>
    internal Boolean Changed
    {
      get
      {
        Boolean result = false;

        foreach (ElementPropertyData data in dataMap.Values)
          result |= data.Changed;

        return result;
      }
    }
  }

  /// <summary>
  /// Both formats are read once from the caller's resources and filled with a parameter number.
  /// </summary>
  private static readonly String CATEGORY_NAME_FORMAT = ResourcesAccess.ResManager.CallerResourceProvider().GetString("parameter_category_format");

  private static readonly String NAME_FORMAT = ResourcesAccess.ResManager.CallerResourceProvider().GetString("parameter_name_format");

  private Entity myEntity;

  /// <summary>
  /// Only ever incremented in this class, once per added parameter group.
  /// </summary>
  private int myParameterCount = 0;

  public ParameterPropertyHolder(Entity entity)
  {
    myEntity = entity;
  }

  public virtual void AddNewParameterProperties(Property parameter)
  {
    // With no model parameter, a generated unused name and the default type are used, and there
    // are no modifiers or default value. Otherwise the values come from the parameter's
    // subproperties.
    String defValuePropName = (parameter == null) ? GetDefaultPropertyName() : parameter.getSubproperties().getPropertyValue("$name");
    String defaultTypeValue = (parameter == null) ? GetDefaultTypeName() : parameter.getSubproperties().getPropertyValue("$shortType");
    String paramDefaultValue = (parameter == null) ? null : parameter.getSubproperties().getPropertyValue("defaultValue");
    String defaultModifiers = (parameter == null) ? null : getParameterModifiers(parameter);

    // The model parameter, or null, becomes the identity that later marks the data as existing or
    // added. This class's switch has no case for "$elementType", so that value is stored but gets
    // no property item.
    ParameterData2 param = new ParameterData2( new String[,]
      {
        {"$name", defValuePropName},
        {"$elementType", defaultTypeValue},
        {"$$modifiers", defaultModifiers}
      }, parameter );

    AddParameterProperties(param);
  }

  protected virtual String getParameterModifiers(Property parameter)
  {
    String modifier = String.Empty;

    String[,] modifiers = new String[,] { {"param_in", "in"},
      { "param_out", "out"},
      { "param_ref", "ref"},
      { "param_byval", "byval"},
      { "param_params", "params"} };

    // The five flags are checked in order and the loop stops at the first one present. A parameter
    // with both param_ref and param_params yields "ref", and with none the result is an empty
    // string.
    for (int i = 0; i < modifiers.Length / modifiers.Rank && modifier == String.Empty; i++) {
      if (parameter.getSubproperties().hasProperty(modifiers[i, 0]))
      {
         modifier = modifiers[i, 1];
      }
    }

    return modifier;
  }

  internal void AddParameterProperties(ParameterData2 data)
  {
    // All items of this parameter share one category named from the current count. The count is
    // raised afterwards, so the next parameter gets the next number.
    String categoryName = GetNextCategoryName();
    IPropertyCategory category = new Category(categoryName, categoryName, categoryName);

    foreach (String key in data.GetKeys() )
    {
      // A key with no case in the switch makes this return null; such a key gets no property item.
      PropertyItem property = GetPropertyItem(data, key);
      if (property == null)
        continue;
      property.Category = category;
      AddProperty(property);
    }

    IncrementParameterCount();
  }

  /*
   * Method creates particular property item object corresponding
   * to the given property name
   */

  protected virtual PropertyItem GetPropertyItem(ParameterData2 data, String propertyName)
  {
    // Only "$name", "defaultValue" and "$$modifiers" produce items here. The modifiers item is
    // read-only and is edited through the subclass's editor.
    PropertyItem property = null;
    switch(propertyName)
    {
    case "$name":
      property = new NamePropertyItem(data);
      break;
    case "defaultValue":
            property = new DefaultPropertyItem(data);
      break;

    case "$$modifiers":
      {
                          property = new ModifiersPropertyItem(data);
      property.Attributes = PropertyAttributes.READ_ONLY;
      property.Editor = GetParameterModifierPropertyEditor();
      }
      break;

    default:
      break;
    }
    return property;
  }

  protected void IncrementParameterCount()
  {
    myParameterCount++;
  }

  public override void AddProperty(IProperty property)
  {
    base.AddProperty(property);
  }

  public override void RemoveProperties(String category)
  {
    base.RemoveProperties(category);
  }

    protected abstract IPropertyEditor GetParameterModifierPropertyEditor();

  /*
   * Method is needed for ParameterPropertyHolder copiing
   */

  protected abstract ParameterPropertyHolder newParameterPropertyHolder(Entity e);


  protected virtual bool IsDefaultValueRequired()
  {
    return true;
  }

  /// <summary>
  /// Tries the name for the current count and keeps counting up until no existing property holds
  /// that value. With a count of 2 and an item already holding the name for 2, the name for 3 is
  /// returned.
  /// </summary>
  protected virtual String GetDefaultPropertyName()
  {
    String result;
    // The property list is read once before the loop and doesn't change while searching.
    IProperty[] properties = base.GetProperties();
    int nextCount = myParameterCount;

    int i; do {
      result = String.Format(NAME_FORMAT, nextCount);
      IProperty[] p = properties;
      i = System.Array.FindIndex(p, delegate(IProperty property)
      {
        return result == property.Value;
      } );

      nextCount++;
    } while (i != -1);
		
    
    return result;
  }

  protected virtual String GetDefaultTypeName()
  {
    return "int";
  }

  protected String GetNextCategoryName()
  {
    return String.Format(CATEGORY_NAME_FORMAT, myParameterCount);
  }

  public override Object Copy()
  {
    // The clone comes from the subclass's factory method and receives each existing property item.
    // The parameter count is not carried over by this method.
    ParameterPropertyHolder myClone = newParameterPropertyHolder(myEntity);

    foreach (IProperty property in base.GetProperties() )
    {
      myClone.AddProperty(property);
    }

    return myClone;
  }

  public ParameterPropertyHolder.ParameterData2[] GetParametersData()
  {
    ArrayList result = new ArrayList();
    // Several items share one ParameterData2, so the set keeps only the first occurrence of each.
    // The result lists parameters in item order.
    Hashset added = new Hashset();

    foreach (IProperty prop in base.GetProperties() )
    {
      ParameterPropertyItem item = (ParameterPropertyItem)prop;

      if (!added.Contains(item.ParameterData))
      {
        result.Add(item.ParameterData);
        added.Add(item.ParameterData);
      }
    }

    return (ParameterPropertyHolder.ParameterData2[])result.ToArray( typeof(ParameterPropertyHolder.ParameterData2) );
  }

  protected Entity Entity
  {
    get
    {
      return myEntity;
    }
  }
}
}
