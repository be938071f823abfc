/*
 * Inherits StubHandler as is; attribute tables given to it are ignored.
 */
namespace Elrevia.Together.XMIExchange.handlers {
	public class XMICollaborationHandler : StubHandler {}
}
