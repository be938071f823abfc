using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>BaseVisibilityPropertyPerformer</code> is a model performer for visibility property.<br/>
/// This model performer gets visibility from the design diagram model then stores it back to it when setting the visibility.
/// </summary>
public class BaseVisibilityPropertyPerformer : PropertyPerformer
{
    private string myDefaultValue;

    /// <summary>
    /// Constructor which sets name and default value (>public<) of visibility property.
    /// </summary>
    /// <param name="propName">the public setVisibility name</param>
    public BaseVisibilityPropertyPerformer(string propName) : this(propName, "public")
    {
    }

    /// <summary>
    /// Constructor which sets property name and default value.
    /// </summary>
    /// <param name="propName">visibility setVisibility name</param>
    /// <param name="defValue">default visibility value</param>
    public BaseVisibilityPropertyPerformer(string propName, string defValue) : base(propName)
    {
        // A null default falls back to "public".
        myDefaultValue = defValue ?? "public";
    }

    /// <summary>
    /// Gets the value for a property.
    /// </summary>
    /// <param name="element">the element which owns the name required</param>
    /// <param name="propName">the name of the property requested</param>
    /// <returns>the value of this property or <code>null</code> if it is unknown or not set</returns>
    protected override string GetValue(Element element, string propName)
    {
        var entity = element as Entity;

        if (entity is null)
        {
            return null;
        }

        string value = null;
        value = base.GetValue(element, propName);
        if (value is null)
        {
            value = myDefaultValue;
        }

        return value;
    }

    /// <summary>
    /// For more information, see <see cref="PropertyPerformer.SetValue"/>
    /// </summary>
    protected override Property SetValue(Element element, string propName, string propValue, Element template)
    {
        Property prop = null;
        // The default is stored as null, so the stored value stays absent and reads give the
        // current default back.
        if (myDefaultValue == propValue)
        {
            prop = base.SetValue(element, propName, null, template);
        }
        else
        {
            prop = base.SetValue(element, propName, propValue, template);
        }

        return prop;
    }
}
