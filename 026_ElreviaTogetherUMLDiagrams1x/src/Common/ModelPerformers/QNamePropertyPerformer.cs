using static Elrevia.Together.DesignModel.DSModel.DSUtils;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>QNamePropertyPerformer</code> is a model performer for the qualified name property.<br/>
/// This model performer reads qualified name from design diagram model.
/// </summary>
public class QNamePropertyPerformer : PropertyPerformer
{
    /// <summary>
    /// The default constructor.
    /// </summary>
    public QNamePropertyPerformer() : base("$qualified_name")
    {
        //noop
    }

    /// <summary>
    /// Gets the value for a property.
    /// </summary>
    /// <param name="element">the element which owns the name required</param>
    /// <param name="propName">the name of the property requested</param>
    /// <returns>the value of this property or <code>null</code> if it is unknown or not set, or the element is not the supported</returns>
    protected override string GetValue(Element element, string propName)
    {
        // With no design element found, an empty string is returned rather than null.
        var value = "";
        var entity = element as Entity;
        var appElem = DMPerformerUtil.FindDSElement(entity);

        if (appElem != null)
        {
            value = UinHelper.getQualifiedName(appElem);
        }

        return value;
    }

    /// <summary>
    /// Overrides CanSetValue of AbstractModelPerformer to return false all cases
    /// </summary>
    /// <returns>false.</returns>
    protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
    {
        // The qualified name is derived, so it can never be set through this performer.
        return false;
    }
}
