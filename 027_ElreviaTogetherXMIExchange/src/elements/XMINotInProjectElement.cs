using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// A class or interface the project does not hold. On export it is written by ID and qualified
	/// name under the __NotInProject__ model, so references to it resolve in the file; on import it
	/// creates nothing, and a generalization to it becomes extends or implements text.
	/// </summary>
	public class XMINotInProjectElement : XMIElementImpl
	{
		public override string getRegClass()
		{
			return XMIElementRegClass.NOTINPROJECTELEMENT;
		}

		/// <summary>tag: the UML tag read, Class or Interface.</summary>
		public XMINotInProjectElement(string tag)
		{
			myName = tag;
		}

		public XMINotInProjectElement(XMLWriter writer, Entity element) : base(writer, element)
		{
			bool isInterface = XMIClass.INTERFACE.Equals(element.getUniqueName().getMetaclass())
				|| element.hasProperty(XMIPropertySet.IS_INTERFACE);
			myName = isInterface ? XMIClass.INTERFACE : XMIClass.CLASS;
			myID = XMI11Export.getElementID(myElement);
		}

		/// <summary>
		/// The qualified name of the element, as read from the file.
		/// </summary>
		public virtual string getElementName()
		{
			return getAttributeValue("name");
		}

		public override void writeXMI11Element()
		{
			if (myElement == null)
				return;
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", InterchangeUtils.getQualifiedName(myElement), true);
			myWriter.writeAttribute("visibility", visibilityValue());
			myWriter.writeCloseBrasket(true);
		}

		/// <summary>
		/// Nothing is created: the element stays outside the project.
		/// </summary>
		public override Entity createRwiElement(Entity parent)
		{
			return null;
		}
	}
}
