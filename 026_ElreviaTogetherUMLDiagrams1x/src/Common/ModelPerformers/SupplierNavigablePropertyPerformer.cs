using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>SupplierNavigablePropertyPerformer</code> is a model performer for the supplier navigability property of link.<br/>
/// This model performer gets and sets the supplier navigability between states of UML models: supplierNavigableExplicitly,
/// supplierNotNavigable, and sets default supplierNavigable state when value is null.
/// </summary>
public class SupplierNavigablePropertyPerformer : PropertyPerformer
{
    /// <summary>
    /// Default constructor which sets the name of the supplier navigability property.
    /// </summary>
    public SupplierNavigablePropertyPerformer() : base("@supplierNavigability")
    {
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    protected override string GetValue(Element element, string propName)
    {
        var entity = element as Entity;

        if (entity is null)
        {
            return null;
        }

        string value = null;
        value = base.GetValue(element, propName);
        // Any value other than the two explicit states, including null, is read as the default
        // "$supplierNavigable".
        if ("$supplierNavigableExplicitly" != value && "$supplierNotNavigable" != value)
        {
            value = "$supplierNavigable";
        }

        return value;
    }

    /// <summary>
    /// For internal use only.
    /// </summary>
    protected override Property SetValue(Element element, string propName, string propValue, Element template)
    {
        Property prop = null;
        // The default state is stored as null, matching how reads map null back to it.
        if ("$supplierNavigable" == propValue)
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
