namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers;

/// <summary>
/// <code>ReferencedTypePropertyPerformer</code> is a model performer for referenced type properties.
/// </summary>
public class ReferencedTypePropertyPerformer : ReferencedPropertyPerformer
{
    /// <summary>
    /// Constructor which sets the property names of the referenced type.
    /// </summary>
    /// <param name="propName">the public property name</param>
    /// <param name="dsPropName">the property name in design diagram model</param>
    /// <param name="refTypePropName">the name of the reference type property</param>
    /// <param name="dsRefTypePropertyName">the name of the reference type property in the design diagram model</param>
    /// <param name="linkMetaclass">the name of the metaclass for the possible link</param>
    public ReferencedTypePropertyPerformer(string propName, string dsPropName, string refTypePropName,
                                           string dsRefTypePropertyName, string linkMetaclass)
        : base(propName, dsPropName, refTypePropName, dsRefTypePropertyName, linkMetaclass)
    {
    }
}
