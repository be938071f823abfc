/*
 * Builds an XMIState from the handled tag name, so the state element receives the tag it was
 * parsed from.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public class XMIStateHandler : SimpleHandler
    {
        protected internal override XMIElement createXMIElement()
        {
            added = false;
            return new XMIState(getHandledTag());
        }
    }
}
