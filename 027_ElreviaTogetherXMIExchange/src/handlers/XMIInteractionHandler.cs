/*
 * Builds an XMIInteraction tied to the handler's current model entity; everything else is
 * inherited.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public class XMIInteractionHandler : SimpleHandler
    {

        protected internal override XMIElement createXMIElement()
        {
            added = false;
            return new XMIInteraction(myRwiElement);
        }
    }
}
