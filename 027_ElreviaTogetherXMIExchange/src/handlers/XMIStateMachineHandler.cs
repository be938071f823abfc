/*
 * Builds an XMIStateMachine tied to the handler's current model entity; content parsing is
 * inherited from the base handler.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public class XMIStateMachineHandler : SimpleHandler
    {
        protected internal override XMIElement createXMIElement()
        {
            added = false;
            return new XMIStateMachine(myRwiElement);
        }
    }
}
