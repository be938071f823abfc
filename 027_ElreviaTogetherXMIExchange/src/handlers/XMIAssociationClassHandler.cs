/*
 * Builds an XMIAssociationClass. On the second import pass it can also record a binary association
 * class as a plain association plus a tagged value that names the class. Class.isActive start tags
 * stay with this handler and set a flag, and their end tags clear it; other tags go to the base
 * handler. Errors at a start tag are printed and this handler keeps the child. Errors at an end
 * tag also raise an import error.
 */
using System;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIAssociationClassHandler : SimpleHandler {
		public static readonly String ASSOCIATION_CLASS = "AssociationClass";
		private bool myActiveAllowed;

		protected internal override XMIElement createXMIElement() {
			added=false;
			return new XMIAssociationClass();
		}

		// create handler for current element, with given namespace, name
		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("Class.isActive".Equals(localName)) {
						myActiveAllowed = true;
						return this;
					} else
						return base.startElement(uri, localName, qName);
				} else
					return base.startElement(uri, localName, qName);
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
			}
			return this;
		}

		public override void endElement(String uri, String localName, String qName) {
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("Association.connection".Equals(localName)) {
						// The conversion needs three things together: the end of
						// Association.connection, pass 2, an element whose isNary is false, and an
						// exporter name with the checked prefix; convert may give null.
						if ((XMI11Import.getPass() == 2) && (!((XMIAssociationClass) myXMIElement).isNary()) && XMI11Import.getExporterName().StartsWith("Unisys.JCR")) {
							XMIAssociation assoc = ((XMIAssociationClass) myXMIElement).convert();
							if (assoc != null) {
								String assocID = assoc.getId();
								if (assocID != null && assocID.Length > 0) {
									// Reference input is opened only around setReference, so the
									// tagged value points at the new association id; its value is
									// the class FQN after renaming.
									XMITaggedValue taggedValue = new XMITaggedValue();
									taggedValue.allowReference(true);
									taggedValue.setReference(assocID);
									taggedValue.allowReference(false);
									taggedValue.setTag("associationAsClass");
									taggedValue.setValue(Renamer.getNewFqn(((XMIClass) myXMIElement).getFQNName()));

									// The tagged value is added only when the converted
									// association has a non-empty id.
									XMIImportUtils.addXMIElement(taggedValue,null);
								}
							}
						}
					} else if ("Class.isActive".Equals(localName))
						myActiveAllowed = false;
				}
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Association"));
			}
		}
	}
}
