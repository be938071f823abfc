/*
 * Swallows an extension subtree: every child tag returns this handler, and end tags and attribute
 * tables are ignored.
 */
using System;
using System.Collections;

namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIExtensionHandler : XMIHandler {

		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			return this;
		}

		public override void endElement(String uri, String localName, String qName) {}

		public override void setAttrLIst(Hashtable table) {}
	}
}
