/*
 * Inherits StubHandler unchanged, so attribute tables passed here are ignored.
 */
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIAssociationConnectionHandler : StubHandler {}
}
