/*
 * Ties one template parameter, by object and by name, to its constraint items and owning template.
 */
namespace Elrevia.SCI
{
    using System.Collections;
    // single member in the list
    public interface SciTemplateParameterConstraint : SciObject
    {
        SciTemplateNonSpecializedParameter TemplateParameter { get; }
        string TemplateParameterName { get; }
        IEnumerable ConstraintItems { get; }
        SciTemplate Owner { get; }
    }
}
