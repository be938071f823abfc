/*
 * Abstract performer that routes two post-rename actions to subclass hooks. One is an entity's
 * unique name change, given with the new and old names. The other is a change of the originating
 * entity's unique name as seen from a reference. Perform returns null either way.
 */
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
   public abstract class BasicPostUniqueNameChangePerformer : IPerformer 
   {
      #region IPerformer Members

      public virtual object Perform(PerformerAction nAction, params object[] data)
      {
         object result = null; 

         switch (nAction)
         {
            case PerformerAction.PERFORMER_ACTION_POST_UIN_CHANGE:
               // Slot 1 carries the new name and slot 2 the old one.
               PostUniqueNameChanged(data[0] as Entity, data[1] as string, data[2] as string);
               break;
            case PerformerAction.PERFORMER_ACTION_POST_ORIGIN_UIN_CHANGE:
               // Only two slots are read here, so a two-item array is enough.
               PostOriginUniqueNameChanged(data[0] as Reference, data[1] as string);
               break;
         }

         return result; 
      }
      #endregion

      protected abstract void PostUniqueNameChanged(Entity entity, string newPuin, string oldPuin); 
      protected abstract void PostOriginUniqueNameChanged(Reference reference, string newOriginEntityUin); 
   }
}
