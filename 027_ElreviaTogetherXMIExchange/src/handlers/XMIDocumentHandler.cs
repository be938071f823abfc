/*
 * Keeps the entity it was initialised with as its owner. The one-argument init starts at a root
 * entity with no parent XMI element.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIDocumentHandler : XMIHandler {
		private Entity myRwiOwner;

		protected internal override void init(Entity parent,XMIElement xmiElement) {
			base.init(parent,xmiElement);
			myRwiOwner = parent;
		}

		public virtual void init(Entity root) {
			base.init(root,null);
			myRwiOwner = root;
		}

	}
}
