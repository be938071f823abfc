/*
 * Exports a model component as a UML:Component element in XMI 1.1, and creates one on import. On
 * deployment or component diagrams the constructor registers an interface stereotype with
 * XMI11Export. writeXMI11Element writes the tag once per entity, recording it through
 * addExportedElement. writeXMI11Content walks the children and does one of three things with each:
 * writes it inline, queues a link with XMI11Export, or collects it to be written after the
 * component closes.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIComponent : XMIElementImpl
	{
		public const string COMPONENT = "Component";
		public const string STYLE_CATEGORY = "Category";
		public const string STYLE_MODULE = "Module";

		public override string getRegClass()
		{
			return "xmi:component";
		}

		public XMIComponent()
		{
			myName = COMPONENT;
		}

		public XMIComponent(XMLWriter writer, Entity element,XMIDiagram diagram) : base(writer,element,diagram)
		{
			myName = COMPONENT;
			myID = XMI11Export.getElementID(myElement);
			writeTaggedValues();
			if (diagram != null)
			{
				// The stereotype is registered with the export, keyed by this element's id, rather
				// than written here.
				if ("Deployment Diagram".Equals(diagram.getDiagramType()) || "Component Diagram".Equals(diagram.getDiagramType()))
				{
					XMI11Export.addStereotype(new XMIStereotype(writer,"interface",COMPONENT,getId()));
				}
			}
		}

		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			// When isRoseCompatible() is false, nothing is written: neither the component nor any
			// of its children.
			if(! isRoseCompatible())
			{
				return;
			}
			// Skips an entity that has already been written. Because the entity is recorded before
			// its children are written, a nested visit back to it also stops here.
			if(XMI11Export.isExported(myElement))
			{
				return;
			}
			XMI11Export.addExportedElement(myElement,myID);
			String name = myElement.getPropertyValue(XMIPropertySet.NAME);
			Diagnostic.print("Writing out "+ myName +", name = "+name+", id = "+myID);
			myWriter.writeStartTag("UML",myName);
			myWriter.writeAttribute("xmi.id",myID);
			myWriter.writeAttribute("name",name,true);

			myWriter.writeAttribute("visibility",visibilityValue());
			myWriter.writeAttribute("isSpecification",isSpecificationValue());

			writeStereotype();

			IEnumerator iterator;
			// An open tag is needed when there are children or a stereotype; otherwise the tag
			// self-closes. Elements collected by writeXMI11Content are written only after the end
			// tag, so they come out as siblings rather than as nested content.
			if(myElement.childEntities().hasMoreElements() || myStereotype != null)
			{
				myWriter.writeCloseBrasket();
				iterator = writeXMI11Content();
				myWriter.writeEndTag("UML",myName);
				while (iterator.MoveNext())
				{
					XMIElement element = (XMIElement)iterator.Current;
					element.writeXMI11Element();
				}
			}
			else
			{
				myWriter.writeCloseBrasket(true);
			}
		}

		public override Entity createRwiElement(Entity parent)
		{
			if(parent == null)
			{
				throw new XMIException("xmi.import.error.cannot.create", COMPONENT);
			}		
			String metaclass = COMPONENT;
			myElement = XMIImportUtils.createChildThrow(metaclass, null,parent);
			if(myElement != null)
			{
				Diagnostic.print(myElement.getUniqueName().getMetaclass()+" '"+
					myElement.getPropertyValue(XMIPropertySet.NAME) +"' created successfully: "+ 
					myElement);

			}
			else 
			{
				Diagnostic.print("Failed to create RwiElement");
			}   		
			return myElement;
		}
		
		public override String getMetaclass()
		{
			String metaclass = COMPONENT;
			return metaclass;
		}

		/// <summary>
		/// Writes each child in place and returns the ones to be written after the component
		/// closes. Dependency and association links are queued with XMI11Export, and dependencies
		/// also with the diagram, instead of being written inline. When isRoseSpecificExport() is
		/// true, nested components and objects go into the returned list. Any other child kind is
		/// wrapped in Namespace.ownedElement.
		/// </summary>
		protected internal virtual IEnumerator writeXMI11Content()
		{						
			EntityEnumeration myEntityEnumeration = myElement.childEntities();
			Entity childEntity;
			String childElementType;
			ArrayList myOtherElements = new ArrayList(10);
			while (myEntityEnumeration.hasMoreElements())
			{
				childEntity = myEntityEnumeration.next();										
				childElementType = childEntity.getUniqueName().getMetaclass();
				if ("Dependency Link".Equals(childElementType))
				{
					// A dependency is dropped only when isRoseSpecificExport() is true and the
					// current diagram is a deployment diagram. In every other case it is queued,
					// and isUnisysExport() additionally writes an inline supplierDependency
					// reference.
					if ((! XMI11Export.isRoseSpecificExport()) || (! "Deployment Diagram".Equals(XMI11Export.getCurrentDiagram().getUniqueName().getMetaclass())))
					{
						if (myDiagram != null)
						{
							myDiagram.addDependency(childEntity);
						}
						if (XMI11Export.isUnisysExport()) 
						{
							myWriter.writeStartTag("UML","ModelElement.supplierDependency",true);
							myWriter.writeStartTag("Foundation.Core.Dependency");
							myWriter.writeAttribute("xmi.idref",XMI11Export.getModelID(childEntity));
							myWriter.writeCloseBrasket(true);
							myWriter.writeEndTag("UML","ModelElement.supplierDependency");
						}
						XMI11Export.addDependency(new XMIDependency(myWriter,childEntity, myDiagram));					
					}
				}
				else if ("Association Link".Equals(childElementType))
				{
					XMI11Export.addAssociation(new XMIAssociation(myWriter,childEntity, myDiagram));								
				}
				else if(XMI11Export.isRoseSpecificExport())
				{
					XMIElement element = null;
					if (COMPONENT.Equals(childElementType))
					{						
						element = ElementWriter.writeElement(myWriter,childEntity,null, false);
					}
					else if ("Object".Equals(childElementType))
					{								
						element = new XMIClassifierRole (myWriter, childEntity, null);
					}
					if (element != null)
					{
						myOtherElements.Add(element);
					}
					else
					{
						// A child kind that cannot be deferred is written immediately through
						// ElementWriter instead.
						Diagnostic.print("Unknown child: "+
							childEntity.getUniqueName().getMetaclass()+"for component: "+
							myElement.getUniqueName().getMetaclass());
						myWriter.writeStartTag("UML","Namespace.ownedElement",true);
						ElementWriter.writeElement(myWriter,childEntity, null, true);
						myWriter.writeEndTag("UML","Namespace.ownedElement");
					}
				}
				else if("Object".Equals(childElementType))
				{
					myWriter.writeStartTag("UML","Namespace.ownedElement", true);
					XMIClassifierRole classClassfierRole = new XMIClassifierRole (myWriter, childEntity, null);
					classClassfierRole.writeXMI11Element();
					myWriter.writeEndTag("UML","Namespace.ownedElement");
				}
				else
				{
					myWriter.writeStartTag("UML","Namespace.ownedElement",true);
					ElementWriter.writeElement(myWriter,childEntity,null, true);
					myWriter.writeEndTag("UML","Namespace.ownedElement");
				}
			}
			return myOtherElements.GetEnumerator();
		}		
	}
}
