/*
 * Parses a UML Subsystem into an XMISubsystem, or into an XMIPackage when the import is
 * Rose-compatible and the parent is a Model. Closing tags are ignored, and attributes go on to the
 * base handler.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMISubsystemHandler : XMIHandler
	{
		private Entity myParent;
		private Entity myInFactElement;

		protected internal override void init(Entity parent, XMIElement xmiElement)
		{
			added = false;
			base.init(parent, xmiElement);
			// The parent is read only in Rose-compatible mode, where its unique name must give a
			// metaclass.
			if (XMI11Import.isRoseCompatible() && "Model".Equals(parent.getUniqueName().getMetaclass()))
			{
				myXMIElement = new XMIPackage();
				return ;
			}
			myXMIElement = new XMISubsystem();
		}

		public override XMLParserHandler startElement(System.String uri, System.String localName, System.String qName)
		{
			return base.startElement(uri, localName, qName);
		}

		public override void endElement(System.String uri, System.String localName, System.String qName)
		{
		}

		public override void setAttribute(System.String url, System.String localName, System.String value)
		{
			if ("name".Equals(localName) && "Component View".Equals(value))
			{
				myInFactElement = myParent;
			}
			base.setAttribute(url, localName, value);
		}
	}
}
