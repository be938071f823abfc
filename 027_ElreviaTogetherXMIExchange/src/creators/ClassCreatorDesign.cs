using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Class creator in Design.
	/// </summary>
	public class ClassCreatorDesign : CreatorBase {

        /// <summary>
        /// Create UML Class on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element) {
            ((XMIClass)element).createRwiElementDesign(parent.getRwiElement());
            // Properties are set without a null check on the created entity, unlike CreatorBase.
            element.setEntityProperties();
		}
	}
}
