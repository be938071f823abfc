/*
 * Uses StubHandler unchanged; attribute tables given to it are dropped.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMICompositeStateSubvertexHandler : StubHandler {}

}
