/*
 * Builds an XMIClassifierRole with two input windows: references while ClassifierRole.base is
 * open, and messages while any tag starting with ClassifierRole.message is open. Both kinds of
 * window tag stay with this handler; other tags are delegated. Errors are printed and reported for
 * UML:ClassifierRole.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {

	public class XMIClassifierRoleHandler : SimpleHandler {

		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIClassifierRole();
		}

		protected internal override void init(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent,XMIElement xmiElement) {
			base.init(parent,xmiElement);
			// Starts the tag record at ClassifierRole; each later start tag overwrites it.
			myCurrentElement = "ClassifierRole";
		}

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			try {
				myCurrentElement = localName;
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("ClassifierRole.base".Equals(localName))
						((XMIClassifierRole) myXMIElement).allowReference(true);
					else if (localName.StartsWith("ClassifierRole.message"))
							((XMIClassifierRole) myXMIElement).allowMessage(true);
					else
						return base.startElement(uri, localName, qName);
				} else
					return base.startElement(uri, localName, qName);
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:ClassifierRole"));
			}
			// Reached for both kinds of window tag and after errors, so this handler keeps their
			// children.
			return this;
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("ClassifierRole.base".Equals(localName))
						((XMIClassifierRole) myXMIElement).allowReference(false);
					// The same prefix test as the start tag, so every tag that opened the message
					// window closes it.
					if (localName.StartsWith("ClassifierRole.message"))
							((XMIClassifierRole) myXMIElement).allowMessage(false);
				}
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:ClassifierRole"));
			}
		}
	}
}
