/*
 * Reports UNION when the template carries any value for the "createUnion" object property, and
 * STRUCTURE otherwise, including when the template is null.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreateStructPerformer : SciCreateNodePerformer, ClassifierTrait
    {
        protected override SciElementKind GetElementKind(Entity template)
        {
            if ((template != null) && (template.getObjectPropertyValue("createUnion") != null)) {
                return SciElementKind.UNION;
            } else {
                return SciElementKind.STRUCTURE;
            }
        }
    }

}
