/*
 * A template parameter, reaching its owning template and its constraint.
 */
namespace Elrevia.SCI
{

    public interface SciTemplateNonSpecializedParameter : SciElement, SciObject
    {
        SciTemplate Owner { get; }
        SciTemplateParameterConstraint Constraint { get; }
    }
}
