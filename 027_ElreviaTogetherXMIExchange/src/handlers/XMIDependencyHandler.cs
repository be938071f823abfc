/*
 * Builds an XMIDependency and tells it which role the current children belong to. The role is 1
 * inside Dependency.supplier and 2 inside Dependency.client, and goes back to 0 when either
 * closes. Every start tag is still delegated to the base handler after the role is set. Errors are
 * printed and reported for UML:Dependency.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIDependencyHandler : SimpleHandler {
		private int myCurrentRole;

		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIDependency();
		}

		protected internal override void init(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent,XMIElement xmiElement) {
			base.init(parent,xmiElement);
			myXMIElement = new XMIDependency();
		}

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			try {
				myCurrentElement = localName;
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("Dependency.supplier".Equals(localName)) {
						// The field and the element's role are set together, so they always agree.
						myCurrentRole = 1;
						((XMIDependency) myXMIElement).setCurrentRole(myCurrentRole);
					} else if ("Dependency.client".Equals(localName)) {
						myCurrentRole = 2;
						((XMIDependency) myXMIElement).setCurrentRole(myCurrentRole);
					}
				}
				return base.startElement(uri, localName, qName);
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Dependency"));
			}
			// Reached only after an exception, so this handler takes the child.
			return this;
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				myCurrentElement = localName;
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("Dependency.supplier".Equals(localName)) {
						// Closing either role resets it to 0. For example, supplier sets 1, its
						// end tag sets 0, and a later client tag sets 2.
						myCurrentRole = 0;
						((XMIDependency) myXMIElement).setCurrentRole(myCurrentRole);
					} else if ("Dependency.client".Equals(localName)) {
						myCurrentRole = 0;
						((XMIDependency) myXMIElement).setCurrentRole(myCurrentRole);
					}
				}
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Dependency"));
			}
		}
	}
}
