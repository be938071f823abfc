/*
 * Creates an XMIActionState named by the handled tag; all parsing is inherited.
 */
using Elrevia.Together.XMIExchange.elements;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIActionStateHandler : SimpleHandler {

		protected internal override XMIElement createXMIElement() {
			added = false;
			return new XMIActionState(getHandledTag());
		}

	}
}
