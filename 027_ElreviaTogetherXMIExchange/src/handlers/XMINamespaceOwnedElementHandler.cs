/*
 * Passes every child tag to the base handler. All attributes of the namespace element itself are
 * dropped, because setAttribute does nothing.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public class XMINamespaceOwnedElementHandler : XMIHandler
    {
        public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
        {
            return base.startElement(uri, localName, qName);
        }

        public override void setAttribute(System.String url, System.String localName, System.String value)
        {
        }
    }
}
