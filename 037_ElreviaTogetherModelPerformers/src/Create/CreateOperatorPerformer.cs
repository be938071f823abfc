/*
 * Adds an operator to a class from the template through AddNewOperator and returns its descriptor,
 * or null when the parent is not a SciClass or the add fails. The kind reported is METHOD, the
 * same as for operations, and no afterCreateSciElement step runs.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreateOperatorPerformer : SciCreateNodePerformer
    {
        protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
        {
            UniqueNameDescriptor uniqueName = null;
            SciClass container = parentElement as SciClass;
            if (container != null) {
                SciElement method = Basics.SciUtils.AddNewOperator(container, template);
                if(method != null) {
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
