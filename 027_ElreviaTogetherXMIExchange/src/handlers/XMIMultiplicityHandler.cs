/*
 * Builds an XMIMultiplicity for the owner and keeps all nested tags in this handler, because
 * startElement always returns itself instead of creating child handlers.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIMultiplicityHandler : XMIHandler
	{
		protected internal override void init(Entity parent, XMIElement xmiElement)
		{
			added = false;
			base.init(parent, xmiElement);
			myXMIElement = new XMIMultiplicity();
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			return this;
		}
	}
}
