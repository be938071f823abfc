/*
 * Creates an XMIExtensionPoint for its tag, marked not yet added; parsing otherwise follows
 * SimpleHandler.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIExtensionPointHandler : SimpleHandler {
		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIExtensionPoint ();
		}

	}
}
