/*
 * Adds a method to a class from a create-request template. The parent must be a SciClass,
 * AddNewMethod builds the member, afterCreateSciElement runs on it, and its descriptor is
 * returned. A non-class parent or a failed add gives null, and the kind reported is METHOD.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreateOperationPerformer : SciCreateNodePerformer, MemberTrait
    {
        protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
        {
            UniqueNameDescriptor uniqueName = null;
            SciClass container = parentElement as SciClass;
            if (container != null) {
                SciElement method = Basics.SciUtils.AddNewMethod(container, template);
                if(method != null) {
                    afterCreateSciElement(method, template);
                    uniqueName = Basics.SciUtils.CreateUNDescriptor(method);
                }
            }
            return uniqueName;
        }
        
        protected override SciElementKind GetElementKind(Entity template)
        {
            return SciElementKind.METHOD;
        }
    }

}
