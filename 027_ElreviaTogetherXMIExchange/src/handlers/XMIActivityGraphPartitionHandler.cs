/*
 * Inherits StubHandler unchanged, so its attribute tables are dropped.
 */
using Elrevia.Together.XMIExchange.elements;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIActivityGraphPartitionHandler : StubHandler {}
}
