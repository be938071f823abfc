/*
 * Abstract performer for the post-reference-create action, the same action code the collection
 * variant uses. Here the arguments are read as parent and child references plus a reference
 * collection, and then passed to PostCreate.
 */
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public abstract class BasicPostReferenceCreatePerformer : IPerformer 
    {
        #region IPerformer Members

        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
           object result = null; 
           
           switch (nAction)
           {
              case PerformerAction.PERFORMER_ACTION_POST_REF_CREATE: 
                 // A slot of the wrong type reaches PostCreate as null rather than throwing.
                 PostCreate( data[0] as Reference, data[1] as Reference, data[2] as ReferenceCollection);
                 break;
           }
             
           return result; 
        }
        #endregion

        protected abstract void PostCreate(Reference parent, Reference child, ReferenceCollection refCollection); 
    }
}
