/*
 * Adds to SciTemplate two ways to get an owner's instantiation, from element or from type
 * arguments.
 */
namespace Elrevia.SCI.Ext
{
    using System.Collections.Generic;

    public interface SciTemplateEx : SciTemplate
    {
        SciTemplateInstantiation getInstantiation(SciElement owner, IEnumerable<SciElement> parameters);

        SciTemplateInstantiation getInstantiation(SciElement owner, IEnumerable<SciType> parameters);
    }

}
