using System;
using System.Collections;
using Elrevia.Together.XMIExchange.util;
using OpenAPIElement = Elrevia.Together.OpenAPI3.Model.Elements.Element;
using OpenAPIEntity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using OpenAPILink = Elrevia.Together.OpenAPI3.Model.Elements.Link;
using OpenAPIPropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// <p>Title: XMIFlow</p>
	/// <p>Description: Object Flow</p>
	/// The corresponding rwiElement is created after parsing defining the two ends of the object flow
	/// </summary>
	public class XMIFlow : XMIElementImpl
	{
		// Constants
		public const string FLOW = "Flow";
		public const string FLOW_SOURCE = "Flow.source";
		public const string FLOW_TARGET = "Flow.target";

		public const int ROLE_SOURCE = 1;  // used in setCurrentRole(int role)
		public const int ROLE_TARGET = 2;  // used in setCurrentRole(int role)
		// Members
		int current_role;
		string mySourceID;
		string myTargetID;
		string myLabel; // Used when role-setting the label
		/// <summary>
		/// The default constructor
		/// </summary>
		public XMIFlow()
		{
			// Visibility is null on import, unlike the export constructor, which leaves it to the
			// base.
			myVisibility=null;
		}
		/// <summary>
		/// The full constructor
		/// </summary>
		/// <param name= "writer">The XMLWriter to use for writing</param>
		/// <param name="element">The element to be wrapped</param>
		/// <param name="diagram">The containing diagram</param>
		public XMIFlow(XMLWriter writer, OpenAPIEntity element, XMIDiagram diagram) : base(writer, element, diagram)
		{
			myName = FLOW;
			// The model ID is read in the constructor so it can be recorded when the flow is
			// written.
			myID = XMI11Export.getModelID(myElement);
			writeTaggedValues();
		}
		/// <summary>
		/// Writes the XMIFlow in UML 1.1 XMI
		/// </summary>
		public override void writeXMI11Element()
		{	
			// A flow is written only once and only in the TCC-specific export; in any other export
			// mode nothing is written.
			if (XMI11Export.isExported(myElement) || !XMI11Export.isTCCSpecificExport())
				return;  // already exported
			// The flow is marked as exported before writing, so a repeat call for the same element
			// returns at the check above.
			XMI11Export.addExportedElement(myElement, myID);

			OpenAPILink link = myElement;
			// The flow's XMI name comes from the link's label, not from its name property.
			string name = myElement.getPropertyValue(XMIPropertySet.LABEL);  // name=label
			Diagnostic.print("Writing out "+myName+", name = "+name+", id = "+myID);
			mySourceID = XMI11Export.getModelID(link.Source);
			myTargetID =XMI11Export.getModelID(link.Destination );
			
			writeElementComments((OpenAPIEntity) link.Source, (OpenAPIEntity) link.Destination);
			
			myWriter.writeStartTag("UML", myName);
			// Write the attributes
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", name, true);
			myWriter.writeAttribute("visibility", visibilityValue()); // Usually default is Visibility : public
			myWriter.writeAttribute("isSpecification", isSpecificationValue());
	
			myWriter.writeAttribute("source",mySourceID);
			myWriter.writeAttribute("target",myTargetID);
			
			// The stereotype is an attribute of the flow, so it is written while the tag is open.
			writeStereotype();

			// The tag is self-closing; source and target are plain ID attributes, not child
			// references.
			myWriter.writeCloseBrasket(true);
		}
		/// <summary>
		/// Set the reference to another element (i.e. when XMIUmlParser finds an element reference)
		/// </summary>
		/// <param name="role">the role the reference serves (integer constant)</param>
		/// <param name="idref">the binary ID of the referenced element</param>
		public virtual void setReference(int role, string idref)
		{
			Diagnostic.print("Setting reference " + idref + " role = " + role);
			// An empty or null reference is rejected, as is any role other than source or target.
			if (idref==null || idref.Length==0)
				throw new XMIException("xmi.import.error.unknown.in", "UML:Flow");
			if (role == ROLE_SOURCE)
				mySourceID = idref;
			else if (role == ROLE_TARGET)
				myTargetID = idref;
			else
				throw new XMIException("xmi.import.error.unknown.in", "UML:Flow");
		}
		/// <summary>
		/// This method is called after the tag is parsed. You mustn't call it yourself.
		/// In this case, the rwi element is created in createRwiElement()
		/// </summary>
		public override void setEntityProperties()
		{
			
		}
		/// <summary>
		/// Read from attributes hash table
		/// </summary>
		/// <param name="attributes">Hashtable</param>
		public override void setProperties(Hashtable attributes)
		{
			base.setProperties(attributes);
			string value = (string)attributes["name"];
			if (value!=null)
				myLabel = value;
			// Direct source and target attributes are read first; an idref in the same tag then
			// replaces the side named by current_role.
			value = (string)attributes["source"];
			if (value != null) {
				mySourceID = value;
			}
			value = (string)attributes["target"];
			if (value != null)
				myTargetID = value;
			
			value = (string)attributes["xmi.idref"];
			if (value!=null)
			{
				// When the role is neither source nor target, the idref is ignored.
				if (current_role == ROLE_SOURCE)
					mySourceID = value;
				else if (current_role == ROLE_TARGET)
					myTargetID = value;
			}
		}
		/// <summary>
		/// Set the role. Must be reset after overriden element has been parsed.
		/// </summary>
		/// <param name="role">the constant int for associating role id:s</param>
		public virtual void setCurrentRole(int role)
		{
			// This role stays in force for every later idref until it is set again.
			current_role = role;
		}
		/// <summary>
		/// The creator method. This method causes a flow to be created at mySourceID, as defined in createRwiElement()
		/// </summary>
		/// <param name="parent">The element to add the object flow to</param>
		/// <returns>the created flow</returns>
		public override OpenAPIEntity createRwiElement(OpenAPIEntity parent)
		{
			// The parent is ignored; the flow is created under its source element.
			return createRwiElement();
		}

		/// <summary>
		/// Tell what element of XMI this element represents.
		/// </summary>
		/// <returns>string representing the XMI element</returns>
		public override string getRegClass()
		{
			return "xmi:flow";
		}

		//--------------------------------End of standard methods------------------------------

		/// <summary>
		/// The utility method for creating an RwI element
		/// </summary>
		/// <returns>The created flow</returns>
		public virtual OpenAPIEntity createRwiElement()
		{
			// An empty ID stands in for null so the error messages below always have an ID
			// argument.
			if (myID == null)
				myID = "";
			// Target element used for creation (must not be null)
			OpenAPIEntity target = XMIImportUtils.getRwiElement(mySourceID);
			if (target == null)
				throw new XMIException("xmi.import.error.cannot.find.flow.source", mySourceID, myID);
			string name = target.getPropertyValue(XMIPropertySet.NAME);
			string metaclass = target.getUniqueName().getMetaclass();
			Diagnostic.print("Object Flow source "+mySourceID+" " + metaclass + " " + name);
			OpenAPIEntity flowTarget = XMIImportUtils.getRwiElement(myTargetID);
			if (flowTarget == null)
				throw new XMIException("xmi.import.error.cannot.find.flow.target", myTargetID, myID);
			string flowTargetName = flowTarget.getPropertyValue(XMIPropertySet.NAME);
			string flowTargetMetaclass = flowTarget.getUniqueName().getMetaclass();
			Diagnostic.print("Object Flow target "+myTargetID+" " + flowTargetMetaclass + " " + flowTargetName);
			// Bind the two endpoints of the object flow to the template
			OpenAPIEntity template = flowTarget.getModel().createEntityTemplate();
			string client = target.getUniqueName().getID().ToString();
			string supplier = flowTarget.getUniqueName().getID().ToString();
			try
			{
				XMIImportUtils.setPropertySilent(template, XMIPropertySet.CLIENT, client);
				XMIImportUtils.setPropertySilent(template, XMIPropertySet.SUPPLIER, supplier);
				// The flow is created as a child of the source element.
				myElement = XMIImportUtils.createChildThrow("Object Flow", template, target);
				if(myElement == null)
					throw new XMIException("xmi.import.error.cannot.create.link2", "Object Flow", myID, metaclass, name, flowTargetMetaclass, flowTargetName);
			}
			catch(XMIException e)
			{
				// An XMIException is thrown again as it is, so only other exception types are
				// wrapped as unknown errors.
				throw e;
			}
			catch(Exception e)
			{
				Diagnostic.printError(e);
				throw new XMIException("xmi.import.error.unknown1", e.GetType().FullName);
			}
			
			// The label is set only when a name was read and the flow was created.
			if(myLabel != null && myElement != null)
				setPropertySilent(XMIPropertySet.LABEL, myLabel);
			return myElement;
		}
	}
}
