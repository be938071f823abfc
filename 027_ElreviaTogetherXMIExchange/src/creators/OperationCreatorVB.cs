using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Operation creator in Source Visual Basic.
	/// </summary>
	public class OperationCreatorVB : CreatorBase {
	    
        /// <summary>
        /// Create Operation on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element)
        {
            ((XMIOperation)element).createRwiElementVB(parent.getRwiElement());
            // A VB operation that could not be created is skipped without an error.
            if(element.getRwiElement() != null)
                element.setEntityProperties();
        }
	}
}
