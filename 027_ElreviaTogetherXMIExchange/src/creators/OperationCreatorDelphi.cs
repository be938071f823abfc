/*
 * Builds an operation's Entity through the Delphi-specific path on the parent's Entity, then
 * applies the element's properties to it.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Operation creator in Source Delphi.
	/// </summary>
	public class OperationCreatorDelphi : CreatorBase{
	    
        /// <summary>
        /// Create Operation on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element)
        {
            ((XMIOperation)element).createRwiElementDelphi(parent.getRwiElement());
            // Properties are applied only when the Delphi path produced an Entity; a null result
            // skips this step.
            if(element.getRwiElement() != null)
                element.setEntityProperties();
        }
	}
}
