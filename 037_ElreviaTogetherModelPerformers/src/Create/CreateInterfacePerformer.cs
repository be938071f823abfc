/*
 * Reports INTERFACE as the element kind for creation requests, and inherits the rest of the
 * creation logic from NamedElementCreateTier.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreateInterfacePerformer : NamedElementCreateTier, ClassifierTrait
    {
        protected override SciElementKind GetElementKind(Entity template)
        {
            return SciElementKind.INTERFACE;
        }
    }

}
