using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Operation creator in Source Code.
	/// </summary>
	public class OperationCreatorCS : CreatorBase{

        /// <summary>
        /// Create Operation on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element)
        {
            ((XMIOperation)element).createRwiElementCS(parent.getRwiElement());
            // Properties are set only when the C# operation was created.
            if(element.getRwiElement() != null)
                element.setEntityProperties();
        }
	}
}
