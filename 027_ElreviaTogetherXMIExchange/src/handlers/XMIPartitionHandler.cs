/*
 * Parses a UML Partition into an XMIPartition and opens its contents list while Partition.contents
 * is open. Every opening tag is still delegated to the base handler, and closing tags are handled
 * only here.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIPartitionHandler : SimpleHandler
	{
		protected internal override XMIElement createXMIElement()
		{
			added = false;
			return new XMIPartition();
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			System.String ns = XMI11Import.getNamespace(qName);
			// The flag is set before delegating, so it is already open when the base handler sees
			// the tag.
			if (myNamespaceUml.Equals(ns) && "Partition.contents".Equals(localName))
			{
				((XMIPartition)myXMIElement).allowContent(true);
			}
			return base.startElement(uri, localName, qName);
		}

		public override void endElement(System.String utl, System.String localName, System.String qName)
		{
			System.String ns = XMI11Import.getNamespace(qName);
			if (myNamespaceUml.Equals(ns) && "Partition.contents".Equals(localName))
			{
				((XMIPartition)myXMIElement).allowContent(false);
			}
		}
	}
}
