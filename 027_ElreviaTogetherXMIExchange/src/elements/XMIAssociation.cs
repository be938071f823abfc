/*
 * Writes association links between model entities as XMI 1.1 UML Association elements on export,
 * and rebuilds links from parsed XMI on import. On export, the constructor decides whether a link
 * is written at all, and writeXMI11Element then emits the association with a connection that holds
 * a client end followed by a supplier end. On import, setProperties, setAssociationEnd,
 * setAttributeID and setExtendedStereotype collect the label, the two ends, an attribute reference
 * and a stereotype. createRwiElement then resolves the ends to entities and either reuses an
 * existing association link or creates a new one, copying direction, roles, multiplicities,
 * aggregation kind and qualifiers onto it.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.XMIExchange;
using Elrevia.Together.XMIExchange.util;
using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIAssociation : XMIElementImpl
	{
		public const string ASSOCIATION = "Association";
		public const string ASSOCIATION_CONNECTION = "Association.connection";
		public const string SUPPLIER = "supplier";
		public const string CLIENT = "client";
		public const string ASSOCIATION_ATTRIBUTE = "associationAttribute";

		/// <summary>
		/// Set by the export constructor when either end is outside the project or not
		/// Rose-compatible; such links produce no XMI output at all.
		/// </summary>
		bool externallink = false;
		private String myMainStereotype;
		/// <summary>
		/// Cleared only when import reuses an existing link instead of creating one; it is read
		/// back through needSetStereotype.
		/// </summary>
		private bool mySetStereotype = true;
		/// <summary>
		/// Filled in arrival order by setAssociationEnd; createRwiElement may swap the two ends
		/// before using them.
		/// </summary>
		private XMIAssociationEnd myEnd1 = null;
		private XMIAssociationEnd myEnd2 = null;
		
		
		private String myLabel = null;
		private String myStereotypeID = null;
		
		
		/// <summary>
		/// XMI reference to an attribute; when set, import first looks for an existing link whose
		/// source is that attribute.
		/// </summary>
		private String myAttributeID = null;

		public XMIAssociation() : base()
		{
            myID = null;
			myEnd1 = null;
			myEnd2 = null;
			myAttributeID = null;
		}

		/// <summary>
		/// Tagged values are written only for links whose two ends are both in the project and
		/// Rose-compatible; otherwise the link is flagged as external.
		/// </summary>
		public XMIAssociation(XMLWriter writer, Entity link, XMIDiagram diagram)
			: 	base(writer, link, diagram)
		{
            myID =  XMI11Export.getModelID(myElement);
			myName = ASSOCIATION;
            
            Entity source = (link.Source as Entity);
            Entity destination = (link.Destination as Entity);
            
			if (InterchangeUtils.isInProject(source) && InterchangeUtils.isInProject(destination)
				&& isRoseCompatible(source) && isRoseCompatible(destination))
            {
				writeTaggedValues();
			}
            else
                externallink = true;
		}

		public override void writeXMI11Element()
		{
			// Returning before the base call keeps external links from writing even their common
			// element data.
			if (externallink)return;
			base.writeXMI11Element();

			Link link = myElement;
			Entity source = (link.Source as Entity);
			Entity destination = (link.Destination as Entity);
			String fromPart = null;
			
			String destinationType;
			String sourceType;
			if (source != null)
			{
				destinationType = source.getUniqueName().getMetaclass();
				// When the source end is an attribute, its ID is kept as fromPart for the client
				// end and its owning entity becomes the source, so the association joins the
				// owners.
				if ("Attribute".Equals(destinationType))
				{
					fromPart = XMI11Export.findElementID(source);
					source = source.getParent();
				}
			}
			
			if (destination != null)
			{
				sourceType = destination.getUniqueName().getMetaclass();
				// An attribute on the destination end is likewise replaced by its parent, but its
				// ID is not kept.
				if ("Attribute".Equals(sourceType))
				{
					destination = destination.getParent();
				}
			}
			
			writeElementComments(source,destination);
			
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			String lableValue = myElement.getPropertyValue(XMIPropertySet.LABEL);

			// Without a label, a name is built from both end names, so ends named Order and Item
			// give "{Order-Item}".
			if (lableValue == null || lableValue.Length == 0)
			{
				lableValue = "{"+source.getPropertyValue(XMIPropertySet.NAME)+'-'+destination.getPropertyValue(XMIPropertySet.NAME)+"}";
			}
			myWriter.writeAttribute("name", lableValue, true);
			myWriter.writeAttribute("visibility", this.visibilityValue());
			myWriter.writeAttribute("isSpecification", this.isSpecificationValue());
			myWriter.writeAttribute("isAbstract", this.isAbstractValue(), true);
			
			this.writeStereotype();
			myWriter.writeCloseBrasket();
			myWriter.writeStartTag("UML", ASSOCIATION_CONNECTION, true);
			
			//first end
			XMIAssociationEnd firstEnd;
			// The client end is written first and is the only one that receives fromPart; the
			// supplier end gets null.
			firstEnd = new XMIAssociationEnd(myWriter, myElement, myDiagram, CLIENT, myID, fromPart);
			firstEnd.writeXMI11Element();
			XMIAssociationEnd secondEnd;
			secondEnd = new XMIAssociationEnd(myWriter, myElement, myDiagram, SUPPLIER, myID, null);
			secondEnd.writeXMI11Element();
			
			myWriter.writeEndTag("UML", ASSOCIATION_CONNECTION);
			myWriter.writeEndTag("UML", myName);
		}
		
		public override void setEntityProperties()
		{
		}
		
		public override void setProperties(Hashtable attributes)
		{
			base.setProperties(attributes);
			String property = (String) attributes["name"];
			
			if (property != null)
			{
				// Text before the first brace becomes the label, so "owns{Order-Item}" gives
				// "owns" and a generated "{Order-Item}" gives an empty label, which
				// createRwiElement does not apply. A name without a brace, or with "}" before "{",
				// is kept whole.
				if (property.IndexOf("{") > -1 && property.IndexOf("{") < property.IndexOf("}"))
				{
					myLabel = property.Substring(0, property.IndexOf("{"));
                }
                else
                    myLabel = property;
			}
			
			// The attribute key is looked up in lower case, as "associationattribute".
			property = (String) attributes[ASSOCIATION_ATTRIBUTE.ToLower()];
			
			if (property != null)
			{
				myAttributeID = property;
			}
		}
		
		/// <summary>
		/// Returns the reference of the end that is not the link's source entity; if the element or
		/// either end is missing, it falls back to the first end's reference.
		/// </summary>
		public virtual String getChild()
		{
			if ((myElement != null) && myEnd1 != null && myEnd2 != null)
			{
				if ((object) myElement.Source == (object) myEnd1.getRwiElement())
				{
					return myEnd2.getReference();
				}
				
				return myEnd1.getReference();
			}
			return myEnd1.getReference();
		}

		/// <summary>
		/// The first call fills myEnd1 and the second fills myEnd2; any further ends are ignored.
		/// </summary>
		public virtual void setAssociationEnd(XMIAssociationEnd assotiationEnd)
		{
			
			if (myEnd1 == null)
			{
				myEnd1 = assotiationEnd;
				return ;
			}
			if (myEnd2 == null)
			{
				myEnd2 = assotiationEnd;
				return ;
			}
		}
		
		public virtual void  setAttributeID(String value)
		{
			Diagnostic.print("setAttributeID " + value);
			myAttributeID = value;
		}

		/// <summary>
		/// Depth-first search under ParentClass for an "Association Link" child whose source entity
		/// has the given ID. Children of other metaclasses are searched recursively, while
		/// association links that do not match are not descended into. Returns the first match, or
		/// null if there is none.
		/// </summary>
		private OpenAPI3.Model.Elements.Entity findAssociation(OpenAPI3.Model.Elements.Entity ParentClass, int source)
		{
			OpenAPI3.Model.Enums.EntityEnumeration children = ParentClass.childEntities();
			OpenAPI3.Model.Elements.Entity child = null;
			while (children.hasMoreElements())
			{
				child = children.next();
				if ("Association Link".Equals(child.getUniqueName().getMetaclass()))
				{
					OpenAPI3.Model.Elements.Element src = child.Source;
					if (src != null && src.getUniqueName().getID() == source)
					{
						return child;
					}
				}
				else
				{
					child = findAssociation(child, source);
					if (child != null)
					{
						return child;
					}
				}
			}
			return null;
		}

		public virtual void  setExtendedStereotype(String value)
		{
			myMainStereotype = value;
		}
		
		private String getMainStereotype()
		{
			return myMainStereotype;
		}

		/// <summary>
		/// The parent argument is ignored; the link is always created under the entity resolved
		/// from the first end.
		/// </summary>
		public override OpenAPI3.Model.Elements.Entity createRwiElement(OpenAPI3.Model.Elements.Entity parent)
		{
			return createRwiElement();
		}

		public override String getRegClass()
		{
			return "xmi:association";
		}

		public virtual OpenAPI3.Model.Elements.Entity createRwiElement()
		{
			Diagnostic.print("createRwiElement");
			// Both ends must have been set before this call; otherwise an error is printed and
			// nothing is created.
			if (myEnd1 == null || myEnd2 == null)
			{
				Diagnostic.printError(new XMIException("xmi.import.error.cannot.create.link", ASSOCIATION, myID, "" , ""));
				return null;
			}
			
            // An aggregate or composite second end is moved to the first position, so its entity
            // becomes parent1. The navigability check below can swap the ends back.
            if (myEnd2.isAggregate() || myEnd2.isComposite())
            {
                Diagnostic.print("Change link's direction");
                XMIAssociationEnd tmp = myEnd2;
                myEnd2 = myEnd1;
                myEnd1 = tmp;
            }
            
			Diagnostic.print("XMIAssociation,creating RwiElement, end from: " + myEnd1.getReference() + " end to: " + myEnd2.getReference());
			OpenAPI3.Model.Elements.Entity parent1 = XMIImportUtils.getRwiElement(myEnd1.getReference());
			OpenAPI3.Model.Elements.Entity parent2 = XMIImportUtils.getRwiElement(myEnd2.getReference());
			
			// A reference that resolves to no entity aborts the import of this link with an
			// exception instead of returning null.
			if (parent1 == null)
			{
				throw new XMIException("xmi.import.error.cannot.find.association.end", myEnd1.getReference(), myLabel);
			}
			if (parent2 == null)
			{
				throw new XMIException("xmi.import.error.cannot.find.association.end", myEnd2.getReference(), myLabel);
			}

			Diagnostic.print("Creating Association Entity");
			String stereotype = getMainStereotype();
			if (stereotype == null)
			{
				stereotype = "";
			}
			Diagnostic.print("Association's stereotype: " + stereotype);
			bool isStereotypedLink = false;
			
			String linkType = "Association Link";
			
			OpenAPI3.Model.Elements.Entity element = null;
			String clientValue;
			String supplierValue;
			
			// The template carries the client and supplier IDs into the child-creation calls
			// before the link exists.
			OpenAPI3.Model.Elements.Entity teml = parent1.getModel().createEntityTemplate();
            
			// When only the first end is navigable, the two parent entities are swapped so that
			// the navigable end becomes the supplier. The ends are swapped with them, so roles,
			// multiplicities and qualifiers of each end go to the side of its own entity below.
			if (myEnd1.isNavigable() && !myEnd2.isNavigable())
			{
				OpenAPI3.Model.Elements.Entity tmp = parent2;
				parent2 = parent1;
				parent1 = tmp;
				XMIAssociationEnd tmpEnd = myEnd2;
				myEnd2 = myEnd1;
				myEnd1 = tmpEnd;
			}
			
			// Any failure while reading the IDs is rethrown as an XMIException naming the link
			// type.
			try
			{
				int clientInt = parent1.getUniqueName().getID();
				clientValue = clientInt.ToString();
				int supplierInt = parent2.getUniqueName().getID();
				supplierValue = supplierInt.ToString();
			}
			catch (Exception exc)
			{
				throw new XMIException("xmi.import.error.cannot.create.exc", linkType, exc.Message);
			}
			
			XMIImportUtils.setPropertyThrow(teml, XMIPropertySet.CLIENT, clientValue);
			XMIImportUtils.setPropertyThrow(teml, XMIPropertySet.SUPPLIER, supplierValue);
			
			// When an attribute reference is given and a link from that attribute already exists
			// under parent1, that link is reused.
			if (myAttributeID != null)
			{
				OpenAPI3.Model.Elements.Entity attr = XMIImportUtils.getRwiElement(myAttributeID);
				if (attr != null)
				{
					int attrID = attr.getUniqueName().getID();
					OpenAPI3.Model.Elements.Entity foundAssoc = findAssociation(parent1, attrID);
					if (foundAssoc == null)
					{
						// The link of a field typed during this import is listed once its class is refreshed.
						ModelAccess.getInstance().updateEntity(parent1);
						foundAssoc = findAssociation(parent1, attrID);
					}
					if (foundAssoc != null)
					{
						Diagnostic.print("Found association from " + clientValue +" to "+  supplierValue + ": new link will be not created.");
						element = foundAssoc;
						// A reused link keeps its own stereotype, so needSetStereotype now reports
						// false.
						mySetStereotype = false;
					}
				}
			}
			
			if (element == null)
			{
				// The stereotypes "extend" and "include" select the Extends and Includes link
				// types. If parent1 cannot hold such a link, a plain Association Link is tried
				// instead; for a plain link, or when the fallback also fails, an exception is
				// thrown.
				if ("extend".Equals(stereotype))
				{
					linkType = "Extends Link";
					isStereotypedLink = true;
				}
				else if ("include".Equals(stereotype))
				{
					linkType = "Includes Link";
					isStereotypedLink = true;
				}
				Diagnostic.print("Creating " + linkType);
				if (XMIImportUtils.canCreateChildEntity(linkType, teml, parent1))
				{
					element = XMIImportUtils.createChildSilent(linkType, teml, parent1);
				}
				else
				{
					if (!isStereotypedLink)
					{
						throw new XMIException("xmi.import.error.cannot.create.link2", linkType, myID, parent1.getUniqueName().getMetaclass(), parent1.getPropertyValue(XMIPropertySet.NAME), parent2.getUniqueName().getMetaclass(), parent2.getPropertyValue(XMIPropertySet.NAME));
					}
					
					Diagnostic.print("Unable to create " + linkType + " for metaclass " + parent1.getUniqueName().getMetaclass());
					linkType = "Association Link";
					Diagnostic.print("Creating " + linkType + " with stereotype " + stereotype);
					isStereotypedLink = false;
					if (XMIImportUtils.canCreateChildEntity(linkType, teml, parent1))
					{
						element = XMIImportUtils.createChildSilent(linkType, teml, parent1);
					}
					else
					{
						throw new XMIException("xmi.import.error.cannot.create.link2", linkType, myID, parent1.getUniqueName().getMetaclass(), parent1.getPropertyValue(XMIPropertySet.NAME), parent2.getUniqueName().getMetaclass(), parent2.getPropertyValue(XMIPropertySet.NAME));
					}
				}
				
			}
			// Reached when neither a reused link nor a newly created child is available.
			if (element == null)
			{
				return null;
			}
			// Stored so that later calls, such as addStereotype, work on the imported link.
			myElement = element;
			// The link is marked directed when either end is navigable.
			if (this.myEnd1.isNavigable() || myEnd2.isNavigable())
			{
				this.setPropertySilent(XMIPropertySet.DIRECTED, BooleanUtil.toPropertyValue(true));
			}
			if (this.myLabel != null && myLabel.Length != 0)
			{
				this.setPropertyLog(XMIPropertySet.LABEL, this.myLabel);
			}
			
			if (this.myEnd1.getRole() != null)
			{
				this.setPropertyThrow(XMIPropertySet.CLIENT_ROLE, this.myEnd1.getRole());
			}
			if (this.myEnd2.getRole() != null)
			{
				this.setPropertyThrow(XMIPropertySet.SUPPLIER_ROLE, this.myEnd2.getRole());
			}
			
			XMIMultiplicity.setSupplierCardinality(element, myEnd2.getMultiplicity());
			XMIMultiplicity.setClientCardinality(element, myEnd1.getMultiplicity());
			
			// Composition is checked after aggregation, so when both flags are present the link
			// ends up as a composition.
			if (this.myEnd1.isAggregate() || this.myEnd2.isAggregate())
			{
				this.setPropertyThrow(XMIPropertySet.LINK_TYPE, XMIPropertySet.LINK_TYPE_AGGREGATION);
			}
			if (this.myEnd1.isComposite() || this.myEnd2.isComposite())
			{
				this.setPropertyThrow(XMIPropertySet.LINK_TYPE, XMIPropertySet.LINK_TYPE_COMPOSITION);
			}
			// After any swaps, the first end's qualifier and role always go to the client side and
			// the second end's to the supplier side.
			String qltFr = myEnd1.getQualifier();
			if (qltFr != null)
			{
				setPropertyLog(XMIPropertySet.CLIENT_QUALIFIER, qltFr);
			}
			String qltTo = myEnd2.getQualifier();
			if (qltTo != null)
			{
				setPropertyLog(XMIPropertySet.SUPPLIER_QUALIFIER, qltTo);
			}
			Diagnostic.print(element.getUniqueName().getMetaclass() + " '" + element.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + element);
			return element;
		}

	    /// <summary>
	    /// Extends and Includes links are exported with an "extend" or "include" stereotype
	    /// registered with XMI11Export, mirroring the import mapping. Links of any other metaclass
	    /// use the base behavior, and nothing is added while myElement is null.
	    /// </summary>
	    protected internal override void  addStereotype()
	    {
		    if (myElement == null)return ;

	        String mc = myElement.getUniqueName().getMetaclass();
		    String stereoType = null;
		    if ("Extends Link".Equals(mc))
	        {
				stereoType = "extend";
		    }
	        else if ("Includes Link".Equals(mc))
	        {
				stereoType = "include";
		    }

			if (stereoType != null)
            {
            	myStereotype = new XMIStereotype(myWriter, stereoType, myName, myID);
                XMI11Export.addStereotype(myStereotype);
            }
            else
               base.addStereotype();
	    }
	    
        /// <summary>
        /// False only after import reused an existing link instead of creating a new one.
        /// </summary>
        public virtual Boolean needSetStereotype()
        {
	        return mySetStereotype;
        }
	}
}
