using Elrevia.Together.XMIExchange.util;
using OpenAPIElement = Elrevia.Together.OpenAPI3.Model.Elements.Element;
using OpenAPIEntity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using OpenAPIPropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// Title:        XMIExtensionPoint
	/// Description:  Representation of a UML ExtensionPoint
	/// </summary>
	public class XMIExtensionPoint : XMIElementImpl
	{
		// constants
		public const string EXT_POINT = "ExtensionPoint";

		/// <summary>
		/// Tell what element of XMI this element represents.
		/// </summary>
		/// <returns>string representing the XMI element</returns>
		public override string getRegClass()
		{
			return "xmi:extension_point";
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		public XMIExtensionPoint()
		{
			myName = EXT_POINT;
		}
		/// <summary>
		/// Constructor used by XMI11Export
		/// </summary>
		/// <param name="writer">XMLWriter to write on</param>
		/// <param name="element">Rwi element</param>
		/// <param name="diagram">Composite to write into</param>
		public XMIExtensionPoint(XMLWriter writer, OpenAPIEntity element, OpenAPIEntity diagram) : base(writer, element)
		{
			myName = EXT_POINT;
			// The ID is the element ID here, while flows and generalizations use the model ID.
			myID = XMI11Export.getElementID(myElement);
			
			// Tagged values are written from the constructor, before writeXMI11Element writes the
			// element.
			writeTaggedValues();
		}

		/// <summary>
		/// Writes the ExtensionPoint out in UML 1.1 XMI
		/// </summary>
		public override void writeXMI11Element()
		{
			// The base part is written before the ExtensionPoint tag.
			base.writeXMI11Element();
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);

			string name = myElement.getPropertyValue(XMIPropertySet.NAME);
			myWriter.writeAttribute("name", name, true);
			myWriter.writeAttribute("visibility", visibilityValue());
			myWriter.writeAttribute("isSpecification", isSpecificationValue(), true);
			myWriter.writeAttribute("isAbstract", isAbstractValue(), true);
			
			writeStereotype();
			// The tag is opened and then closed straight away, so an extension point has no child
			// content.
			myWriter.writeCloseBrasket();
			myWriter.writeEndTag("UML", myName);
		}

		/// <summary>
		/// Method to create RWI Element
		/// </summary>
		public override OpenAPIEntity createRwiElement(OpenAPIEntity parent)
		{		
			OpenAPIEntity p = parent;
			// The new extension point is a child of the given parent; it is created without a
			// template.
			myElement = XMIImportUtils.createChildThrow("Extension Point", null, p);
			if(myElement != null)
				Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
			else
			{
				Diagnostic.print("Failed to create RwiElement");
				// A null result from creation stops the import with a cannot-create error for
				// ExtensionPoint.
				throw new XMIException("xmi.import.error.cannot.create", EXT_POINT);
			}
			return myElement;
		}
	}
}
