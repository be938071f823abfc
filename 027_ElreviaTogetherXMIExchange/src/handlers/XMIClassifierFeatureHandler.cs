/*
 * Passes every start tag straight to XMIHandler and adds no behaviour of its own.
 */
using System;
using Elrevia.Together.XMIExchange.util;


namespace Elrevia.Together.XMIExchange.handlers {
	public class XMIClassifierFeatureHandler : XMIHandler {
		public override XMLParserHandler startElement(String uri, String localName, String qName) {
			return base.startElement(uri, localName, qName);
		}

	}
}
