/*
 * Declares a source of XMLParserHandler instances through a single GetHandler method.
 */
namespace Elrevia.Together.XMIExchange.Registry;

using handlers = Elrevia.Together.XMIExchange.handlers;

public interface IHandlerProvider
{
   handlers.XMLParserHandler GetHandler();
}
