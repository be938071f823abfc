/*
 * Abstract performer that handles only the post-set-participants action. It passes the first three
 * arguments to PostSetParticipants as the link, source and destination entities, and returns null.
 */
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public abstract class BasicPostSetParticipantsPerformer : IPerformer 
    {
        #region IPerformer Members

        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
           object result = null; 
           
           switch (nAction)
           {
              case PerformerAction.PERFORMER_ACTION_POST_SET_PARTICIPANTS: 
                 // The array must hold at least three items or indexing throws; a non-Entity item
                 // arrives as null.
                 PostSetParticipants( data[0] as Entity, data[1] as Entity, data[2] as Entity);
                 break;
           }
             
           return result;
        }
        #endregion

        protected abstract void PostSetParticipants(Entity link, Entity source, Entity destination); 
    }
}
