/*
 * Concrete performer for reference collection lifecycle events. By default, initialization and
 * modification simply accept. Reload and unload act on the design model diagram whose ID matches
 * the collection's unique name. Subclasses can override any of the four virtual hooks.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
   public class BasicRefCollectionPerformer : IPerformer 
   {
      #region IPerformer Members

      public virtual object Perform(PerformerAction nAction, params object[] data)
      { 
         // Starts as true, unlike the other performers, so reload, unload and unhandled actions
         // all return true.
         Object result = true;
         switch (nAction)
         {
            case PerformerAction.PERFORMER_ACTION_REF_COLLECTION_INIT: 
               result = Initialized(data[0] as ReferenceCollection); 
               break;
            case PerformerAction.PERFORMER_ACTION_REF_COLLECTION_RELOAD: 
               Reloaded(data[0] as ReferenceCollection); 
               break;
            case PerformerAction.PERFORMER_ACTION_REF_COLLECTION_UNLOAD: 
               Unloaded(data[0] as ReferenceCollection); 
               break;
            case PerformerAction.PERFORMER_ACTION_REF_COLLECTION_MODIFIED: 
               result = Modified(data[0] as ReferenceCollection, data[1] as ElementDelta); 
               break;
         }

         return result; 
      }
      #endregion

      // ReferenceCollection Modification 
      protected virtual bool Modified(ReferenceCollection refColl, ElementDelta delta) 
      {
         return true; 
      }

      // ReferenceCollection Reload
      protected virtual void Reloaded(ReferenceCollection refColl) 
      {
          // The collection is cast to Element to reach its unique name, whose ID is used to look
          // up the design node. A node that is not an IDSDiagram becomes null here.
          IDSDiagram diagram = DesignModelAccess.Model.FindById(((Element)refColl).getUniqueName().getID()) as IDSDiagram; 

          DesignModelAccess.Model.ReloadDiagram(diagram, true); 
      }

      // ReferenceCollection load
      protected virtual bool Initialized(ReferenceCollection refColl) 
      {
         return true;
      }

      // ReferenceCollection unload

      protected virtual void Unloaded(ReferenceCollection refColl) 
      {
         // Uses the same ID lookup as Reloaded, but asks the model to unload the diagram instead
         // of reloading it.
         IDSDiagram diagram = DesignModelAccess.Model.FindById(((Element)refColl).getUniqueName().getID()) as IDSDiagram; 

         DesignModelAccess.Model.UnloadDiagram(diagram); 
      }

   }
}
