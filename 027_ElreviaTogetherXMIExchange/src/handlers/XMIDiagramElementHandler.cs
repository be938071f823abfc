/*
 * Creates an XMIDiagramElement bound to the parent entity passed to init; that parent is held in
 * myRwiDiagram for the construction.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIDiagramElementHandler : SimpleHandler {

		private Entity myRwiDiagram;

		protected internal override XMIElement createXMIElement() {
			added=false;
			// Runs inside base init, so init sets myRwiDiagram before it.
			return new XMIDiagramElement(myRwiDiagram);
		}

		protected internal override void init(Entity parent, XMIElement xmiElement) {
			myRwiDiagram = parent;
			base.init(parent,xmiElement);
		}
	}
}
