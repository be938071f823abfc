/*
 * Abstract performer that splits property setting into a check and an apply step. The before-set
 * action returns CanSetValue's bool, boxed. The set action returns the Property from SetValueAux.
 * Both steps read element, property name, value and template from the same four slots.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public abstract class BasicPropertySetAuxPerformer : IPerformer 
    {
        #region IPerformer Members

        public virtual object Perform(PerformerAction nAction, params object[] data)
        { 
            // Any other action leaves this null, the same value SetValueAux could itself return.
            Object result = null; 
            switch (nAction)
            {
                case PerformerAction.PERFORMER_INTERNAL_ACTION_BEFORE_SET_PROPERTY: 
                    result = CanSetValue(data[0] as Element, data[1] as string, data[2] as string, data[3] as Element); 
                    break;
                case PerformerAction.PERFORMER_INTERNAL_ACTION_SET_PROPERTY: 
                    result = SetValueAux(data[0] as Element, data[1] as string, data[2] as string, data[3] as Element); 
                    break;
            }
            return result;
        }
        #endregion

        protected abstract bool CanSetValue(Element element, string propName, string propValue, Element template); 
        protected abstract Property SetValueAux(Element element, string propName, string propValue, Element template);
    }
}
