/*
 * Extends XMLParserHandler with access to the handled XMI element and its Entity, plus setters
 * that link a parent handler and an XMIErrorHandler.
 */
namespace Elrevia.Together.XMIExchange.Registry;

using Elrevia.Together.XMIExchange.handlers;

public interface IXMIHandler : XMLParserHandler
{
   Elrevia.Together.XMIExchange.elements.XMIElement getXMIElement();
   Elrevia.Together.OpenAPI3.Model.Elements.Entity getRwiElement();
   void setParentHandler(IXMIHandler handler);
   void setErrorHandler(XMIErrorHandler errorHandler);
}
