/*
 * Creates an XMIAssociation for its tag. Its end-tag handling only reads the namespace; on any
 * exception it prints the error and reports an unknown import error for UML:Association.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIAssociationHandler : SimpleHandler {
		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIAssociation();
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					"Association.connection".Equals(localName);
				}
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Association"));
			}
		}
	}
}
