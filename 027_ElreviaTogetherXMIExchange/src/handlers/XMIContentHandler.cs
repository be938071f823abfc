/*
 * A plain XMIHandler subclass with no overrides, so all behaviour is inherited.
 */
namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIContentHandler : XMIHandler {}
}
