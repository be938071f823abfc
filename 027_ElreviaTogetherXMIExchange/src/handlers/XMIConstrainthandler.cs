/*
 * Builds an XMIConstraint. When a UML BooleanExpression child starts, it takes the expression
 * element from the handler the base returned and stores it on the constraint. That handler is
 * returned in every case. A failed cast prints a message and leaves the constraint without the
 * expression.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIConstrainthandler : SimpleHandler {
		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIConstraint();
		}

			// set the handler for the name element
		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			XMLParserHandler handler = base.startElement(uri, localName, qName);
			String ns = XMI11Import.getNamespace(qName);
			if ((myNamespaceUml.Equals(ns)) &&
				("BooleanExpression".Equals(localName))) {
				try {
					((XMIConstraint) myXMIElement).setExpression((XMIExpression) ((XMIExpressionHandler) handler).getXMIElement());
				}
				catch (Exception) {
					Diagnostic.print("unknown error in XMIGuardHandler startElement");
				}
			}
			return handler;
		}
	}
}
