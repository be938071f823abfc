/*
 * Maps an activity-graph partition (swimlane) between model entities and XMI 1.1 in both
 * directions. On export, the writing constructor registers the partition with XMI11Export.
 * writeXMI11Element then emits the Partition tag with one idref per child entity, and
 * writeXMI11Content writes the children themselves, which XMIStateMachine places in the top
 * state's subvertex. On import, createRwiElement makes a Swimlane entity and setEntityProperties
 * and setProperties collect child idrefs. assignChildren must run after the referenced entities
 * exist, and moves each one under the swimlane.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	using System;
	using System.Collections;
    using EntityEnumeration = Elrevia.Together.OpenAPI3.Model.Enums.EntityEnumeration;
	using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
	using Container = Elrevia.Together.OpenAPI3.Model.Elements.Container;
	using Diagnostic = util.Diagnostic;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using Element = Elrevia.Together.OpenAPI3.Model.Elements.Element;
	using XMIException = Elrevia.Together.XMIExchange.util.XMIException;
	using XMI11Import = Elrevia.Together.XMIExchange.util.XMI11Import;
	using InterchangeUtils = Elrevia.Together.XMIExchange.util.InterchangeUtils;
	using XMIImportUtils = Elrevia.Together.XMIExchange.util.XMIImportUtils;
	using XMI11Export = Elrevia.Together.XMIExchange.util.XMI11Export;
	using ElementWriter = Elrevia.Together.XMIExchange.util.ElementWriter;
	using XMIPropertySet = Elrevia.Together.XMIExchange.util.XMIPropertySet;
	using Enumeration = Elrevia.Together.OpenAPI3.Model.Enums.Enumeration;
	
	public class XMIPartition:XMIElementImpl
	{
		public static readonly System.String STYLE_SWIMLANE = "Swimlane";
		
		public const System.String PARTITION = "Partition";
		public const System.String PARTITION_CONTENTS = PARTITION + "." + CONTENTS;
		public const System.String CONTENTS = "contents";
		
		/// <summary>
		/// Set through allowContent; while false, setProperties ignores xmi idref attributes, so
		/// they are not taken as partition contents.
		/// </summary>
		private bool myContentAllowed;
		/// <summary>
		/// Child idrefs gathered during import in arrival order and consumed by assignChildren;
		/// duplicates are kept as they come.
		/// </summary>
		private System.Collections.ArrayList myChildReferences;
		
		public override System.String getRegClass()
		{
			return "xmi:partition";
		}
		
		public XMIPartition():base()
		{
			myChildReferences = new System.Collections.ArrayList(10);
		}
		
		//written
		public XMIPartition(util.XMLWriter writer, Entity element, XMIDiagram diagram):base(writer, element, diagram)
		{
			
			myName = PARTITION;
			// Set before registration, so the partition handed to addPartition already has its ID.
			myID = util.XMI11Export.getModelID(myElement);
			
			//Add new partition to collection.
			util.XMI11Export.addPartition(this);
			writeTaggedValues();
			
			needwrite = false;
		}
		
		public override void  writeXMI11Element()
		{
			base.writeXMI11Element();
			
			myWriter.writeStartTag(UML_PREFIX, myName);
			myWriter.writeAttribute(XMI_ID, myID);
			System.String name = myElement.getPropertyValue(XMIPropertySet.NAME);
			myWriter.writeAttribute(XMI_NAME, name);
			myWriter.writeAttribute(XMI_VISIB, XMI_VISIB_PUBLIC);
			myWriter.writeAttribute(XMI_SPECIF, XMI_SPECIF_FALSE);
			writeStereotype();
			myWriter.writeCloseBrasket();
			
			// Each child appears here only as an idref; the full child elements are written
			// separately by writeXMI11Content.
			myWriter.writeStartTag(UML_PREFIX, PARTITION_CONTENTS, true); //CLOSE
			
			if (myElement != null)
			{
				EntityEnumeration children = myElement.childEntities();
				Entity child = null;
				
				while (children.hasMoreElements())
				{
					child = children.next();
					System.String childID = util.XMI11Export.getModelID(child);
					
					// In the special export mode the foundation-prefixed ModelElement tag is used,
					// otherwise the UML-prefixed one; both forms are self-closing and carry only
					// the idref.
					if (util.XMI11Export.isUnisysExport())
					{
						myWriter.writeStartTag(XMIElementImpl.FOUNDATION_PREFIX + "" + MODELELEMENT);
						myWriter.writeAttribute(XMI_ID_REF, childID);
						myWriter.writeCloseBrasket(true);
					}
					else
					{
						myWriter.writeStartTag(UML_PREFIX, MODELELEMENT);
						myWriter.writeAttribute(XMI_ID_REF, childID);
						myWriter.writeCloseBrasket(true);
					}
				}
			}
			
			myWriter.writeEndTag(UML_PREFIX, PARTITION_CONTENTS);
			myWriter.writeEndTag(UML_PREFIX, myName);
		}
		
		public virtual void  writeXMI11Content()
		{
			if (myElement != null)
			{
				
				EntityEnumeration children = myElement.childEntities();
				while (children.hasMoreElements())
				{
					Entity child = children.next();
					
					// Children whose metaclass is Object are not written inline but queued with
					// XMI11Export as classifier roles; every other child goes through
					// ElementWriter.
					System.String childMetaclass = child.getUniqueName().getMetaclass();
					
					if ("Object".Equals(childMetaclass))
					{
						util.XMI11Export.addStateObject(new XMIClassifierRole(myWriter, child, myDiagram));
					}
					else
					{
						ElementWriter.writeElement(myWriter, child, myDiagram);
					}
				}
			}
		}
		
		public override System.String getMetaclass()
		{
			return STYLE_SWIMLANE;
		}
		
		public override Entity createRwiElement(Entity parent)
		{
			
			// The swimlane is created with no name under parent; a null result becomes an
			// XMIException instead of being returned.
			myElement = XMIImportUtils.createChildThrow(STYLE_SWIMLANE, null, parent);
			
			if (myElement == null)
			{
				throw new XMIException("xmi.import.error.cannot.create", STYLE_SWIMLANE);
			}
			return myElement;
		}
		
		public override void  setEntityProperties()
		{
			base.setEntityProperties();
			// The contents attribute holds space-separated idrefs, e.g. "s1 s2" records two
			// references, s1 then s2.
			System.String contentIDs = getAttributeValue(CONTENTS);
			
			if (contentIDs != null)
			{
				SupportClass.Tokenizer stringToken = new SupportClass.Tokenizer(contentIDs, " ");
				while (stringToken.HasMoreTokens())
				{
					setReference(stringToken.NextToken());
				}
			}
		}
		
		public override void  setProperties(System.Collections.Hashtable attributes)
		{
			base.setProperties(attributes);
			
			System.String childIDRef = (System.String) attributes[XMIElementImpl.XMI_IDREF];
			// Nested idref attributes count as contents only while allowContent(true) is in
			// effect.
			if (childIDRef != null && myContentAllowed)
			{
				setReference(childIDRef);
			}
		}
		
		public virtual void  allowContent(bool allow)
		{
			myContentAllowed = allow;
		}
		
		public override void  setReference(System.String idref)
		{
			// Instances built by the writing constructor start without a list, so it is created on
			// first use.
			if (myChildReferences == null)
			{
				myChildReferences = new System.Collections.ArrayList(10);
			}
			
			myChildReferences.Add(idref);
			Diagnostic.print(" >>> add element " + idref + " to partition " + myID);
		}
		
		public virtual void  assignChildren()
		{
			
			// Without a list, no reference was ever recorded for this partition, and that is
			// reported as an import error.
			if (myChildReferences == null)
			{
				throw new XMIException("xmi.import.error.unknown.in", UML_PREFIX + ":" + myName);
			}
			
			System.String idref = null;
			Entity childElement = null;
			
			for (int i = 0; i < myChildReferences.Count; i++)
			{
				idref = (System.String) myChildReferences[i];
				childElement = XMIImportUtils.getRwiElement(idref);
				
				// An unresolved idref is only logged and the loop goes on with the rest; when
				// myElement is null, resolved children are left where they are.
				if (childElement == null)
				{
					Diagnostic.print("Cannot find element idref = " + idref);
				}
				else if (myElement != null)
				{
					Diagnostic.print(" >>> place element " + idref + " (" + childElement.getUniqueName().getName() + ")  to partition " + myID);
					
					//Move state to partition
					InterchangeUtils.TreeCut(childElement, null);
					InterchangeUtils.TreePaste(myElement, null);
				}
			}
		}
	}
}
