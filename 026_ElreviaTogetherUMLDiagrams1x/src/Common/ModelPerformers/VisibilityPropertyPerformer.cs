namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>VisibilityPropertyPerformer</code> is a model performer for visibility property.<br/>
/// This model performer gets the visibility from the design diagram model then stores it back to it when setting the visibility.
/// </summary>
public class VisibilityPropertyPerformer : BaseVisibilityPropertyPerformer
{
    /// <summary>
    /// Default constructor which sets the name of the visibility property.
    /// </summary>
    public VisibilityPropertyPerformer() : this("public")
    {
    }

    /// <summary>
    /// Constructor which sets property name and default value.
    /// </summary>
    /// <param name="defValue">default visibility value</param>
    public VisibilityPropertyPerformer(string defValue) : base("@visibility", defValue)
    {
    }
}
