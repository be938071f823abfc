/*
 * Builds an XMIAssociationEnd bound to its owning association element. Reference input is open
 * while an AssociationEnd.participant or AssociationEnd.type child is open. init picks the owner
 * type from the parent element's registry class, so the parent must be an XMIAssociation or an
 * XMIAssociationClass. Errors are printed and reported as import errors for UML:AssociationEnd.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIAssociationEndHandler : XMIHandler {
		protected internal override void init(Elrevia.Together.OpenAPI3.Model.Elements.Entity parent, XMIElement xmiElement) {
			added=false;
			base.init(parent,xmiElement);
			// A registry class of xmi:association casts the parent to XMIAssociation. Any other
			// value casts it to XMIAssociationClass, and that cast throws if the parent is not
			// one.
			if ("xmi:association".Equals(xmiElement.getRegClass()))
				myXMIElement = new XMIAssociationEnd((XMIAssociation) xmiElement);
			else
				myXMIElement = new XMIAssociationEnd((XMIAssociationClass) xmiElement);
		}

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("AssociationEnd.participant".Equals(localName))
						((XMIAssociationEnd) myXMIElement).setAllowReference(true);
					else if ("AssociationEnd.type".Equals(localName))
						((XMIAssociationEnd) myXMIElement).setAllowReference(true);
					else
						return base.startElement(uri, localName, qName);
				} else
					return base.startElement(uri, localName, qName);
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:AssociationEnd"));
			}
			// Participant and type start tags fall through to here, so this handler keeps their
			// children.
			return this;
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					// Both end tags close the same single flag on the element.
					if ("AssociationEnd.type".Equals(localName))
						((XMIAssociationEnd) myXMIElement).setAllowReference(false);
					else if ("AssociationEnd.participant".Equals(localName))
						((XMIAssociationEnd) myXMIElement).setAllowReference(false);
				}
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:AssociationEnd"));
			}
		}

	}
}
