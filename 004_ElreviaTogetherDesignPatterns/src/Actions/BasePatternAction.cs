using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.Diagram.Basics.Actions;
using IAction = Elrevia.Together.OpenAPI3.Actions.IAction;
using AbstractAction = Elrevia.Together.OpenAPI3.Actions.Utils.AbstractAction;

namespace Elrevia.Together.DesignPatterns.Actions
{
    /// <summary>
    /// Base pattern acton.
    /// </summary>
    abstract class BasePatternAction
    : BaseDiagramAction
    , ICreateElementAction
    , IAction
    {

        #region Constructors

        /// <summary>
        /// Default constructor 
        /// </summary>
        public BasePatternAction()
        {
        }

        public BasePatternAction(AbstractAction.ActionInitializer initializer):base(initializer)
        {
        }

        #endregion

        #region Protectes methods

        /// <summary>
        /// resource manager 
        /// </summary>
         protected IResProvider ResProvider
         {
             get
             {
                 // The provider is fetched again on every access rather than cached.
                 return ResourcesAccess.ResManager.CallerResourceProvider();    
             }
         }

        #endregion

        protected static bool IsPattern(Entity entity)
        {
            // An entity counts as a pattern only when its "$registrationClass" property is exactly
            // "Pattern"; a null entity is never a pattern.
            return entity != null && "Pattern".Equals(entity.getPropertyValue("$registrationClass"));
        }

        #region ICreateElementAction

         /// <summary>
        /// Returns a metaclass to be created by the action. 
        /// </summary>
        public string ElementMetaclass
        {
            get
            {
                // Null here means this action does not name a metaclass for the element it
                // creates.
                return null;
            }
        }

        
        /// <summary>
        /// Returns a RegistrationClass to be created by the action. 
        /// </summary>
        public string ElementRegistrationClass
        {
            get
            {
                return null; 
            }
        }

        #endregion
    }
}
