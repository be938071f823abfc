/*
 * Adds nothing to StubHandler; it only gives this element its own handler type.
 */
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
  using Elrevia.Together.XMIExchange.util;
  public class XMIDefferedEventsHandler:StubHandler
  {
  }
}
