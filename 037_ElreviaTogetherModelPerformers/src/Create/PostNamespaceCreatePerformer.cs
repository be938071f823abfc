/*
 * Overrides the post-create step for namespaces with an empty body, so nothing runs after a
 * namespace is created and the base PostCreate is not called.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Create
{
    public class PostNamespaceCreatePerformer : BasicPostCreatePerformer
    {
        protected override void PostCreate(Entity parent, Entity child, Entity template)
        {
            // No need for post-create actions. 
        }

    }
}
