/*
 * Parses a UML Generalization into an XMIGeneralization and steers it to the parent or child end
 * while that tag is open. Opening Generalization.parent sets role 1, Generalization.child sets
 * role 2, and a GeneralizableElement tag allows a role to be taken. These tags are consumed here,
 * and every other tag goes to the base handler. Closing a parent or child tag removes the role,
 * and closing the Foundation.Core form clears the permission.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIGeneralizationHandler : SimpleHandler
	{
		protected internal override XMIElement createXMIElement()
		{
			added = false;
			return new XMIGeneralization();
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			try
			{
				System.String ns = XMI11Import.getNamespace(qName);

				if (myNamespaceUml.Equals(ns))
				{
					if ("Generalization.parent".Equals(localName))
					{
						((XMIGeneralization)myXMIElement).setCurrentRole(1);
					}
					else if ("Generalization.child".Equals(localName))
					{
						((XMIGeneralization)myXMIElement).setCurrentRole(2);
					}
					else if ("GeneralizableElement".Equals(localName))
					{
						((XMIGeneralization)myXMIElement).setAllowRole(true);
					}
					else
					{
						return base.startElement(uri, localName, qName);
					}
				}
				else if ("Foundation.Core.GeneralizableElement".Equals(qName))
				{
					((XMIGeneralization)myXMIElement).setAllowRole(true);
				}
				else
				{
					return base.startElement(uri, localName, qName);
				}
				// Recognised tags return this handler, so no child handler is created for them.
				return this;
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
				error(new XMIException("Unknown_import_Error_1"));
				return this;
			}
		}

		public override void endElement(System.String uri, System.String localName, System.String qName)
		{
			try
			{
				Diagnostic.print("XMIGeneralizationHandler.endElement " + qName);

				System.String ns = XMI11Import.getNamespace(qName);

				if (myNamespaceUml.Equals(ns))
				{
					if ("Generalization.parent".Equals(localName) || "Generalization.child".Equals(localName))
					{
						((XMIGeneralization)myXMIElement).removeRole();
					}
				}
				else if ("Foundation.Core.GeneralizableElement".Equals(qName))
				{
					((XMIGeneralization)myXMIElement).setAllowRole(false);
				}
			}
			catch (System.Exception e)
			{
				Diagnostic.printError(e);
				error(new XMIException("Unknown_import_Error_3"));
			}
		}
	}
}
