/*
 * Creates an XMIComment for its tag and otherwise parses like SimpleHandler.
 */
using Elrevia.Together.XMIExchange.elements;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMICommentHandler : SimpleHandler {
		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIComment();
		}
	}
}
