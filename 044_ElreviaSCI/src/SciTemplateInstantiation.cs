using System.Collections;
namespace Elrevia.SCI
{
    /// <summary>
    /// One use of a template with its parameters filled in; SpecializedParameters lines up with the
    /// template parameters of InstantiatedTemplate.
    /// </summary>
    public interface SciTemplateInstantiation : SciElement, SciObject
    {
        ///<S:TestingApiExcludeMethod/>
        SciTemplate InstantiatedTemplate { get; }

        /// <summary>
        /// return collection of SciTemplateSpecializedParameter objects
        /// </summary>
        IEnumerable SpecializedParameters { get; }
    }
}
