/*
 * Parses a UML Model into an XMIModel and stops normal parsing of its content once the model turns
 * out to be named __NotInProject__. In that mode each UML Class or Interface gets an
 * XMINotInProjectElementHandler, and every other tag is swallowed by this handler. The flag can be
 * raised by the full attribute list or by a single name attribute.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIModelHandler : SimpleHandler
	{
		/// <summary>
		/// Set once the model's name is __NotInProject__; only init resets it.
		/// </summary>
		private bool myNotInProject;

		protected internal override void init(Entity parent, XMIElement xmiElement)
		{
			base.init(parent, xmiElement);
			myNotInProject = false;
		}

		protected internal override XMIElement createXMIElement()
		{
			added = false;
			return new XMIModel(myRwiElement);
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			if (myNotInProject)
			{
				System.String ns = XMI11Import.getNamespace(qName);
				if (myNamespaceUml.Equals(ns))
				{
					try
					{
						if ("Class".Equals(localName) || "Interface".Equals(localName))
						{
							// The child handler is wired to this handler as its parent and shares
							// its error handler.
							XMIHandler handler = new XMINotInProjectElementHandler();
							handler.setHandledNamespace(ns);
							handler.setHandledTag(localName);
							handler.setParentHandler(this);
							handler.setErrorHandler(myErrorHandler);
							return handler;
						}
					}
					catch (XMIException e)
					{
						Diagnostic.printError(e);
						return this;
					}
				}
				return this;
			}
			return base.startElement(uri, localName, qName);
		}

		public override void setAttrLIst(Hashtable table)
		{
			base.setAttrLIst(table);
			System.String name = (System.String)table["name"];
			if (name != null && "__NotInProject__".Equals(name))
				myNotInProject = true;
		}

		public override void setAttribute(System.String url, System.String localName, System.String value)
		{
			base.setAttribute(url, localName, value);
			if ("name".Equals(localName) && "__NotInProject__".Equals(value))
				myNotInProject = true;
		}
	}
}
