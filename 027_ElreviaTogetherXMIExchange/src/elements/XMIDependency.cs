/*
 * Imports and exports a UML dependency link between a client and a supplier element in XMI 1.1. On
 * import, setProperties gathers the label and the supplier and client IDs from parsed attributes,
 * sending any xmi.idref to the role last chosen with setCurrentRole or setReference.
 * createRwiElement then resolves both IDs to model entities and creates, or finds, a "Dependency
 * Link" child under the client. On export, writeXMI11Element reads the wrapped link's source
 * (client) and destination (supplier) and writes one UML Dependency element.
 */
namespace Elrevia.Together.XMIExchange.elements
{
using System;
using System.Collections;

using Elrevia.Together.XMIExchange.util;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

public class XMIDependency : XMIElementImpl
{
	public const string DEPENDENCY = "Dependency";
	public const string DEPENDENCY_CLIENT = "Dependency.client";
	public const string DEPENDENCY_SUPPLIER = "Dependency.supplier";
	public const string SUPPORTS_LINK_TYPE = "supports";
	/// <summary>
	/// Holds ROLE_SUPPLIER or ROLE_CLIENT; while it is neither, for example the default 0, an
	/// xmi.idref attribute is ignored.
	/// </summary>
	private int current_role;
	private string mySupplierID;
	private string myClientID;
	private string myLabel;
	public const int ROLE_SUPPLIER = 1;
	public const int ROLE_CLIENT = 2;
	/////////////
	// constructors
	/////////////
	public XMIDependency(): base()
	{
		myName = DEPENDENCY;
	}
	public XMIDependency(XMLWriter writer, Entity element, XMIDiagram diagram) : base(writer, element, diagram)
	{
		// The export ID comes from the model ID of the wrapped element, and tagged values are
		// written as soon as the object is built.
		myID = XMI11Export.getModelID(myElement);
		myName = DEPENDENCY;
		writeTaggedValues();
	}
	/////////////
	//methods
	/////////////
	public override void setEntityProperties()
	{
	}
	public override void setProperties(Hashtable attributes)
	{
		base.setProperties(attributes);
		string strValue = (string)attributes["name"];
		if (strValue != null)
		{
			// Cuts a trailing brace section from the label, so "uses{x}" becomes "uses"; with no
			// "}" or with "}" before "{" (as in "a}b{c"), the whole string is kept.
			if (strValue.IndexOf("{") > -1 && strValue.IndexOf("{") < strValue.IndexOf("}"))
			{
				myLabel = strValue.Substring(0, strValue.IndexOf("{"));
			}
			else
			{
				myLabel = strValue;
			}
		}
		strValue = (string)attributes["supplier"];
		if (strValue != null)
		{
			mySupplierID = strValue;
		}
		strValue = (string)attributes["client"];
		if (strValue != null)
		{
			myClientID = strValue;
		}
		// An idref carries no role of its own, so setCurrentRole must have been called before
		// these attributes arrive.
		strValue = (string)attributes["xmi.idref"];
		if (strValue != null)
		{
			if (current_role == ROLE_SUPPLIER)
			{
				setSupplier(strValue);
			}
			else
			{
				if (current_role == ROLE_CLIENT)
				{
					setClient(strValue);
				}
			}
		}
	}
	public virtual void setCurrentRole(int role)
	{
		current_role = role;
	}
	/// <summary>
	/// Routes one reference like the xmi.idref branch above, but leaves current_role unchanged; any
	/// other role value is ignored.
	/// </summary>
	public virtual void setReference(int role, string idref)
	{
		if (role == ROLE_SUPPLIER)
		{
			setSupplier(idref);
		}
		else
		{
			if (role == ROLE_CLIENT)
			{
				setClient(idref);
			}
		}
	}
	///////////////////////////////
	// methods required by XMIElementImpl
	///////////////////////////////
	public override Entity createRwiElement(Entity parent)
	{
		//it is not in a diagram, ignore parent
		return createRwiElement();
	}
	public override string getRegClass()
	{
		return "xmi:dependency";
	}
	/////////////
	//additional methods - not in XMIElement interface
	/////////////
	/// <summary>
	/// Create Dependency Link
	/// </summary>
	public virtual Entity createRwiElement()
	{
		// An empty ID keeps the diagnostic and the exception messages below from showing null.
		if (myID == null) {
			myID = "";
		}
		Diagnostic.print("Creating dependency link " + myID);
		// Both IDs are resolved before either is checked, so when both are missing the supplier
		// error is the one raised.
		Entity supplier = XMIImportUtils.getRwiElement(mySupplierID);
		Entity client = XMIImportUtils.getRwiElement(myClientID);
		if (supplier == null)
		{
			throw new XMIException("xmi.import.error.cannot.find.dependency.supplier", mySupplierID, myID);
		}
		if (client == null)
		{
			throw new XMIException("xmi.import.error.cannot.find.dependency.client", myClientID, myID);
		}
		// cache link info, in case there is an error
		String clientElementType = client.getUniqueName().getMetaclass();
		String clientElementName = client.getPropertyValue(XMIPropertySet.NAME);
		String supplierElementType = supplier.getUniqueName().getMetaclass();
		String supplierElementName = supplier.getPropertyValue(XMIPropertySet.NAME);
		Entity template = client.getModel().createEntityTemplate();
		String client_id = Convert.ToString(client.getUniqueName().getID());
		String supplier_id = Convert.ToString(supplier.getUniqueName().getID());
		String ENTITY_KIND = "Dependency Link";
		// The template carries the endpoints as strings of their unique-name IDs, and the new link
		// is created as a child of the client.
		XMIImportUtils.setPropertySilent(template, XMIPropertySet.CLIENT, client_id);
		XMIImportUtils.setPropertySilent(template, XMIPropertySet.SUPPLIER, supplier_id);
		if(XMIImportUtils.canCreateChildEntity(ENTITY_KIND, template, client)){
	            myElement = XMIImportUtils.createChildLog(ENTITY_KIND, template, client);
		 }
		 else{
		// When creation is not allowed, an existing Dependency Link child of the client whose
		// Destination matches the supplier's unique name is reused; the first match wins.
		EntityEnumeration children = client.children();
		while(children.hasMoreElements()) {
		    Entity child = children.next();
		    if(ENTITY_KIND.Equals(child.getUniqueName().getMetaclass())){
			Element dest = child.Destination;
			if(supplier.getUniqueName().Equals(dest.getUniqueName())){
		            myElement = child;
			    break;
			}
		    }
		}
	        }
	        if(myElement == null) {
		        throw new XMIException("xmi.import.error.cannot.create.link2", ENTITY_KIND,  myID, clientElementType, clientElementName, supplierElementType, supplierElementName);
		}
		// The label is set only when the import supplied a non-empty one.
		if (myLabel != null && myLabel.Length != 0)
		{
			setPropertySilent(XMIPropertySet.LABEL, myLabel);
		}
		if (myElement != null)
		{
			Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
		}
		else
		{
			Diagnostic.print("Failed to create Dependency link");
		}
	    return myElement;
	}
	public virtual void setSupplier(string supplierId)
	{
		mySupplierID = supplierId;
	}
	public virtual void setClient(string clientId)
	{
		myClientID = clientId;
	}
	public override void writeXMI11Element()
	{
		base.writeXMI11Element();
		Link link = myElement;
		Entity destination = (Entity)link.Destination; // supplier
		// The base element output has already been written at this point; a supplier outside the
		// project stops only the Dependency tag.
		if (!InterchangeUtils.isInProject(destination))
		{
			// suppress export of reference
			return;
		}
		Entity source = (Entity)link.Source; // client
		if (!isRoseCompatible(destination) || !isRoseCompatible(source))
		{
			//source or destination was an unsupported UML type
			return;
		}
		this.writeElementComments(source, destination);
		String sourceMetaClass = source.getUniqueName().getMetaclass();
		// Node and Object endpoints are referenced by model ID and all other endpoints by element
		// ID; the supplier below follows the same rule.
		if ("Node".Equals(sourceMetaClass) || "Object".Equals(sourceMetaClass))
		{
			myClientID = XMI11Export.getModelID(source);
		}
		else
		{
			myClientID = XMI11Export.getElementID(source);
		}
		String destinationMetaClass = destination.getUniqueName().getMetaclass();
		if ("Node".Equals(destinationMetaClass) || "Object".Equals(destinationMetaClass))
		{
			mySupplierID = XMI11Export.getModelID(destination);
		}
		else
		{
			mySupplierID = XMI11Export.getElementID(destination);
		}
		myWriter.writeStartTag("UML", myName);
		myWriter.writeAttribute("xmi.id", myID);
		// The label is read again from the model element, replacing any value kept from an import.
		myLabel = myElement.getPropertyValue(XMIPropertySet.LABEL);
		myWriter.writeAttribute("name", myLabel, true); 
		myWriter.writeAttribute("visibility", "public");
		myWriter.writeAttribute("isSpecification", "false");
		// Outside Unisys export, the client and supplier are written as attributes; the Unisys
		// branch below writes them instead as nested reference elements.
		if (!XMI11Export.isUnisysExport())
		{
			myWriter.writeAttribute("supplier", mySupplierID);
			myWriter.writeAttribute("client", myClientID);
		}
		writeStereotype();
		myWriter.writeCloseBrasket();
		// Unisys version needs client and supplier references, but UML 1.1 does not use them
		if (XMI11Export.isUnisysExport())
		{
			//write client
			myWriter.writeStartTag("UML", DEPENDENCY_CLIENT, true);
			// Each reference is an empty ModelElement tag holding only an xmi.idref.
			myWriter.writeStartTag("Foundation.Core.ModelElement");
			myWriter.writeAttribute("xmi.idref", myClientID);
			myWriter.writeCloseBrasket(true);
			myWriter.writeEndTag("UML", DEPENDENCY_CLIENT);
			// write supplier
			myWriter.writeStartTag("UML", DEPENDENCY_SUPPLIER, true);
			myWriter.writeStartTag("Foundation.Core.ModelElement");
			myWriter.writeAttribute("xmi.idref", mySupplierID);
			myWriter.writeCloseBrasket(true);
			myWriter.writeEndTag("UML", DEPENDENCY_SUPPLIER);
		}
		// Closes the Dependency element opened above in both export forms.
		myWriter.writeEndTag("UML", myName);
	}
}
}
