/*
 * Parses a UML Guard into an XMIGuard and attaches its boolean expression.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
    public class XMIGuardHandler : SimpleHandler
    {

        protected internal override XMIElement createXMIElement()
        {
            added = false;
            return new XMIGuard();
        }

        public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
        {
            // The base handler runs first because it creates the child handler whose element
            // becomes the guard's expression.
            XMLParserHandler returnHandler = base.startElement(uri, localName, qName);
            System.String ns = XMI11Import.getNamespace(qName);
            if (myNamespaceUml.Equals(ns) && "BooleanExpression".Equals(localName))
            {
                try
                {
                    ((XMIGuard)myXMIElement).setExpression((XMIExpression)((XMIExpressionHandler)returnHandler).getXMIElement());
                }
                catch (System.Exception)
                {
                    // If the returned handler is not an XMIExpressionHandler, the cast fails and
                    // the guard keeps no expression. Only a diagnostic is printed, and the
                    // returned handler is still used.
                    Diagnostic.print("unknown error in XMIGuardHandler startElement");
                }
            }
            return returnHandler;
        }
    }
}
