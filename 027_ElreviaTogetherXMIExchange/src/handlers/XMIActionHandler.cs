/*
 * Builds an XMIAction and, while the tag's .operation child in the UML namespace is open, lets the
 * action accept a reference. The start tag opens this window and the matching end tag closes it.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIActionHandler : SimpleHandler {
		String myName;

		protected internal override void init(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent, XMIElement xmiElement) {
			base.init(parent,xmiElement);
			// Read once here and combined with .operation in both start and end handling.
			myName = getHandledTag();
		}

		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIAction();
		}

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			String ns = XMI11Import.getNamespace(qName);
			// For example, a handled tag of CallAction matches the child CallAction.operation.
			if (myNamespaceUml.Equals(ns) && (myName + ".operation").Equals(localName)) {
				((XMIAction) myXMIElement).allowReference(true);
				return this;
			}
			else
				return base.startElement(uri, localName, qName);
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns) && (myName + ".operation").Equals(localName)) {
					((XMIAction) myXMIElement).allowReference(false);
				}
			}
			catch (Exception ex) {
				// Errors in end handling are only printed.
				Diagnostic.printError(ex);
			}
		}
	}
}
