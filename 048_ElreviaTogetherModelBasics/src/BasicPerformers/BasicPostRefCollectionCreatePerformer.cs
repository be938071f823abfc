/*
 * Abstract performer that reacts only to the post-reference-create action. It reads the arguments
 * as parent entity, reference collection and template entity, and hands them to the subclass's
 * PostCreate.
 */
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public abstract class BasicPostRefCollectionCreatePerformer : IPerformer 
    {
        #region IPerformer Members

        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
           object result = null; 
           
           switch (nAction)
           {
              case PerformerAction.PERFORMER_ACTION_POST_REF_CREATE: 
                 PostCreate(data[0] as Entity, data[1] as ReferenceCollection, data[2] as Entity);
                 break;
           }
             
           // This implementation always returns null, because result is never assigned.
           return result; 
        }
        #endregion

        protected abstract void PostCreate(Entity parent, ReferenceCollection refCollection, Entity template); 
    }
}
