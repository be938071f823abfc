/*
 * Builds an operation's Entity through the design-model path on the parent's Entity and then
 * applies the element's properties to it.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Operation creator in Design.
	/// </summary>
	public class OperationCreatorDesign : CreatorBase {
	    
        /// <summary>
        /// Create Operation on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element)
        {
            ((XMIOperation)element).createRwiElementDesign(parent.getRwiElement());
            // Runs directly after the design-side creation, in the same call.
            element.setEntityProperties();
        }
	}
}
