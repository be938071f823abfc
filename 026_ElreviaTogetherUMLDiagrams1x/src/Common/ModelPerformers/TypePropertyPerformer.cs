namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>TypePropertyPerformer</code> is a model performer for the <b>type</b> property.<br/>
/// This model performer gets and sets the name of a class which is referenced to by the
/// type from and to design diagram model and reference type as the value of the property.
/// </summary>
public class TypePropertyPerformer : LinkedPropertyPerformer
{
    /// <summary>
    /// Default constructor which sets the names of the type property and the name of the
    /// property in design diagram model.
    /// </summary>
    public TypePropertyPerformer() : base("TypeLink", "$elementType", "@type")
    {
    }
}
