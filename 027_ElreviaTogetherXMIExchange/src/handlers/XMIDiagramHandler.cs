/*
 * Creates an XMIDiagram for its tag, marked not yet added, and otherwise parses like
 * SimpleHandler.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIDiagramHandler : SimpleHandler {

		private Entity myRwiOwner;

		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIDiagram();
		}

	}
}
