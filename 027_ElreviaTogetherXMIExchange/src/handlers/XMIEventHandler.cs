/*
 * Builds an XMIEvent named by the handled tag and collects parameter names as its arguments. A UML
 * Parameter start tag switches myOwner to parameter mode and keeps the tag here. From then on, the
 * name in each attribute table becomes an argument instead of setting event properties. Non-UML
 * tags and exceptions leave this handler in charge.
 */
using System;
using System.Collections;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers {

	public class XMIEventHandler : SimpleHandler {
		private const int OWNER_PARAMETER = 1;
		private const int OWNER_EVENT = 0;

		private int myOwner;

		private XMIParameter myXMIParameter;

		protected internal override XMIElement createXMIElement() {
			// Each new element starts in event mode.
			myOwner = OWNER_EVENT;
			added=false;
			return new XMIEvent(getHandledTag());
		}

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			myCurrentElement = localName;
			XMLParserHandler handler = null;
			try {
				String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns)) {
					if ("Parameter".Equals(localName)) {
						myOwner = OWNER_PARAMETER;
					} else {
						handler = base.startElement(uri, localName, qName);
					}
				}
			}
			catch (Exception ex) {
				Diagnostic.printError(ex);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Event"));
			}

			if (handler != null)
				return handler;
			return this;
		}

		public override void setAttrLIst(Hashtable table) {
			try {
				// In parameter mode, a table with no name adds nothing, and a null table throws
				// inside the try, so only its message is printed.
				if (myOwner == OWNER_PARAMETER) {
					String name = (String) table["name"];
					if (name != null) {
						((XMIEvent) myXMIElement).setArgument(name);
					}
				} else {
					base.setAttrLIst(table);
				}
			}
			catch (Exception ex) {
				Diagnostic.print(ex.Message);
			}
		}
	}
}
