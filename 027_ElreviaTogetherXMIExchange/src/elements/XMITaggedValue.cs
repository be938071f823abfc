/*
 * Converts tagged values between model property names and XMI 1.1 tag names through two static
 * hashtables that initTables builds from parallel arrays. The tables must exist before the writer
 * constructor or setTaggedValue runs. On export, the constructor maps a property to its tag, and
 * writeXMI11Element emits a UML:TaggedValue in one of two layouts chosen by
 * XMI11Export.isUnisysExport. On import, setProperties collects the tag, value and owner
 * reference, and setTaggedValue applies them to a model Element. It does this through a chain of
 * helpers that may each consume the name, then a generic setter, then a cleaned custom name.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	using System;
	using Elrevia.Together.XMIExchange.util;
	using Elrevia.Together.OpenAPI3.Model.Elements;


	// ---------------------------------------------------------
	// XMITaggedValue
	// ---------------------------------------------------------
	public class XMITaggedValue : XMIAbstractElement
	{
		// used in XMI 1.1
		public const System.String TAGGEDVALUE = "TaggedValue";
		/// <summary>
		/// These are nested element names used by writeXMI11Element: TaggedValue.modelElement holds
		/// the owner reference in the Unisys layout, and TaggedValue.dataValue holds the value as
		/// CDATA in the other layout.
		/// </summary>
		public const System.String TAGGEDVALUE_MODELELEMENT = "TaggedValue.modelElement";
		public const System.String TAGGEDVALUE_DATAVALUE = "TaggedValue.dataValue";
		public const System.String TAGGEDVALUE_VALUE = "TaggedValue.value";


		//////////////////////////////////////////////////////////////      
		//      
		//  Local Variables      
		//
		//////////////////////////////////////////////////////////////      

		//XMI Exporter: Valid TaggedValue names
		private static System.String[] modelProperties = {
				"$synchronized",
				"$volatile",
				"$native",
				XMIPropertySet.THROWS,
				XMIPropertySet.ABSTRACT,
				"$explanation",
				XMIPropertySet.PRECONDITION,
				XMIPropertySet.POSTCONDITION,
				XMIPropertySet.ALIAS,
				"namespace",
				XMIPropertySet.INVARIANTS,
				XMIPropertySet.INPUT,
				XMIPropertySet.OUTPUT,
				XMIPropertySet.TIME,
				XMIPropertySet.AUTHOR,
				"@number",
				"@description",
				"@document",
				"@priority",
				"@difficulty",
				"@testcase",
				XMIPropertySet.TYPE,
				XMIPropertySet.CONSTRAINT,
				XMIPropertySet.SEND_TIME,
				XMIPropertySet.RECEIVE_TIME,
				XMIPropertySet.CONDITION,
				XMIPropertySet.ALTERNATE_FLOW,
				XMIPropertySet.EXPLANATION,
				XMIPropertySet.NORMAL_FLOW,
				XMIPropertySet.POST_CONDITIONS,
				XMIPropertySet.PRE_CONDITIONS,
				XMIPropertySet.RANK,
				XMIPropertySet.LABEL,
				XMIPropertySet.MSG_ARGUMENT,
				XMIPropertySet.MSG_CONDITION,
				XMIPropertySet.MSG_ITERATION,
				XMIPropertySet.MSG_RETURN,
				XMIPropertySet.MSG_DESTRUCTION,
				XMIPropertySet.MSG_CREATION,
				XMIPropertySet.MSG_RETURNARROW,
				XMIPropertySet.MSG_NONATOMIC,
				XMIPropertySet.EXEC_TIME,
				"@deprecated",
				"@see",
				XMIPropertySet.SINCE,
				XMIPropertySet.VERSION,
				XMIPropertySet.PERSISTENCE,
				XMIPropertySet.ASSOCIATES, 
				XMIPropertySet.STATE,
				XMIPropertySet.MULTIPLE_INSTANCE,
				XMIPropertySet.CONCURRENT,
				XMIPropertySet.CLIENT_QUALIFIER, 
				XMIPropertySet.SUPPLIER_QUALIFIER, 
				"@associationAsClass",
				"@labelDirection",
				XMIPropertySet.SUPPLIER_ROLE, 
				XMIPropertySet.CLIENT_ROLE, 
				XMIPropertySet.SYNC_CONDITION, 
				XMIPropertySet.CLIENT_CARDINALITY, 
				XMIPropertySet.SUPPLIER_CARDINALITY,
				XMIPropertySet.TEXT_ONLY,
				"AttributeIsProperty",
				XMIPropertySet.SEMANTICS,
				XMIPropertySet.OVERRIDE,
				XMIPropertySet.EXTERN,
				XMIPropertySet.READONLY,
				XMIPropertySet.ACTIVE
		};
		//Must be two hard coded arrays because each model property
		// MUST be in XMI at same location in array
		private static System.String[] xmiTags = {
				"synchronized",
				"volatile",
				"native",
				"throws",
				"abstract",
				"documentation",
				"RationalRose:Preconditions",
				"RationalRose:Postconditions",
				"alias",
				"namespace",
				"invariants",
				"input",
				"output",
				"time",
				"author",
				"number",
				"description",
				"document",
				"priority",
				"difficulty",
				"testcase",
				"type",
				"constraint",
				"sendTime",
				"receiveTime",
				"linkcondition",
				"alternateFlow",
				"explanation",
				"normalFlow",
				"postconditions",
				"preconditions",
				"rank",
				"label",
				"arguments",
				"condition",
				"iteration",
				"return",
				"destructionMessage",
				"creationMessage",
				"showReturnArrow",
				"transmissionDuration",
				"exec_time",
				"deprecated",
				"see",
				"since",
				"version",
				"persistence",
				"associates",
				"state",
				"multipleInstance",
				"concurrent",
				"clientQualifier", 
				"supplierQualifier", 
				"associationAsClass", 
				"labelDirection",
				"supplierRole", 
				"clientRole", 
				"syncCondition", 
				"clientCardinality", 
				"supplierCardinality",
				"textOnly",
				"AttributeIsProperty",
				"semantics",
				"$override",
				"extern",
				"readonly",
				"active"
		};
		/// <summary>
		/// Filled only by initTables, which pairs modelProperties[i] with xmiTags[i]; for example,
		/// index 6 links XMIPropertySet.PRECONDITION and RationalRose:Preconditions in both
		/// directions. Both tables stay null until then, and if one array holds a value twice, the
		/// later index wins in the table keyed by that array.
		/// </summary>
		private static System.Collections.Hashtable myPropertyToTag;
		private static System.Collections.Hashtable myTagToProperty;
		
		/// <summary>
		/// The XMI tag: on export it is the mapped form of the model property, and on import it is
		/// the raw tag or name attribute.
		/// </summary>
		private System.String myTag;
		private System.String myValue;
		
	    // may contain either model element ID or data value
	    private System.String myReferencedElementID;
		
		// data values:     allowed, model element ID:    not allowed
    	private bool myReferenceAllowed;



		
		////////////////////////////////////////////////////////            
		//      
		//  F A C T O R Y      
		//      
		////////////////////////////////////////////////////////            
		
		public override System.String getRegClass()
		{
			return "xmi:tagged_value";
		}
		
		// ----------------------------<<create>>------------------------            
		
		public XMITaggedValue()
		{
			// While this stays false, xmi.idref attributes and setReference calls leave the owner
			// ID untouched, so allowReference(true) must come first.
			myReferenceAllowed = false;
		}

		public XMITaggedValue(XMLWriter writer, System.String idref, System.String property, System.String value):base(writer)
		{
			myID = XMI11Export.getDiagramElementID(this);
			
			// idref is the owning model element's ID, written later as the modelElement attribute
			// or as a nested xmi.idref.
			myReferencedElementID = idref;
			
			// map the model property to an XMI tag name
			myTag = (System.String) myPropertyToTag[property];

			// could not find it, then use it as it is
			if(myTag == null)
			{
				// An unmapped property keeps its own name, so "myKey" is written as tag myKey,
				// while XMIPropertySet.CONCURRENT becomes "concurrent".
				myTag = property;
			}

			myValue = value;
		}

		//---------------------------------------------------			
		
		public override void writeXMI11Element()
		{
			myWriter.writeStartTag("UML", TAGGEDVALUE);
			myWriter.writeAttribute("xmi.id", myID);
			
			// In the Unisys layout, tag and value are attributes and the owner goes in a nested
			// Foundation.Core.ModelElement xmi.idref. In the other layout, the tag is the name
			// attribute, the owner is the modelElement attribute and the value is a CDATA
			// dataValue child. isUnisysExport is asked twice, so both answers must agree to get
			// one consistent layout.
			if(XMI11Export.isUnisysExport())
			{
				myWriter.writeAttribute("tag", myTag, true);
				// For C++, only the type tag's value goes through correctRefTypeCppByExport. For
				// Delphi, any value starting with System.Int( is written as int, and a null value
				// skips that test.
				if(InterchangeUtils.isCPP() && "type".Equals(myTag))
					myWriter.writeAttribute("value", XMIImportUtils.correctRefTypeCppByExport(myValue));
				else if(InterchangeUtils.isDELPHI() && (myValue != null && myValue.StartsWith("System.Int(")))
					myWriter.writeAttribute("value", "int");
				else
					myWriter.writeAttribute("value", myValue);
			}
			else
			{
				myWriter.writeAttribute("name", myTag, true);
				myWriter.writeAttribute("modelElement", myReferencedElementID, true);
			}
			
			myWriter.writeCloseBrasket();
			
			if(XMI11Export.isUnisysExport())
			{
				myWriter.writeStartTag("UML", TAGGEDVALUE_MODELELEMENT, true);
				myWriter.writeStartTag("Foundation.Core.ModelElement");
				myWriter.writeAttribute("xmi.idref", myReferencedElementID);
				myWriter.writeCloseBrasket(true);
				myWriter.writeEndTag("UML", TAGGEDVALUE_MODELELEMENT);
			}
			else
			{
				myWriter.writeStartTag("UML", TAGGEDVALUE_DATAVALUE, true);
				myWriter.writeCDATA(myValue);
				myWriter.writeEndTag("UML", TAGGEDVALUE_DATAVALUE);
			}

			myWriter.writeEndTag("UML", TAGGEDVALUE);
		}
		
		public override void  setProperties(System.Collections.Hashtable attributes)
		{
			// Base attributes are read first. name is read after tag, so when both are present
			// name wins; for example, tag=a with name=b leaves myTag as b.
			base.setProperties(attributes);
			System.String attributeValue;
			
			attributeValue = (System.String) attributes["tag"];
			if (attributeValue != null)
			{
				myTag = attributeValue;
			}
			
			attributeValue = (System.String) attributes["name"];
			if (attributeValue != null)
			{
				myTag = attributeValue;
			}
			
			attributeValue = (System.String) attributes["value"];
			if (attributeValue != null)
			{
				myValue = attributeValue;
			}

			attributeValue = (System.String) attributes["modelElement"];
			if (attributeValue != null)
			{
				myReferencedElementID = attributeValue;
			}
   
		    // xmi.idref is read last and so overrides modelElement, but only when references are
		    // allowed; otherwise it is ignored.
		    attributeValue = (System.String) attributes["xmi.idref"];
			if (attributeValue != null && myReferenceAllowed)
			{
				myReferencedElementID = attributeValue;
			}
		}
		
		public override void setReference(System.String idref)
		{
            // This is the same gate as the xmi.idref attribute in setProperties: without a prior
            // allowReference(true), the call has no effect.
            if (myReferenceAllowed) {
               myReferencedElementID = idref;
            }
		}
		
		public virtual System.String getValue()
		{
			return myValue;
		}

		public virtual System.String getReference()
		{
			return myReferencedElementID;
		}

		public virtual void allowReference(bool allow)
		{
			myReferenceAllowed = allow;
		}

		public virtual void setTag(System.String tag)
		{
			this.myTag = tag;
		}
		
		public virtual System.String getTag()
		{
			return myTag;
		}

		public override void setValue(System.String value)
		{
			myValue = value;
		}

		/// <summary>
		/// Logs the attempt, then sets pname directly unless the element is null or pname is a
		/// model property; a failed set produces no message.
		/// </summary>
		private void setCustomProperty(System.String pname, System.String pvalue, Element pelement)
		{
			Diagnostic.print("Attempt to set custom property name=" + pname + " value=" + pvalue);
			if(pelement==null)
			{
			   return;
			}
			if(InterchangeUtils.isModelProperty(pname))
			{
				Diagnostic.print("Property cannot be set because it is model property.");
				return;
			}
			if(XMIImportUtils.setPropertySilent(pelement, pname, pvalue))
			{
				Diagnostic.print("Property was set successfully.");
			}
		}

		// map the tag to a model property name
		// if there is none, use the tag itself
		private System.String tagToProperty()
		{
			// Reverse lookup through the table from initTables: tag linkcondition yields
			// XMIPropertySet.CONDITION and tag documentation yields "$explanation", while an
			// unmapped tag comes back unchanged.
			System.String property = (System.String) myTagToProperty[myTag];

			// there is no property name in the table
			// use the tag itself
			if(property == null)
			{
				property = myTag;
			}
			
			Diagnostic.print("    new name: " + property);
			return property;
		}

		/// <summary>
		/// This and the other is-helpers return true when they have handled propName, which ends
		/// setTaggedValue; a false return lets the next helper, and finally the generic setter,
		/// try. Here the tag name itself, vertical, selects the orientation.
		/// </summary>
		private bool isSyncBarOrientation(Element brElement, System.String propertyName)
		{
			if("vertical".Equals(propertyName))
			{
				XMIImportUtils.setPropertySilent(brElement, "$orientation", "vertical");
				return true;
			}
			return false;
		}

		private bool isBranchingMessage(Element brElement, System.String propertyName)
		{
			return false;
		}

		private bool isReturnLink(Element brElement, System.String propertyName)
		{
			if(XMIPropertySet.MSG_RETURNARROW.Equals(propertyName))
			{
				// Sets a fixed true flag whatever the tagged value's text is, as do the creation,
				// destruction, new, concurrent, multiple-instance, text-only and abstract helpers;
				// for example, abstract=false still sets ABSTRACT to true.
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.MSG_RETURNARROW, BooleanUtil.toPropertyValue(true));
				return true;
			}
			return false;
		}

		private bool isDeliveryTime(Element brElement, System.String propertyName)
		{
			if(XMIPropertySet.MSG_NONATOMIC.Equals(propertyName))
			{
				// If the element rejects the flag and is a Reference, the flag is set on the
				// referenced entity instead. The tag counts as handled either way, even when both
				// sets fail.
				if(XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.MSG_NONATOMIC, 
                     BooleanUtil.toPropertyValue(true)) == false) {
                  // fails to set property on a message reference,
                  // so set it on the referenced entity
                  if(brElement is Reference) {
                     Entity entity = ((Reference)brElement).getEntity();
                     XMIImportUtils.setPropertySilent(entity, XMIPropertySet.MSG_NONATOMIC, 
                        BooleanUtil.toPropertyValue(true));
                  } 
                }
				return true;
			}
			return false;
		}

		private bool isComponentNodeType(Element brElement, System.String propertyName)
		{
			if("component_type".Equals(propertyName) || "node_type".Equals(propertyName))
			{
				Diagnostic.print("isComponent " + propertyName + ", " + myValue);
				// Both component_type and node_type are stored under TAGS_TYPE, carrying the
				// tagged value's own text.
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.TAGS_TYPE, myValue);
				return true;
			}
			return false;
		}

		private bool isInstanceForm(Element rclass, System.String propertyName)
		{
			if("instanceForm".Equals(propertyName))
			{
				// instanceForm is consumed without setting anything.
				return true;
			}
			return false;
		}

		private bool isCreatedOrDestroyed(Element brElement, System.String propertyName)
		{
			// Plain created and destroyed tags are dropped; only the mapped destructionMessage and
			// creationMessage tags set a flag.
			if("created".Equals(propertyName) || "destroyed".Equals(propertyName))
			{
				return true;
			}
			if(XMIPropertySet.MSG_DESTRUCTION.Equals(propertyName))
			{
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.MSG_DESTRUCTION, BooleanUtil.toPropertyValue(true));
				return true;
			}
			if(XMIPropertySet.MSG_CREATION.Equals(propertyName))
			{
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.MSG_CREATION, BooleanUtil.toPropertyValue(true));
				return true;
			}
			return false;
		}

		private bool isNewModifier(Element brElement, System.String propertyName)
		{
			if(XMIPropertySet.NEW.Equals(propertyName))
			{
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.NEW, BooleanUtil.toPropertyValue(true));
				return true;
			}
			return false;
		}

		private bool isConcurrent(Element brElement, System.String propertyName)
		{
			if(XMIPropertySet.CONCURRENT.Equals(propertyName))
			{
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.CONCURRENT, BooleanUtil.toPropertyValue(true));
				return true;
			}
			return false;
		}

		private bool isMultipleInstance(Element brElement, System.String propertyName)
		{
			if(XMIPropertySet.MULTIPLE_INSTANCE.Equals(propertyName))
			{
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.MULTIPLE_INSTANCE, BooleanUtil.toPropertyValue(true));
				return true;
			}
			return false;
		}

		private bool isPersistent(Element brElement, System.String propertyName)
		{
			// Elements with metaclass Object are never handled here, so a persistence tag on them
			// falls through to the generic setter in setTaggedValue.
			if("Object".Equals(brElement.getUniqueName().getMetaclass()))
			{
				return false;
			}
			if(XMIPropertySet.PERSISTENCE.Equals(propertyName))
			{
				// PERSISTENCE is consumed whatever its value, but only the value persistent sets
				// PERSISTENT; for example, persistence=transient is dropped.
				if("persistent".Equals(myValue) && !"Object".Equals(brElement.getUniqueName().getMetaclass()))
				{
					XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.PERSISTENT, BooleanUtil.toPropertyValue(true));
				}
				return true;
			}
			//For XMI from RSA the TAG name is "persistent"
			// - XMI TAG's name is case sensitive - as the XML tags.
			if("persistent".Equals(propertyName) && "true".Equals(myValue) && !"Object".Equals(brElement.getUniqueName().getMetaclass()))
			{
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.PERSISTENT, BooleanUtil.toPropertyValue(true));
				return true;
			}
			// A persistent tag with any value other than true, such as false, is not handled here
			// and continues down setTaggedValue.
			return false;
		}

		private bool isTextOnly(Element brElement, System.String propertyName)
		{
			if(XMIPropertySet.TEXT_ONLY.Equals(propertyName))
			{
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.TEXT_ONLY, BooleanUtil.toPropertyValue(true));
				return true;
			}
			return false;
		}

		private bool isAttributeIsProperty(Element brElement, System.String propertyName)
		{
			if("AttributeIsProperty".Equals(propertyName))
			{
				return true;
			}
			return false;
		}

		private bool isTemporaryBlockedProperty(Element brElement, System.String propertyName)
		{
			// Each listed name is logged and dropped; this is the first helper setTaggedValue
			// tries after mapping.
			if("text".Equals(propertyName))
			{
				Diagnostic.print("Blocked tagged value");
				return true;
			}
			if("sequenceNumber".Equals(propertyName))
			{
				Diagnostic.print("Blocked tagged value");
				return true;
			}
			if("processingDuration".Equals(propertyName))
			{
				Diagnostic.print("Blocked tagged value");
				return true;
			}
			if("sendingInstant".Equals(propertyName))
			{
				Diagnostic.print("Blocked tagged value");
				return true;
			}
			if("operation".Equals(propertyName))
			{
				Diagnostic.print("Blocked tagged value");
				return true;
			}
			if("$comment".Equals(propertyName))
			{
				Diagnostic.print("Blocked tagged value");
				return true;
			}
			return false;
		}

		private bool isAbstract(Element brElement, System.String propertyName)
		{
			if(XMIPropertySet.ABSTRACT.Equals(propertyName))
			{
				XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.ABSTRACT, 
					BooleanUtil.toPropertyValue(true));
				return true;
			}
			return false;
		}

		private bool isControlFlow(Element brElement, System.String propertyName)
		{
			if("controlFlowType".Equals(propertyName))
			{
				System.String propertyValue = null;
				// Only wait, synchronous, asynchronous and nowait map to XMIMessage constants. Any
				// other value, such as sync, returns false, and controlFlowType reaches the
				// generic setter unchanged.
				if("wait".Equals(myValue))
				{
					propertyValue = XMIMessage.WAIT;
				}
				else if("synchronous".Equals(myValue))
				{
					propertyValue = XMIMessage.SYNCHRONOUS;
				}
				else if("asynchronous".Equals(myValue))
				{
					propertyValue = XMIMessage.ASYNCHRONOUS;
				}
				else if("nowait".Equals(myValue))
				{
					propertyValue = XMIMessage.NOWAIT;
				}

				if(propertyValue != null)
				{
					XMIImportUtils.setPropertySilent(brElement, XMIPropertySet.MSG_SYNCHRONIZATION, 
										propertyValue);
					return true;
				}
			}
			return false;
		}

		private bool isHyperlink(System.String Tag)
		{
			// Tested on the raw tag before any mapping; a null tag is never a hyperlink.
			return Tag != null && ("RationalRose:externalFile".Equals(Tag) || 
				                      "hyperlinkToID".Equals(Tag) || 
									  "url".Equals(Tag) || 
									  "RationalRose:externalURL".Equals(Tag));
		}

		private bool isAssociatesAttribute(Element brElement, System.String propertyName)
		{
			if(XMIPropertySet.ASSOCIATES.Equals(propertyName))
			{
				// ignore this property here
				return true;
			}
			return false;
		}


		public virtual void setTaggedValue(Element rwiElement)
		{
			// Order matters: hyperlinks go straight to XMIHyperlink, then the tag is mapped, and
			// the first helper that returns true ends the call. After that, TYPE values are
			// normalised, association-class end names are rewritten, and the property is set, with
			// a cleaned custom name as fallback.
			System.String propName;
			Diagnostic.print("Setting tagged value " + myTag + " = " + myValue + " for " + rwiElement);

			// A null element makes the call a no-op. A null tag must not get past the hyperlink
			// check, because tagToProperty uses it as a hashtable key.
			if(rwiElement == null)
			{
				return;
			}
    
        // there is one special case - hyperlink
        //   in Tau Uml Suite (tested with Tau 2.6) hyperlinks is defined 
        //   with both URL and RationalRose:externalFile tags
        // so URL should be ignored to avoid to overwrite it with URL only
        if(isHyperlink(myTag)) { 
          XMIHyperlink.setTaggedValue(rwiElement, myTag, myValue); 
          return; }
   
           
			///////////////////////////////////////////////////
			//
			// Map the XMI Tag names to the Model Tag names
			//
			//////////////////////////////////////////////////
			propName = tagToProperty();

			// custom tagged value
			// check if the property was mapped
			if(propName == null)
			{
				setCustomProperty(myTag, myValue, rwiElement);
				return;
			}

			//////////////////////////////////////////////////////////
			//
			// READ TAGGED VALUES THAT NEED SPECIAL HANDLING or BLOCKING
			//
			/////////////////////////////////////////////////////////
			if(isTemporaryBlockedProperty(rwiElement, propName))
			{
				return;
			}

			if(isAttributeIsProperty(rwiElement, propName))
			{
				return;
			}

			// Message Control Flow
			if(isControlFlow(rwiElement, propName))
			{
				return;
			}

			if(isNewModifier(rwiElement, propName))
			{
				return;
			}

			if(isSyncBarOrientation(rwiElement, propName))
			{
				return;
			}
			
			if(isCreatedOrDestroyed(rwiElement, propName))
			{
				return;
			}

			if(isBranchingMessage(rwiElement, propName))
			{
				return;
			}

			if(isReturnLink(rwiElement, propName))
			{
				return;
			}

			if(isDeliveryTime(rwiElement, propName))
			{
				return;
			}

			if(isComponentNodeType(rwiElement, propName))
			{
				return;
			}

			if(isInstanceForm(rwiElement, propName))
			{
				return;
			}

			if(isTextOnly(rwiElement, propName))
			{
				return;
			}

			if(isAbstract(rwiElement, propName))
			{
				return;
			}

			if(isPersistent(rwiElement, propName))
			{
				return;
			}

			if(isConcurrent(rwiElement, propName))
			{
				return;
			}

			if(isMultipleInstance(rwiElement, propName))
			{
				return;
			}

			if(isAssociatesAttribute(rwiElement, propName))
			{
				return;
			}

			///////////////////////////////////////////////////
			//  Convert the type to a system type where possible
			//  and map it to its new fully qualified name
			///////////////////////////////////////////////////
			if(propName.Equals(XMIPropertySet.TYPE))
			{
				// For C++, trailing CPP_REF_CHARS are split off, the rest is converted to a system
				// type when possible and renamed, and correctRefTypeCppByImport then reattaches
				// the split characters. This branch calls TrimEnd, so the value must be non-null.
				if(InterchangeUtils.isCPP())
				{
					System.String cpp_fqn = myValue.TrimEnd(XMIImportUtils.CPP_REF_CHARS);
					System.String cpp_ref_chars = myValue.Substring(cpp_fqn.Length);
					System.String cpp_conv_type = XMIDataType.tryConvertToSystemType(cpp_fqn);
					if(cpp_conv_type != null)
						cpp_fqn = cpp_conv_type;
					myValue = Renamer.getNewFqn(cpp_fqn);
					myValue = XMIImportUtils.correctRefTypeCppByImport(myValue, cpp_ref_chars);
				}
				else
				{
					// For other languages, the value gets system-type conversion if available,
					// then Renamer maps it to its new fully qualified name.
					System.String conv_type = XMIDataType.tryConvertToSystemType(myValue);
					if(conv_type != null)
						myValue = conv_type;
					myValue = Renamer.getNewFqn(myValue);
				}
			}
			
			///////////////////////////////////////////////////
			//
			//  for association classes: client/supplier
			//  XMI tags DOES NOT reflect correctly that qualifiers and
			//  multiplicities belongs to underlying classifier
			//  instead they are the same as implicit ones
			//  we must map that tags to proper ones
			//
			///////////////////////////////////////////////////
			if("AssociationEnd".Equals(rwiElement.getUniqueName().getMetaclass()) || "rc:association_end".Equals(rwiElement.getUniqueName().getMetaclass()))
			{
				// The parent is used without a null check. Inside an AssociationClassLinkAspect,
				// tag clientCardinality maps to CLIENT_CARDINALITY and then collapses to
				// CARDINALITY, and qualifiers likewise collapse to QUALIFIER.
				Entity parent = rwiElement.getParent();
				if("AssociationClassLinkAspect".Equals(parent.getUniqueName().getMetaclass()))
				{

						if(propName.Equals(XMIPropertySet.SUPPLIER_QUALIFIER) ||
							propName.Equals(XMIPropertySet.CLIENT_QUALIFIER))
						{
							propName = XMIPropertySet.QUALIFIER;
						}
						else if(propName.Equals(XMIPropertySet.SUPPLIER_CARDINALITY) ||
								propName.Equals(XMIPropertySet.CLIENT_CARDINALITY))
						{
							propName = XMIPropertySet.CARDINALITY;
						}

				}
			}
			//////////////////////////////////////////////////
			//
			// Set/Validate Tagged Value on known elements
			//
			//////////////////////////////////////////////////
			if(XMIImportUtils.setPropertySilent(rwiElement, propName, myValue))
			{
				// Property is validated and set
			}
			else
			{
				
				// This fallback runs when the generic set fails. A namespaced tag keeps only the
				// part after its last colon, and spaces and dots then become underscores, so
				// ns:my.tag name turns into my_tag_name. Without a colon, the mapped name is
				// cleaned instead, and the second set's result is ignored.
				if(myTag.LastIndexOf(":") > (- 1))
				{
					int pos = myTag.LastIndexOf(":");
					propName = myTag.Substring(pos + 1);
				}
				// Try to add a custom tagged value
				// but first revert space
				propName = TextUtil.replace(propName, " ", "_");
				// revert . to _, in eclipse XMI has _ instead of non standard used characters for a name like .
				propName = TextUtil.replace(propName, ".", "_");
				
				XMIImportUtils.setPropertySilent(rwiElement, propName, myValue);
			}
		}



		private static void  initFilterTable()
		{
		}
		
		private static void  initMapTables()
		{
		}

		public static void  initTables()
		{



			// Must run before the writer constructor or setTaggedValue; calling it again rebuilds
			// both tables from the arrays.
			int _size = modelProperties.Length;



			// just a simple check to ensure the sizes match ...							
			if(_size != xmiTags.Length)
			{
				throw new XMIException("xmi.error.arrays");
			}
			
			myPropertyToTag = new System.Collections.Hashtable();
			myTagToProperty = new System.Collections.Hashtable();
			
			for(int _i = 0; _i < _size; _i++)
			{
				// Index i links both directions, so adding an entry to one array needs its partner
				// at the same index in the other.
				myPropertyToTag[modelProperties[_i]] = xmiTags[_i];
				myTagToProperty[xmiTags[_i]] = modelProperties[_i];
			}
		}
	}
}
