/*
 * Creates an XMIComponent for its tag, marked not yet added; parsing otherwise follows
 * SimpleHandler.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIComponentHandler : SimpleHandler {

		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIComponent();
		}

	}
}
