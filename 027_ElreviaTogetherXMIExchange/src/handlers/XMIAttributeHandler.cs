/*
 * Builds an XMIAttribute and switches it into type capture or initial-value capture while
 * StructuralFeature.type or Attribute.initialValue is open. The inType flag mirrors the type
 * window. Inside that window other UML tags are not delegated, so their idrefs reach this
 * attribute. Failures are printed and reported as numbered import errors.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIAttributeHandler : SimpleHandler {
		private bool inType;

		protected internal override XMIElement createXMIElement() {
			added = false;
			return new XMIAttribute();
		}

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					// The assignment inside the call keeps inType and the element's type window in
					// step.
					if ("StructuralFeature.type".Equals(localName))
						((XMIAttribute) myXMIElement).setAllowType(inType = true);
					else if ("Attribute.initialValue".Equals(localName))
						((XMIAttribute) myXMIElement).setAllowValue(true);
					// The type written as Classifier > Namespace.ownedElement > DataType xmi.idref
					// is a reference: its tags stay here, so the idref reaches the attribute.
					else if (!inType)
						return base.startElement(uri, localName, qName);
				} else
					return base.startElement(uri, localName, qName);
				// Reached for the two window tags and for UML tags inside the type window, so this
				// handler keeps their children.
				return this;
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("Unknown_import_error_1"));
				return this;
			}
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("StructuralFeature.type".Equals(localName))
						((XMIAttribute) myXMIElement).setAllowType(inType = false);
					else if ("Attribute.initialValue".Equals(localName))
						((XMIAttribute) myXMIElement).setAllowValue(false);
				}
			}
			catch (Exception ex) {
				// Here the error is reported before it is printed, the reverse of the order used
				// in startElement.
				error(new XMIException("Unknown_import_error_2"));
				Diagnostic.printError(ex);
			}
		}
	}
}
