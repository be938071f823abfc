/*
 * Builds an XMIBinding and marks which part is being read: supplier, client or argument. Each part
 * is allowed from its start tag until its end tag. Every start tag is still delegated to the base
 * handler after its flag is set, so children get their own handlers. myCurrentElement records the
 * last tag seen, whether it starts or ends.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIBindingHandler : SimpleHandler {
		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIBinding();
		}

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			try {
				// Set before the namespace check, so it tracks non-UML tags too.
				myCurrentElement = localName;
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("Binding.supplier".Equals(localName))
						((XMIBinding) myXMIElement).setSupplierAllowed(true);
					else if ("Binding.client".Equals(localName))
						((XMIBinding) myXMIElement).setClientAllowed(true);
					else if ("Binding.argument".Equals(localName))
						((XMIBinding) myXMIElement).setArgumentAllowed(true);
				}
				return base.startElement(uri, localName, qName);
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Binding"));
			}
			// Reached only after an exception; the error is reported and this handler takes the
			// child.
			return this;
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				myCurrentElement = localName;
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("Binding.supplier".Equals(localName))
						((XMIBinding) myXMIElement).setSupplierAllowed(false);
					else if ("Binding.client".Equals(localName))
						((XMIBinding) myXMIElement).setClientAllowed(false);
					else if ("Binding.argument".Equals(localName))
						((XMIBinding) myXMIElement).setArgumentAllowed(false);
				}
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Binding"));
			}
		}
	}
}
