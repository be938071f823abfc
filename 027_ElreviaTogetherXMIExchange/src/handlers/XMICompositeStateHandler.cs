/*
 * Creates an XMIState with the fixed kind CompositeState, whatever tag this handler was registered
 * for.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMICompositeStateHandler : SimpleHandler{

		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIState("CompositeState");
		}
	}
}
