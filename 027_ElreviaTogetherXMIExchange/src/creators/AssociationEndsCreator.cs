using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.XMIExchange.Registry;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Association Ends creator.
	/// </summary>
	public class AssociationEndsCreator : CreatorBase {

        /// <summary>
        /// Create UML element on TogetherJ.
        /// </summary>
        public override void createElement(XMIElement parent, XMIElement element)
        {
            ((XMIAssociationClass)parent).createEndLinks();
        }
	}
}
