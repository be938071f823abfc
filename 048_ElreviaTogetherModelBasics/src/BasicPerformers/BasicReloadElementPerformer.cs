/*
 * Abstract performer that, for the reload-element action only, asks the subclass to reload the
 * given entity. It returns the UniqueNameDescriptor that Reload produces, and returns null for
 * other actions.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public abstract class BasicReloadElementPerformer : IPerformer 
    {
        #region IPerformer Members

        public virtual object Perform(PerformerAction nAction, params object[] data)
        {
            Object result = null; 
            switch (nAction)
            {
                case PerformerAction.PERFORMER_ACTION_RELOAD_ELEMENT: 
                    // A non-Entity first argument reaches Reload as null.
                    result = Reload(data[0] as Entity); 
                    break; 
            }
            return result; 
        }
        #endregion

        protected abstract UniqueNameDescriptor Reload(Entity entity); 
    }
}
