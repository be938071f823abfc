/*
 * Creates an indexer inside a class for a create request. The parent code element must be a
 * SciClass, AddNewIndexer builds the member from the template, and a descriptor is made for it.
 * Any other parent, or a failed add, yields null, and afterCreateSciElement is not called here.
 */
using Elrevia.SCI;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class CreateIndexerPerformer : SciCreateNodePerformer, MemberTrait
    {
        protected override UniqueNameDescriptor CreateUNDescriptor(SciElement parentElement, Entity template)
        {
            UniqueNameDescriptor uniqueName = null;
            SciClass container = parentElement as SciClass;
            if (container != null) {
                SciElement indexer = Basics.SciUtils.AddNewIndexer(container, template);
                if (indexer != null) {
                    uniqueName = Basics.SciUtils.CreateUNDescriptor(indexer);
                }
            }
            return uniqueName;
        }
        
        protected override SciElementKind GetElementKind(Entity template)
        {
            return SciElementKind.INDEXER;
        }
    }

}
