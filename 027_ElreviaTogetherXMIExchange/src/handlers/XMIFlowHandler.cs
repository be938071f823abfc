/*
 * Parses a UML Flow element into an XMIFlow and tells it whether the flow's source or its target
 * is being read. Opening Flow.source sets role 1 on the element and Flow.target sets role 2. Every
 * tag, role tag or not, is then passed on to the base handler.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIFlowHandler : SimpleHandler
	{
		private int myRole;

		protected internal override void init(Entity parent, XMIElement xmiElement)
		{
			base.init(parent, xmiElement);
			// Role 0 means neither end has been opened yet.
			myRole = 0;
		}

		protected internal override XMIElement createXMIElement()
		{
			added = false;
			return new XMIFlow();
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			XMLParserHandler returnHandler = this;

			myCurrentElement = localName;

			try
			{
				System.String ns = XMI11Import.getNamespace(qName);

				if (myNamespaceUml.Equals(ns))
				{
					if ("Flow.source".Equals(localName))
					{
						myRole = 1;
						((XMIFlow)myXMIElement).setCurrentRole(myRole);
					}
					else if ("Flow.target".Equals(localName))
					{
						myRole = 2;
						((XMIFlow)myXMIElement).setCurrentRole(myRole);
					}
				}

				// Role tags are delegated too, and this class never sets the role back when they
				// close.
				return base.startElement(uri, localName, qName);
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
				error(new XMIException("xmi.import.error.unknown.in", "UML:Flow"));
				return returnHandler;
			}
		}
	}
}
