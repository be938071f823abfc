/*
 * Parses a UML Parameter into an XMIParameter and opens its type and default-value sections while
 * their tags are open.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIParameterHandler : XMIHandler
	{
		protected internal override void init(Entity parent, XMIElement xmiElement)
		{
			added = false;
			// The owner's model entity replaces the given parent, so the owner element must not be
			// null.
			base.init(xmiElement.getRwiElement(), xmiElement);
			// Parameters of an operation are built from the operation element; any other owner
			// supplies only its model entity.
			if (xmiElement is XMIOperation)
			{
				myXMIElement = new XMIParameter((XMIOperation)xmiElement);
			}
			else
			{
				myXMIElement = new XMIParameter(xmiElement.getRwiElement());
			}
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			try
			{
				System.String ns = XMI11Import.getNamespace(qName);

				if (myNamespaceUml.Equals(ns))
				{
					if ("Parameter.type".Equals(localName))
					{
						((XMIParameter)myXMIElement).setAllowType(true);
					}

					// Parameter.type is not consumed: after allowing the type, it falls through to
					// this else and is delegated. Parameter.defaultValue is the only tag that
					// stays in this handler.
					if ("Parameter.defaultValue".Equals(localName))
					{
						((XMIParameter)myXMIElement).setAllowDefault(true);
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
				error(new XMIException("xmi.import.error.unknown1", e.Message));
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
					// Closing Parameter.type only logs the parameter; the default-value flag is
					// cleared when its own tag closes.
					if ("Parameter.type".Equals(localName))
					{
						Diagnostic.print("Adding Parameter " + myXMIElement.ToString());
					}
					else if ("Parameter.defaultValue".Equals(localName))
					{
						((XMIParameter)myXMIElement).setAllowDefault(false);
					}
				}
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
				error(new XMIException("xmi.import.error.unknown1", e.Message));
			}
		}
	}
}
