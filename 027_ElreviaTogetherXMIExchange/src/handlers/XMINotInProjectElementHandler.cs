/*
 * Builds an XMINotInProjectElement from the handled tag, such as Class or Interface, and absorbs
 * all nested tags without creating child handlers.
 */
using System;
using Elrevia.Together.XMIExchange.elements;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMINotInProjectElementHandler : SimpleHandler
	{
		protected internal override XMIElement createXMIElement()
		{
			added = false;
			return new XMINotInProjectElement(getHandledTag());
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			return this;
		}
	}
}
