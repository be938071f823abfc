/*
 * Declares an error handler that decides whether an XMLParserError is critical.
 */
namespace Elrevia.Together.XMIExchange.handlers;


public interface XMLParserErrorHandler
{
   bool isCritical(XMLParserError error);
}
