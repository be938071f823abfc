using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// Writes a package and the entities it owns as a UML:Package element, and creates packages
	/// on import.
	/// </summary>
	public class XMIPackage : XMIElementImpl
	{
		public const string PACKAGE = "Package";

		public override string getRegClass()
		{
			return XMIElementRegClass.PACKAGE;
		}

		public XMIPackage()
		{
			myName = PACKAGE;
		}

		public XMIPackage(XMLWriter writer, Entity element) : this(writer, element, null, false)
		{
		}

		public XMIPackage(XMLWriter writer, Entity element, XMIDiagram diagram) : this(writer, element, diagram, false)
		{
		}

		/// <summary>
		/// idOnly: the package only gives its ID (the exporter walking the project); it writes
		/// nothing.
		/// </summary>
		public XMIPackage(XMLWriter writer, Entity element, XMIDiagram diagram, bool idOnly) : base(writer, element, diagram)
		{
			myName = PACKAGE;
			myID = XMI11Export.getElementID(myElement);
			needwrite = !idOnly;
			if (!idOnly)
				writeTaggedValues();
		}

		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			if (myElement == null || !needwrite || XMI11Export.isExported(myElement))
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
			myWriter.writeCloseBrasket();
			myWriter.writeStartTag("UML", "Namespace.ownedElement", true);
			EntityEnumeration children = myElement.childEntities();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				if (child is ReferenceCollection)
					continue;
				if (PACKAGE.Equals(child.getUniqueName().getMetaclass()) && !InterchangeUtils.getExportData().isExportedPackage(child))
					continue;
				ElementWriter.writeElement(myWriter, child, myDiagram);
			}
			myWriter.writeEndTag("UML", "Namespace.ownedElement");
			myWriter.writeEndTag("UML", myName);
		}

		/// <summary>
		/// The handler creates the package as soon as its tag's attributes are read, so that its children have a
		/// parent; the package creator's later call returns that same package.
		/// </summary>
		public override Entity createRwiElement(Entity parent)
		{
			if (myElement != null)
				return myElement;
			if (parent == null)
				throw new XMIException("xmi.import.error.cannot.create", PACKAGE);
			myParent = parent;
			// created under its name, as the node creators do
			Entity template = null;
			string name = getAttributeValue("name");
			if (name != null)
			{
				template = parent.getModel().createEntityTemplate();
				Hashtable properties = new Hashtable();
				properties[XMIPropertySet.NAME] = name;
				template.setObjectPropertyValue("ElementProperties", properties);
			}
			myElement = XMIImportUtils.createChildThrow(PACKAGE, template, parent);
			Diagnostic.print(PACKAGE + " created: " + myElement);
			return myElement;
		}

		public override string getMetaclass()
		{
			return PACKAGE;
		}
	}
}
