using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// Writes a deployment node and what it holds as a UML:Node element, and creates nodes on
	/// import.
	/// </summary>
	public class XMINode : XMIElementImpl
	{
		public const string NODE = "Node";

		public override string getRegClass()
		{
			return XMIElementRegClass.NODE;
		}

		public XMINode()
		{
			myName = NODE;
		}

		public XMINode(XMLWriter writer, Entity element, XMIDiagram diagram) : base(writer, element, diagram)
		{
			myName = NODE;
			myID = XMI11Export.getModelID(myElement);
			writeTaggedValues();
		}

		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			if (myElement == null || XMI11Export.isExported(myElement))
				return;
			XMI11Export.addExportedElement(myElement, myID);
			string name = myElement.getPropertyValue(XMIPropertySet.NAME);
			Diagnostic.print("Writing out " + myName + ", name = " + name + ", id = " + myID);

			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", name, true);
			myWriter.writeAttribute("visibility", visibilityValue());
			myWriter.writeAttribute("isSpecification", isSpecificationValue());
			writeStereotype();
			EntityEnumeration children = myElement.childEntities();
			if (!children.hasMoreElements())
			{
				myWriter.writeCloseBrasket(true);
				return;
			}
			myWriter.writeCloseBrasket();
			myWriter.writeStartTag("UML", "Namespace.ownedElement", true);
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				string type = child.getUniqueName().getMetaclass();
				if ("Dependency Link".Equals(type))
					XMI11Export.addDependency(new XMIDependency(myWriter, child, myDiagram));
				else if ("Association Link".Equals(type))
					XMI11Export.addAssociation(new XMIAssociation(myWriter, child, myDiagram));
				else
					ElementWriter.writeElement(myWriter, child, myDiagram);
			}
			myWriter.writeEndTag("UML", "Namespace.ownedElement");
			myWriter.writeEndTag("UML", myName);
		}

		public override Entity createRwiElement(Entity parent)
		{
			if (parent == null)
				throw new XMIException("xmi.import.error.cannot.create", NODE);
			myParent = parent;
			myElement = XMIImportUtils.createChildThrow(NODE, null, parent);
			Diagnostic.print(NODE + " created: " + myElement);
			return myElement;
		}

		public override string getMetaclass()
		{
			return NODE;
		}
	}
}
