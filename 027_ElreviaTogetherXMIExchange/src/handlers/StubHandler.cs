/*
 * Ignores every attribute table given to setAttrLIst; everything else comes from XMIHandler.
 */
using System.Collections;

namespace Elrevia.Together.XMIExchange.handlers {
	public class StubHandler : XMIHandler {
		public override void setAttrLIst(Hashtable table) {}
	}
}
