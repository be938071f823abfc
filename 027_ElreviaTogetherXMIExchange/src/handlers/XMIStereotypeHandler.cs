/*
 * Parses a UML Stereotype into an XMIStereotype and lets it accept references only inside
 * Stereotype.extendedElement. That tag is consumed here and every other tag goes to the base
 * handler. Closing that tag turns references off again.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIStereotypeHandler : XMIHandler
	{
		protected internal override void init(Entity parent, XMIElement xmiElement)
		{
			added = false;
			base.init(parent, xmiElement);
			// Created after base init, so it replaces any element the base set up.
			myXMIElement = new XMIStereotype();
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			try
			{
				System.String ns = XMI11Import.getNamespace(qName);

				if (myNamespaceUml.Equals(ns))
				{
					if ("Stereotype.extendedElement".Equals(localName))
					{
						((XMIStereotype)myXMIElement).allowReference(true);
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
				return this;
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Stereotype"));
				return this;
			}
		}

		public override void endElement(System.String uri, System.String localName, System.String qName)
		{
			try
			{
				System.String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns) && "Stereotype.extendedElement".Equals(localName))
				{
					((XMIStereotype)myXMIElement).allowReference(false);
				}
			}
			catch (System.Exception e)
			{
				// Failures on closing tags are only logged, not reported to the error handler.
				Diagnostic.printError(e);
			}
		}
	}
}
