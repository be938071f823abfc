/*
 * Writes a link between two entities as an XMI 1.1 UML AssociationRole element. The start tag
 * carries the id, a generated name and the base-class visibility, specification and abstract
 * values. It is followed by a multiplicity block built from the link's cardinality, then an
 * Association.connection holding two AssociationEndRole children: supplier (the link's
 * destination) first, then client (its source). Each end points to its entity by model ID, wrapped
 * as AssociationEnd.type in Unisys export mode and as AssociationEnd.participant otherwise.
 * Calling setNeedName(false) before writing leaves the name attribute empty.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;
namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIAssociationRole : XMIElementImpl
	{
		public const string ASSOCIATIONROLE = "AssociationRole";
		public const string ASSOCIATIONENDROLE = "AssociationEndRole";
		public const string ASSOCIATIONROLE_MULTIPLICITY = "AssociationRole.multiplicity";
		public const string ASSOCIATIONENDROLE_COLLABORATIONMULTIPLICITY = "AssociationEndRole.collaborationMultiplicity";
		public const string ASSOCIATIONEND_TYPE = "AssociationEnd.type";
		/// <summary>
		/// Set by the constructors and used only in the diagnostic line of writeXMI11Element, so it
		/// does not change the emitted XML.
		/// </summary>
		private bool myVisible;
		public override string getRegClass()
		{
			return "xmi:association_role";
		}
		/// <summary>
		/// While true (the default), writeXMI11Element builds the name as {destination-source};
		/// otherwise the name is written empty.
		/// </summary>
		private bool myNeedName = true;
		/// <summary>
		/// The ID is the model ID of the link held by the base class, and the tag name is fixed to
		/// AssociationRole.
		/// </summary>
		public XMIAssociationRole(XMLWriter writer, Entity link, XMIDiagram diagram) : base(writer, link, diagram)
		{
			this.myID = XMI11Export.getModelID(this.myElement);
			this.myName = "AssociationRole";
			this.myVisible = true;
		}
		public XMIAssociationRole(XMLWriter writer, Entity link, XMIDiagram diagram, bool visible) : base(writer, link, diagram)
		{
			this.myID = XMI11Export.getModelID(this.myElement);
			this.myName = "AssociationRole";
			this.myVisible = visible;
		}
		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			Diagnostic.print(string.Concat(new object[]
			{
				"Writing out ",
				this.myName,
				", visible ",
				this.myVisible
			}));
			Link link = this.myElement;
			Entity source = (Entity)link.Source;
			Entity destination = (Entity)link.Destination;
			// A link missing either end writes nothing at all, not even the start tag, so no
			// element is left half open.
			if (source == null || destination == null)
			{
				return;
			}
			this.myWriter.writeStartTag("UML", this.myName);
			this.myWriter.writeAttribute("xmi.id", this.myID);
			string name = "";
			if (this.myNeedName)
			{
				// Example: a destination named Order and a source named Customer give
				// {Order-Customer}; a null name concatenates as empty text.
				name = string.Concat(new object[]
				{
					"{",
					destination.getPropertyValue(XMIPropertySet.NAME),
					'-',
					source.getPropertyValue(XMIPropertySet.NAME),
					"}"
				});
			}
			this.myWriter.writeAttribute("name", name, true);
			this.myWriter.writeAttribute("visibility", this.visibilityValue());
			this.myWriter.writeAttribute("isSpecification", this.isSpecificationValue());
			this.myWriter.writeAttribute("isAbstract", this.isAbstractValue(), true);
			this.writeStereotype();
			this.myWriter.writeCloseBrasket();
			this.myWriter.writeStartTag("UML", "AssociationRole.multiplicity", true);
			string multiplicity = this.myElement.getPropertyValue(XMIPropertySet.CARDINALITY);
			// A missing or empty cardinality falls back to 1, so XMIMultiplicity always receives a
			// value here.
			if (multiplicity == null || multiplicity.Length == 0)
			{
				multiplicity = "1";
			}
			new XMIMultiplicity(this.myWriter, multiplicity).writeXMI11Element();
			this.myWriter.writeEndTag("UML", "AssociationRole.multiplicity");
			this.myWriter.writeStartTag("UML", "Association.connection", true);
			// Supplier is written before client, and each call reads a different end of the link.
			this.writeAssociationEndRole("supplier");
			this.writeAssociationEndRole("client");
			this.myWriter.writeEndTag("UML", "Association.connection");
			this.myWriter.writeEndTag("UML", this.myName);
		}
		/// <summary>
		/// Writes one AssociationEndRole for the given end: supplier uses the link's destination,
		/// client uses its source, and any other string returns without writing anything. Apart
		/// from aggregation, every attribute written here is a fixed literal.
		/// </summary>
		private void writeAssociationEndRole(string whatEnd)
		{
			Link link = this.myElement;
			Entity entity = null;
			// Only the client end can become aggregate, and only when the link carries the
			// aggregation property; the supplier end stays none.
			string value = "none";
			if ("supplier".Equals(whatEnd))
			{
				entity = (Entity)link.Destination;
				this.myElement.getPropertyValue(XMIPropertySet.SUPPLIER_CARDINALITY);
				this.myElement.getPropertyValue(XMIPropertySet.SUPPLIER_ROLE);
			}
			else
			{
				if ("client".Equals(whatEnd))
				{
					entity = (Entity)link.Source;
					this.myElement.getPropertyValue(XMIPropertySet.CLIENT_CARDINALITY);
					if (this.myElement.hasProperty(XMIPropertySet.LINK_TYPE_AGGREGATION))
					{
						value = "aggregate";
					}
					this.myElement.getPropertyValue(XMIPropertySet.CLIENT_ROLE);
				}
				else
				{
					return;
				}
			}
			// The end's own xmi.id is the diagram element ID of the entity, while the type
			// reference further down uses the entity's model ID.
			string diagramElementID = XMI11Export.getDiagramElementID(new XMIDiagramElement(this.myWriter, entity, null, null));
			this.myWriter.writeStartTag("UML", "AssociationEndRole");
			this.myWriter.writeAttribute("xmi.id", diagramElementID);
			this.myWriter.writeAttribute("name", "", true);
			this.myWriter.writeAttribute("visibility", "public");
			this.myWriter.writeAttribute("isSpecification", "false");
			this.myWriter.writeAttribute("isNavigable", "true", true);
			this.myWriter.writeAttribute("ordering", "unordered");
			this.myWriter.writeAttribute("aggregation", value);
			this.myWriter.writeAttribute("targetScope", "instance", true);
			this.myWriter.writeAttribute("changeability", "changeable");
			this.myWriter.writeCloseBrasket();
			this.myWriter.writeStartTag("UML", "AssociationEnd.multiplicity", true);
			// Both end-level multiplicity blocks pass null, unlike the role-level block, which
			// receives the cardinality.
			new XMIMultiplicity(this.myWriter, null).writeXMI11Element();
			this.myWriter.writeEndTag("UML", "AssociationEnd.multiplicity");
			this.myWriter.writeStartTag("UML", "AssociationEndRole.collaborationMultiplicity", true);
			new XMIMultiplicity(this.myWriter, null).writeXMI11Element();
			this.myWriter.writeEndTag("UML", "AssociationEndRole.collaborationMultiplicity");
			// In Unisys mode the reference is a Foundation.Core.Classifier under
			// AssociationEnd.type; otherwise it is a UML Classifier under
			// AssociationEnd.participant.
			if (XMI11Export.isUnisysExport())
			{
				this.myWriter.writeStartTag("UML", "AssociationEnd.type", true);
				this.myWriter.writeStartTag("Foundation.Core.Classifier");
				this.myWriter.writeAttribute("xmi.idref", XMI11Export.getModelID(entity));
				this.myWriter.writeCloseBrasket(true);
				this.myWriter.writeEndTag("UML", "AssociationEnd.type");
			}
			else
			{
				this.myWriter.writeStartTag("UML", "AssociationEnd.participant", true);
				this.myWriter.writeStartTag("UML", "Classifier");
				this.myWriter.writeAttribute("xmi.idref", XMI11Export.getModelID(entity));
				this.myWriter.writeCloseBrasket(true);
				this.myWriter.writeEndTag("UML", "AssociationEnd.participant");
			}
			this.myWriter.writeEndTag("UML", "AssociationEndRole");
		}
		/// <summary>
		/// Takes effect only if called before writeXMI11Element.
		/// </summary>
		public virtual void setNeedName(bool isNeed)
		{
			this.myNeedName = isNeed;
		}
	}
}
