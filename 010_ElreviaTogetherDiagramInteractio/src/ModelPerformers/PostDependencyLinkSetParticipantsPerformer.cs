/*
 * After a dependency link's source or destination is set, rebinds the messages under the link's
 * parent entity through ActionUtil.RebindMessages. The constructor only calls the base
 * constructor.
 */
using Elrevia.Together.DiagramInteraction.Util;
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;
namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    class PostDependencyLinkSetParticipantsPerformer : BasicPostSetParticipantsPerformer
    {
        public PostDependencyLinkSetParticipantsPerformer()
            : base()
        {
        }
        
        #region PostSetParticipants
        protected override void PostSetParticipants(Entity link, Entity source, Entity destination)
        {
            ActionUtil.RebindMessages(link.getParent());
        }
        #endregion //PostSetParticipants
    }
}
