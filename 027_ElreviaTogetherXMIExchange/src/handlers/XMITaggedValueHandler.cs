/*
 * Parses a UML TaggedValue into an XMITaggedValue and routes text to its tag or its value by the
 * element opened last. TaggedValue.modelElement is consumed here and allows references until it
 * closes; other tags are delegated.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMITaggedValueHandler : XMIHandler
	{
		protected internal override void init(Entity parent, XMIElement xmiElement)
		{
			added = false;
			base.init(parent, xmiElement);
			myXMIElement = new XMITaggedValue();
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			XMLParserHandler returnHandler = this;
			// Recorded for every child tag so setValue can tell which part the text belongs to;
			// endElement never clears it.
			myCurrentElement = localName;

			try
			{
				System.String ns = XMI11Import.getNamespace(qName);

				if (myNamespaceUml.Equals(ns))
				{
					if ("TaggedValue.modelElement".Equals(localName))
					{
						((XMITaggedValue)myXMIElement).allowReference(true);
					}
					else
					{
						return base.startElement(uri, localName, qName);
					}
				}
				else
				{
					return base.startElement(uri, localName, qName);
				}
				return returnHandler;
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
				error(new XMIException("xmi.import.error.unknown.in", "UML:TaggedValue"));
				return returnHandler;
			}
		}

		public override void endElement(System.String uri, System.String localName, System.String qName)
		{
			try
			{
				System.String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns) && "TaggedValue.modelElement".Equals(localName))
				{
					((XMITaggedValue)myXMIElement).allowReference(false);
				}
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
			}
		}

		public override void setValue(System.String value)
		{
			// Trimming means "  high " is stored as "high"; a null value passes through untrimmed.
			if (value != null)
				value = value.Trim();

			// TaggedValue.dataValue and TaggedValue.value both fill the value, and
			// ModelElement.name fills the tag; text under any other tag is ignored.
			if ("TaggedValue.dataValue".Equals(myCurrentElement) || "TaggedValue.value".Equals(myCurrentElement))
			{
				((XMITaggedValue)myXMIElement).setValue(value);
			}

			if ("ModelElement.name".Equals(myCurrentElement))
			{
				((XMITaggedValue)myXMIElement).setTag(value);
			}
		}
	}
}
