using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Operation creator in Source Cpp.
	/// </summary>
	public class OperationCreatorCpp : CreatorBase{
	    
        /// <summary>
        /// Create Operation on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element)
        {
            ((XMIOperation)element).createRwiElementCpp(parent.getRwiElement());
		    // Properties are copied only when the C++ operation exists.
		    if(element.getRwiElement() != null)
                element.setEntityProperties();
        }
	}
}
