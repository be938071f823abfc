using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Utils;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// Abstract implementation of a model performer that may be used as a basis by a more complex
/// model performer.<br/>
/// This model performer updates dependants of the element when a property is set.
/// </summary>
public class PostPropertyRefreshDependantsPerformer : BasicPostPropertyPerformer
{
    /// <summary>
    /// The default constructor.
    /// </summary>
    public PostPropertyRefreshDependantsPerformer()
    {
        //noop
    }

    /// <summary>
    /// Refreshes depended elements if they exist..
    /// </summary>
    /// <param name="element">the element which owns the property changed</param>
    /// <param name="propName">the name of the property changed</param>
    /// <param name="newValue">the new value of the property</param>
    /// <param name="oldValue">the old value of the property</param>
    protected override void PostSetValue(Element element, string propName, string newValue, string oldValue)
    {
        // Runs on every change of the property, whatever its name or values, so each set causes
        // one refresh of the dependants of the entity that owns the element.
        PerformerUtils.RefreshDepedantElements(ModelSearchHelper.GetEntity(element));
    }
}
