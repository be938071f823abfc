using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.handlers {
	/// <summary>
	/// Base for handlers that build one fresh import element per tag through createXMIElement.
	/// </summary>
	public abstract class SimpleHandler : XMIHandler {
		//does create handler, take svironment, call creator for xmi element, call init in xmi element
		//creation for subclases as this function will be called in base class for createAndCallHandler
		protected internal  abstract XMIElement createXMIElement();

		/// <summary>
		/// The base init runs first, then the created element replaces whatever base init assigned
		/// to myXMIElement.
		/// </summary>
		protected internal override void init(Entity parent,XMIElement xmiElement){
			base.init(parent,xmiElement);
			myXMIElement = createXMIElement();
		}

	}
}
