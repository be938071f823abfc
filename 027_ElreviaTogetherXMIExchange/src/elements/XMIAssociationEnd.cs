/*
 * Represents a UML association end in both directions of an XMI exchange. On export, the
 * constructor taking a writer and link is used, and writeXMI11Element reads the link's properties
 * to work out navigability, participant, multiplicity, role and aggregation for either the
 * "supplier" or the "client" side. It then writes one UML:AssociationEnd element, with qualifier,
 * multiplicity and participant children. On import, the constructors taking an XMIAssociation or
 * XMIAssociationClass register the end with that owner. setProperties or setProperty then check
 * and store the parsed attribute values in fields that the getters return.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;
namespace Elrevia.Together.XMIExchange.elements
{
  /// <summary>
  /// External representation of UML Element: AssociationEnd
  /// 
  /// This element defines the metadata between a relationship between two or more model elements. However, 
  /// the relationship definition is not complete until each end of the 
  /// relationship is defined. This element is used to define further information 
  /// about each end such as navigation, ownership, role, and multiplicity.
  /// </summary>
  public class XMIAssociationEnd : XMIElementImpl
  {
    /// <summary>
    /// Element names that are passed with the "UML" prefix to the writer's tag methods when the end
    /// and its child elements are emitted.
    /// </summary>
    public const string ASSOCIATIONEND = "AssociationEnd";
    public const string ASSOCIATIONEND_MULTIPLICITY = "AssociationEnd.multiplicity";
    public const string ASSOCIATIONEND_QUALIFIER = "AssociationEnd.qualifier";
    public const string ASSOCIATIONEND_TYPE = "AssociationEnd.type";
    public const string ASSOCIATIONEND_PARTICIPANT = "AssociationEnd.participant";

    /// <summary>
    /// Either "supplier" or "client" on export; any other value makes writeXMI11Element stop right
    /// after the base class output.
    /// </summary>
    private string myWhatEnd;
    /// <summary>
    /// Participant id taken from "type", "participant", or "xmi.idref" when references are allowed;
    /// whichever of these is read last overwrites the earlier ones.
    /// </summary>
    private string myReferenceID;
    private bool mySpecification;
    private bool myNavigable;
    private string myOrdering;
    private string myAggregation;
    private string myTargetScope;
    private string myChangeability;
    private string myRoleName;
    /// <summary>
    /// Set to false by both import constructors, so an "xmi.idref" is routed to setAttributeID
    /// until setAllowReference(true) is called.
    /// </summary>
    private bool myReferenceAllowed;
    /// <summary>
    /// Parent id under which an unparseable multiplicity is stored as a tagged value during export.
    /// </summary>
    private string myParentID;
    /// <summary>
    /// When not null and the export is TCC-specific, written as the xmi.idref of the qualifier
    /// Attribute.
    /// </summary>
    private string myAttrID;	
    private string myQualifier;

    /// <summary>
    /// At most one of these two owners is set, depending on the import constructor used;
    /// setAttributeID forwards to whichever one is non-null.
    /// </summary>
    private XMIAssociation myXMIAssociation;
    private XMIAssociationClass myXMIAssociationClass;


    /// <summary>
    /// Export constructor: end selects the supplier or client side, and idParent and attrID feed
    /// the tagged-value and qualifier output.
    /// </summary>
    public XMIAssociationEnd(XMLWriter writer, Entity link, XMIDiagram diagram, string end, string idParent, string attrID):base(writer, link, diagram)
    {
      myWhatEnd = end;
      myParentID = idParent;
      myAttrID = attrID;
    }

    /// <summary>
    /// Key under which this element kind is registered.
    /// </summary>
    public override string getRegClass()
    {
      return "xmi:association_end";
    }

    /// <summary>
    /// The association receives this end before its fields are assigned; navigability starts as
    /// false until an "isNavigable" value arrives.
    /// </summary>
    public XMIAssociationEnd(XMIAssociation xmiAssociation)
    {
      xmiAssociation.setAssociationEnd(this);
      myReferenceAllowed = false;
      myXMIAssociation = xmiAssociation;
      myNavigable = false;
    }

    /// <summary>
    /// Same as the association constructor, but registers with an association class, which later
    /// receives attribute ids together with this end.
    /// </summary>
    public XMIAssociationEnd(XMIAssociationClass xmiAssociationClass)
    {
      xmiAssociationClass.setAssociationEnd(this);
      myReferenceAllowed = false;
      myXMIAssociationClass = xmiAssociationClass;
      myNavigable = false;
    }

    public override void writeXMI11Element() 
    {
      // Base output is written first, including when the end name is unknown and the method
      // returns early.
      base.writeXMI11Element();
    
      // The link's Destination is the supplier participant and its Source is the client
      // participant.
      Link rwiLink = myElement;
    
      Entity participant = null;
      string multiplicity = null; 
      string propertyName = null; 
      string bindingValue = null; 
      // Aggregation and navigability are recomputed on every call rather than taken from values
      // stored during import.
      myAggregation = "none"; 
      myNavigable = false; 

      // navigability
      if ("supplier".Equals(myWhatEnd)) {
        // The supplier end is navigable only when the DIRECTED property equals BooleanUtil's
        // property form of true.
        string directed = myElement.getPropertyValue(XMIPropertySet.DIRECTED);
        if (BooleanUtil.toPropertyValue(true).Equals(directed)) {
          myNavigable = true;
        }
      }
      else if ("client".Equals(myWhatEnd)) {
        // The client end is navigable when the "@backDirected" property holds the value
        // "directed".
        if (myElement.hasPropertyValue("@backDirected", "directed")) {
          myNavigable = true;
        }
      }
      else {
        return;
      }
    
      // supplier
      if ("supplier".Equals(myWhatEnd)) {
        // When the link ends on an Attribute, its parent is used, so the end refers to the owning
        // element rather than the attribute.
        participant = (Entity)rwiLink.Destination;
        if ("Attribute".Equals(participant.getUniqueName().getMetaclass())) {
          participant = participant.getParent();
        }
      
        // For template links, the binding value returned here later replaces the participant id in
        // the participant reference.
        if (InterchangeUtils.isTemplate(myElement)) {
          bindingValue = XMI11Export.addBinding(myElement);
        }
      
        // propertyName remembers which property to attach as a tagged value if the multiplicity
        // turns out invalid. The lookup goes from the side-specific cardinality to CARDINALITY to
        // MULTIPLICITY; if none is present, multiplicity stays null.
        propertyName = XMIPropertySet.SUPPLIER_CARDINALITY;
        if (myElement.hasProperty(XMIPropertySet.SUPPLIER_CARDINALITY)) {
          multiplicity = myElement.getPropertyValue(XMIPropertySet.SUPPLIER_CARDINALITY);
        } else if (myElement.hasProperty(XMIPropertySet.CARDINALITY)) {
          multiplicity = myElement.getPropertyValue(XMIPropertySet.CARDINALITY);
        } else if (myElement.hasProperty(XMIPropertySet.MULTIPLICITY)) {
          multiplicity = myElement.getPropertyValue(XMIPropertySet.MULTIPLICITY);
        }

        // The side-specific role wins over the generic ROLE; if neither exists, myRoleName keeps
        // whatever it already held.
        if (myElement.hasProperty(XMIPropertySet.SUPPLIER_ROLE)) {
          myRoleName = myElement.getPropertyValue(XMIPropertySet.SUPPLIER_ROLE);
        }
        else if (myElement.hasProperty(XMIPropertySet.ROLE)) {
          myRoleName = myElement.getPropertyValue(XMIPropertySet.ROLE);
        }  
      }
    
      // client
      else if ("client".Equals(myWhatEnd)) {
        participant = (Entity)rwiLink.Source;
        if ("Attribute".Equals(participant.getUniqueName().getMetaclass())) {
          participant = participant.getParent();
        }

        propertyName = XMIPropertySet.CLIENT_CARDINALITY;
        if (myElement.hasProperty(XMIPropertySet.CLIENT_CARDINALITY)) {
          multiplicity = myElement.getPropertyValue(XMIPropertySet.CLIENT_CARDINALITY);
        } else if (myElement.hasProperty(XMIPropertySet.CARDINALITY)) {
          multiplicity = myElement.getPropertyValue(XMIPropertySet.CARDINALITY);
        } else if (myElement.hasProperty(XMIPropertySet.MULTIPLICITY)) {
          multiplicity = myElement.getPropertyValue(XMIPropertySet.MULTIPLICITY);
        }      

        // Aggregation is derived only on the client end, so a supplier end is always written with
        // "none". An aggregation link type gives "aggregate", and a composition link type gives
        // "composite".
        string linktype = myElement.getPropertyValue(XMIPropertySet.LINK_TYPE);
        if (XMIPropertySet.LINK_TYPE_AGGREGATION.Equals(linktype)) {
          myAggregation = "aggregate";
        }
        if (XMIPropertySet.LINK_TYPE_COMPOSITION.Equals(linktype)) {
          myAggregation = "composite";
        }
      
        if (myElement.hasProperty(XMIPropertySet.CLIENT_ROLE)) {
          myRoleName = myElement.getPropertyValue(XMIPropertySet.CLIENT_ROLE);
        }
        else if (myElement.hasProperty(XMIPropertySet.ROLE)) {
          myRoleName = myElement.getPropertyValue(XMIPropertySet.ROLE);
        }  
      }
    
      else {
        return;
      }
    
      // The end's id comes from a throwaway XMIDiagramElement around the participant; the same id
      // becomes the owner of any qualifier tagged values below.
      string endID = XMI11Export.getModelID(new XMIDiagramElement(myWriter, participant, null, null));
    
      // write to file
      myWriter.writeStartTag("UML", ASSOCIATIONEND);
      myWriter.writeAttribute("xmi.id", endID);
      myWriter.writeAttribute("name", myRoleName, true);
      myWriter.writeAttribute("visibility", "public");
      myWriter.writeAttribute("isSpecification", "false");
      myWriter.writeAttribute("isNavigable", myNavigable ? "true" : "false", true);
      // Ordering, visibility, specification, target scope and changeability are written as fixed
      // values, whatever setProperties or setProperty stored.
      myWriter.writeAttribute("ordering", "unordered");
      myWriter.writeAttribute("aggregation", myAggregation);
      myWriter.writeAttribute("targetScope", "instance", true);
      myWriter.writeAttribute("changeability", "changeable");
      // Closes the start tag but leaves the element open so child elements can follow; the true
      // form is used where no end tag follows.
      myWriter.writeCloseBrasket();

      // write qualifier as tagged values
      if (XMI11Export.isTCCSpecificExport()) {
        if (myAttrID != null) {
          myWriter.writeStartTag("UML", ASSOCIATIONEND_QUALIFIER);
          myWriter.writeCloseBrasket();
          myWriter.writeStartTag("UML", "Attribute");
          myWriter.writeAttribute("xmi.idref", myAttrID);
          myWriter.writeCloseBrasket(true);
          myWriter.writeEndTag("UML", ASSOCIATIONEND_QUALIFIER);
        }
        // The client end reads CLIENT_QUALIFIER, then QUALIFIER; the supplier end reads
        // SUPPLIER_QUALIFIER, then QUALIFIER.
        string supplierQualifier = null; 
        if ("client".Equals(myWhatEnd)) { 
          if (myElement.hasProperty(XMIPropertySet.CLIENT_QUALIFIER)) {
            supplierQualifier = myElement.getPropertyValue(XMIPropertySet.CLIENT_QUALIFIER);
          } else if (myElement.hasProperty(XMIPropertySet.QUALIFIER)) {
            supplierQualifier = myElement.getPropertyValue(XMIPropertySet.QUALIFIER);
          }  
          if (supplierQualifier != null) {
            XMI11Export.addTaggedValue(new XMITaggedValue(myWriter, endID, XMIPropertySet.SUPPLIER_QUALIFIER, supplierQualifier));
          }        
        }
        else if ("supplier".Equals(myWhatEnd)) {
          if (myElement.hasProperty(XMIPropertySet.SUPPLIER_QUALIFIER)) {
            supplierQualifier = myElement.getPropertyValue(XMIPropertySet.SUPPLIER_QUALIFIER);
          } else if (myElement.hasProperty(XMIPropertySet.QUALIFIER)) {
            supplierQualifier = myElement.getPropertyValue(XMIPropertySet.QUALIFIER);
          }    
          if (supplierQualifier != null) {
            XMI11Export.addTaggedValue(new XMITaggedValue(myWriter, endID, XMIPropertySet.SUPPLIER_QUALIFIER, supplierQualifier));
          }  
        }  
      }
      // write qualifier as attribute
      if (XMI11Export.isRoseSpecificExport()) {
        string supplierQualifier = null; 
        if ("client".Equals(myWhatEnd)) { 
          if (myElement.hasProperty(XMIPropertySet.CLIENT_QUALIFIER)) {
            supplierQualifier = myElement.getPropertyValue(XMIPropertySet.CLIENT_QUALIFIER);
          } else if (myElement.hasProperty(XMIPropertySet.QUALIFIER)) {
            supplierQualifier = myElement.getPropertyValue(XMIPropertySet.QUALIFIER);
          }  
        }
        else if ("supplier".Equals(myWhatEnd)) {
          if (myElement.hasProperty(XMIPropertySet.SUPPLIER_QUALIFIER)) {
            supplierQualifier = myElement.getPropertyValue(XMIPropertySet.SUPPLIER_QUALIFIER);
          } else if (myElement.hasProperty(XMIPropertySet.QUALIFIER)) {
            supplierQualifier = myElement.getPropertyValue(XMIPropertySet.QUALIFIER);
          }    
        }  
        if (supplierQualifier != null) {
          myWriter.writeStartTag("UML", ASSOCIATIONEND_QUALIFIER);
          myWriter.writeCloseBrasket();
          myWriter.writeStartTag("UML", "Attribute");
          myWriter.writeAttribute("name", supplierQualifier);
          myWriter.writeCloseBrasket();
          myWriter.writeStartTag("UML", "StructuralFeature.type");
          myWriter.writeCloseBrasket();
          myWriter.writeStartTag("UML", "Foundation.Core.Classifier");
          myWriter.writeAttribute("xmi.idref", XMI11Export.addDataType("<undefined>"));
          myWriter.writeCloseBrasket();
          myWriter.writeEndTag("UML", "Foundation.Core.Classifier");
          myWriter.writeEndTag("UML", "StructuralFeature.type");          
          myWriter.writeEndTag("UML", "Attribute");
          myWriter.writeEndTag("UML", ASSOCIATIONEND_QUALIFIER);
        }
      }

      // write multiplicty
      if (!XMIMultiplicity.isValidCardinality(multiplicity)) {
        XMI11Export.addTaggedValue(myElement, 
                                   myWriter, 
                                   myParentID, 
                                   propertyName);
      }

      myWriter.writeStartTag("UML", ASSOCIATIONEND_MULTIPLICITY);
      myWriter.writeCloseBrasket();
      XMIMultiplicity xmiMultiplicity = new XMIMultiplicity(myWriter, multiplicity);
      xmiMultiplicity.writeXMI11Element();
      myWriter.writeEndTag("UML", ASSOCIATIONEND_MULTIPLICITY);
    
      // bug in UML1.3 DTD uml13.dtd has <!ELEMENT UML:AssociationEnd.type (UML:Classifier)>
      // eclipse uml plugin reads ony Classifer and ignores all other class ids
      string idParticpant = bindingValue;
      if (idParticpant == null) {
        idParticpant = "Object".Equals(participant.getUniqueName().getMetaclass()) || "Node".Equals(participant.getUniqueName().getMetaclass()) 
            ? XMI11Export.getModelID(participant) : XMI11Export.getElementID(participant);
      }

      // Unisys output nests the reference in AssociationEnd.type; every other export uses
      // AssociationEnd.participant with a UML:Classifier child.
      if (XMI11Export.isUnisysExport()) {
        myWriter.writeStartTag("UML", ASSOCIATIONEND_TYPE);
        myWriter.writeCloseBrasket();
        myWriter.writeStartTag("Foundation.Core.Classifier");
        myWriter.writeAttribute("xmi.idref", idParticpant);
        myWriter.writeCloseBrasket(true);
        myWriter.writeEndTag("UML", ASSOCIATIONEND_TYPE);
      }
      else {
        myWriter.writeStartTag("UML", ASSOCIATIONEND_PARTICIPANT, true);
        myWriter.writeStartTag("UML", "Classifier");
        myWriter.writeAttribute("xmi.idref", idParticpant);
        myWriter.writeCloseBrasket(true);
        myWriter.writeEndTag("UML", ASSOCIATIONEND_PARTICIPANT);
      }
          
      // Closes the AssociationEnd element that was opened before the qualifier, multiplicity and
      // participant children.
      myWriter.writeEndTag("UML", ASSOCIATIONEND);
    }


    /// <summary>
    /// Absent keys leave fields unchanged. An enumerated value outside the accepted set is reported
    /// through Diagnostic.printError, the field keeps its previous value, and parsing continues.
    /// </summary>
    public override void setProperties(Hashtable attributes)
    {
      base.setProperties(attributes);  

      // The UML "name" of an end is stored as its role name.
      string xval = (string)attributes["name"];
      if (xval != null) {
        myRoleName = xval;
      }
    
      xval = (string)attributes["isSpecification"];
      if (xval != null) {
        if ("true".Equals(xval)) {
          mySpecification = true;
        } else if ("false".Equals(xval)) {
          mySpecification = false;
        } else {
          Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value.in", "isSpecification", xval, "UML:AssociationEnd"));
        }
      }
    
      xval = (string)attributes["isNavigable"];
      if (xval != null) {
        if ("true".Equals(xval)) {
          myNavigable = true;
        } else if ("false".Equals(xval)) {
          myNavigable = false;
        } else {
          Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value.in", "isNavigable", xval, "UML:AssociationEnd"));
        }
      }
    
      xval = (string)attributes["ordering"];
      if(xval != null) {     
        if ("ordered".Equals(xval) || "unordered".Equals(xval)) {
          myOrdering = xval;
        } else {
          Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value.in", "ordering", xval, "UML:AssociationEnd")); 
        }
      }
    
      xval = (string)attributes["aggregation"];
      if (xval != null) {
        if ("aggregate".Equals(xval) 
            || "composite".Equals(xval) 
            || "none".Equals(xval)) {
          myAggregation = xval;
        } else {
          Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value.in", "aggregation", xval, "UML:AssociationEnd"));
        }
      }
    
      xval = (string)attributes["targetScope"];
      if (xval != null) {
        if ("classifier".Equals(xval) 
            || "instance".Equals(xval)) {
          myTargetScope = xval;
        } else {
          Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value.in", "targetScope", xval, "UML:AssociationEnd"));
        }
      }
    
      xval = (string)attributes["changeability"];
      if (xval != null) {
        if ("changeable".Equals(xval) 
            || "frozen".Equals(xval) 
            || "const".Equals(xval)
            || "addOnly".Equals(xval)) {
          myChangeability = xval;
        } else {
          Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value.in", "changeability", xval, "UML:AssociationEnd"));
        }
      }

      // "participant" is read after "type", so it wins when both are present.
      xval = (string)attributes["type"];
      if (xval != null) {
        myReferenceID = xval;
      }

      xval = (string)attributes["participant"];
      if (xval != null) {
        myReferenceID = xval;
      }

      // With references allowed, the idref names the participant; otherwise it is forwarded as an
      // attribute id to the owning association or association class.
      xval = (string)attributes["xmi.idref"];
      if (xval != null) {
        if (myReferenceAllowed) {
          myReferenceID = xval;
        } else {
          this.setAttributeID(xval);
        }
      }                
    }

    /// <summary>
    /// Applies a single name/value pair. Unlike setProperties, an invalid enumerated value throws
    /// XMIException. Unknown names are ignored, and myElement is returned in every case.
    /// </summary>
    public virtual Entity setProperty(string name, string value)
    {
      // An empty or null xmi.id is ignored, so an existing id is kept.
      if ("xmi.id".Equals(name) && value != null && value.Length != 0) { 
        myID = value;
      }      
      else if ("name".Equals(name) && value != null) {
        myRoleName = value;
      }
      else if ("visibility".Equals(name)) {
        // Only the four UML visibilities are accepted; any other value, including null, throws.
        if ("public".Equals(value)
            || "private".Equals(value)
            || "protected".Equals(value)
            || "package".Equals(value)) {
          myVisibility = value;
        }
        else {
          throw new XMIException("xmi.import.error.incorrect.attribute.value.in", "visibility", value, "UML:AssociationEnd");
        }
      }
      else if ("isSpecification".Equals(name)) {
        if ("true".Equals(value)) {
          mySpecification = true;
        } else if ("false".Equals(value)) {
          mySpecification = false;
        } else {
          throw new XMIException("xmi.import.error.incorrect.attribute.value.in", "isSpecification", value, "UML:AssociationEnd");
        }
      }
      else if ("isNavigable".Equals(name)) {
        if ("true".Equals(value)) {
          myNavigable = true;
        } else if ("false".Equals(value)) {
          myNavigable = false;
        } else {
          throw new XMIException("xmi.import.error.incorrect.attribute.value.in", "isNavigable", value, "UML:AssociationEnd");
        }
      }
      else if ("ordering".Equals(name)) {
        if ("ordered".Equals(value) || "unordered".Equals(value)) {
          myOrdering = value;
        } else {
          throw new XMIException("xmi.import.error.incorrect.attribute.value.in", "ordering", value, "UML:AssociationEnd");
        }
      }
      else if ("aggregation".Equals(name)) {
        if ("aggregate".Equals(value) 
            || "composite".Equals(value) 
            || "none".Equals(value)) {
          myAggregation = value;
        } else {
          throw new XMIException("xmi.import.error.incorrect.attribute.value.in", "aggregation", value, "UML:AssociationEnd");
        }
      }
      else if ("targetScope".Equals(name)) {
        if ("classifier".Equals(value) || "instance".Equals(value)) {
          myTargetScope = value;
        } else {
          throw new XMIException("xmi.import.error.incorrect.attribute.value.in", "targetScope", value, "UML:AssociationEnd");
        }
      }
      else if ("changeability".Equals(name)) {
        if ("changeable".Equals(value)
            || "frozen".Equals(value) 
            || "const".Equals(value)
            || "addOnly".Equals(value)) {
          myChangeability = value;
        } else {
          throw new XMIException("xmi.import.error.incorrect.attribute.value.in", "changeability", value, "UML:AssociationEnd");
        }
      }
      else if ("type".Equals(name)) {
        // "type" and "participant" both set the same reference, so the later call decides the
        // result.
        myReferenceID = value;
      }
      else if ("participant".Equals(name)) {
        myReferenceID = value;
      }      

      return myElement;
    }

    public override void setReference(string idref)
    {
      // Ignored unless setAllowReference(true) was called first.
      if (myReferenceAllowed) {
        myReferenceID = idref;
      }
    }

    public virtual string getReference()
    {
      return myReferenceID;
    }

    /// <summary>
    /// Must be called before setProperties or setReference for an idref to be stored as the
    /// participant reference.
    /// </summary>
    public virtual void setAllowReference(bool allow)
    {
      myReferenceAllowed = allow;      
    }

    public virtual string getRole()
    {
      return myRoleName;
    }

    public override void setMultiplicity(string lower, string upper)
    {
      // Converts the lower and upper bounds into the single property string that getMultiplicity
      // returns.
      myMultiplicity = XMIMultiplicity.toRwiPropertyValue(lower, upper);
    }

    public override string getMultiplicity()
    {
      return myMultiplicity;
    }

    public virtual string getVisibility()
    {
      return myVisibility;
    }

    public virtual bool isNavigable()
    {
      return myNavigable;
    }

    public virtual string getOrdering()
    {
      return myOrdering;
    }

    /// <summary>
    /// True only for exactly "ordered"; null or "unordered" gives false.
    /// </summary>
    public virtual bool isOrdered()
    {
      if ("ordered".Equals(myOrdering)) {
        return true;
      }
      else {
        return false; 
      }
    }

    public virtual string getAggregation()
    {
      return myAggregation;
    }

    /// <summary>
    /// True only when the stored aggregation is exactly "aggregate"; "composite", "none" and null
    /// all give false.
    /// </summary>
    public virtual bool isAggregate()
    {
      if ("aggregate".Equals(myAggregation)) {
        return true;
      }
      else {
        return false; 
      }
    }

    /// <summary>
    /// True only for exactly "composite", so a composite end reports false from isAggregate.
    /// </summary>
    public virtual bool isComposite()
    {
      if ("composite".Equals(myAggregation)) {
        return true;
      }
      else {
        return false;
      }
    }

    public virtual string getTargetScope()
    {
      return myTargetScope;
    }

    public virtual string getChangeability()
    {
      return myChangeability;
    }


    /// <summary>
    /// An association receives only the value, while an association class also receives this end,
    /// so it can tell its ends apart.
    /// </summary>
    public virtual void setAttributeID(string value)
    {
      if (myXMIAssociation != null) {
        myXMIAssociation.setAttributeID(value);
      } 
      if (myXMIAssociationClass != null) {
        myXMIAssociationClass.setAttributeID(this, value);
      }
    }

    /// <summary>
    /// Stores the value returned by getQualifier; export reads qualifiers from the link properties
    /// instead.
    /// </summary>
    public virtual void setQualifier(string value) 
    {
      myQualifier = value;
    }

    public virtual string getQualifier() 
    {
      return myQualifier;
    }
  }
}
