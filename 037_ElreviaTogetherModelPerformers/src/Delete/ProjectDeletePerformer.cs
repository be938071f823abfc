/*
 * Accepts every delete request for a project and returns true from Delete without doing any work
 * of its own.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.Delete
{
    public class ProjectDeletePerformer : BasicDeletePerformer
    {
        protected override bool CanDelete(Entity entity)
        {
            return true;
        }

        protected override bool Delete(Entity entity)
        {
            return true;
        }
    }

}
