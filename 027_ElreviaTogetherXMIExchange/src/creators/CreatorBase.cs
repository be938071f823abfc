using Elrevia.SCI;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.XMIExchange.Registry;

namespace Elrevia.Together.XMIExchange.creators{
	/// <summary>
	/// Common class for all UML diagram creators.
	/// </summary>
	public class CreatorBase : IXMIElementCreator
    {
        /// <summary>
        /// Returns creator's priority.
        /// </summary>
        public virtual int getPriority()
        {
            // Every creator in this base class has the same priority, 0.
            return 0;
        }

        /// <summary>
        /// Create UML element on TogetherJ.
        /// </summary>
        public virtual void createElement(XMIElement parent, XMIElement element)
        {
            // The parent must already have its entity. Properties are copied only when creation
            // produced an entity, so a failed create is skipped silently.
            element.createRwiElement( parent.getRwiElement());
            if(element.getRwiElement() != null)
                element.setEntityProperties();
        }
	}
}
