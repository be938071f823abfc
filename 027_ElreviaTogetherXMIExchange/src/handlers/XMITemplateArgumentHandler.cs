/*
 * Parses a UML TemplateArgument into an XMITemplateArgument and tells it when its argument or
 * binding section is open. Opening TemplateArgument.modelElement or TemplateParameter.binding sets
 * the matching flag, and closing that tag clears it. Every opening tag is still passed to the base
 * handler.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMITemplateArgumentHandler : SimpleHandler
	{
		protected internal override XMIElement createXMIElement()
		{
			return new XMITemplateArgument();
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			try
			{
				// Recorded for every child tag, before the namespace check.
				myCurrentElement = localName;
				System.String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns))
				{
					if ("TemplateArgument.modelElement".Equals(localName))
					{
						((XMITemplateArgument)myXMIElement).setArgumentAllowed(true);
					}
					else if ("TemplateParameter.binding".Equals(localName))
					{
						((XMITemplateArgument)myXMIElement).setBindingAllowed(true);
					}
				}
				// Flags are set before delegating, so they are already open while the base handler
				// handles the tag.
				return base.startElement(uri, localName, qName);
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
				error(new XMIException("xmi.import.error.unknown.in", "UML:TemplateArgument"));
				return this;
			}
		}

		public override void endElement(System.String uri, System.String localName, System.String qName)
		{
			try
			{
				System.String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns))
				{
					if ("TemplateArgument.modelElement".Equals(localName))
					{
						((XMITemplateArgument)myXMIElement).setArgumentAllowed(false);
					}
					else if ("TemplateParameter.binding".Equals(localName))
					{
						((XMITemplateArgument)myXMIElement).setBindingAllowed(false);
					}
				}
			}
			catch (System.Exception e)
			{
				// Failures on closing tags are logged and reported without being rethrown.
				Diagnostic.printError(e);
				error(new XMIException("xmi.import.error.unknown.in", "UML:TemplateArgument"));
			}
		}
	}
}
