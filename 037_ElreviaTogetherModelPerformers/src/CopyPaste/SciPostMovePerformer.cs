/*
 * After a move, resets the moved entity's dependency participants using its old uin. Nothing is
 * done when either the entity or the old uin is null.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelPerformers.CopyPaste
{
    public class SciPostMovePerformer : BasicPostMovePerformer
    {
        public SciPostMovePerformer()
        {
        }

        protected override void PostMove(
            Entity movedEntity, 
            string oldUin, 
            Entity oldParent, 
            Reference postReference)
        {
            if (movedEntity == null || oldUin == null) return;
            DMPerformerUtil.ResetDependencyParticipants(movedEntity, oldUin);
        }
    }
}
