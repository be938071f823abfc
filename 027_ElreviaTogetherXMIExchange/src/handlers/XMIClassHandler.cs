/*
 * Builds an XMIClass named by the handled tag and toggles two flags while child tags are open.
 * myActiveAllowed follows Class.isActive. The element's client-dependency flag follows
 * ModelElement.clientDependency. Errors are only printed, and no import error is raised.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;


namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIClassHandler : SimpleHandler {
		private bool myActiveAllowed;

		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIClass(getHandledTag());
		}

		// create handler for current element, with given namespace, name
		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					// Class.isActive falls through to return this, so its contents stay here.
					// clientDependency is still delegated after its flag is set.
					if ("Class.isActive".Equals(localName))
						myActiveAllowed = true;
					else if ("ModelElement.clientDependency".Equals(localName)) {
						((XMIClass) myXMIElement).setClientDependencyAllowed(true);
						return base.startElement(uri, localName, qName);
					} else
						return base.startElement(uri, localName, qName);
				} else
					return base.startElement(uri, localName, qName);
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
			}
			// Reached for Class.isActive and after any exception.
			return this;
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("Class.isActive".Equals(localName))
						myActiveAllowed = false;
					else if ("ModelElement.clientDependency".Equals(localName))
						((XMIClass) myXMIElement).setClientDependencyAllowed(false);
				}
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
			}
		}
	}
}
