/*
 * Abstract performer that answers two lookups of a registration class name. One is for an existing
 * element, the other for a metaclass name with a template element and a parent entity. The
 * subclass's string is returned, and any other action yields null.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.ModelBasics.BasicPerformers 
{
    public abstract class BasicRegistrationClassPerformer : IPerformer 
    {
        #region IPerformer Members

        public virtual object Perform(PerformerAction nAction, params object[] data)
        { 
            Object result = null; 

            switch (nAction)
            {
                case PerformerAction.PERFORMER_ACTION_GET_REGISTRATION_CLASS_FOR_ELEMENT: 
                    result = GetRegistrationClassForElement(data[0] as Element); 
                    break;

                case PerformerAction.PERFORMER_ACTION_GET_REGISTRATION_CLASS_FOR_METACLASS: 
                    // Slot 0 is the metaclass name, slot 1 the template and slot 2 the parent.
                    result = GetRegistrationClassForMetaclass(data[0] as String, data[1] as Element, data[2] as Entity); 
                    break;

                default:
                break; 
            }
              
            return result; 
        }
        #endregion

        protected abstract string GetRegistrationClassForElement(Element element); 

        protected abstract string GetRegistrationClassForMetaclass(string metaClass, Element template, Entity parent); 
    }
}
