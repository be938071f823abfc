/*
 * Carries a UML Constraint in both directions between the model and XMI 1.1. On import,
 * createRwiElement copies the expression set through setExpression into the new entity's language
 * and body. On import, setEntityProperties and setProperties also gather referenced ids into the
 * list that getConstrainedElements returns. On export, writeXMI11Element writes the name, a
 * BooleanExpression holding the body and language, and one constrainedElement reference per
 * ConstraintLink child.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIConstraint : XMIElementImpl
	{
		public const string CONSTRAINT = "Constraint";
		public const string CONSTRAINT_BODY = "Constraint.body";
		public const string CONSTRAINT_CONSTRAINEDELEMENT = "Constraint.constrainedElement";
		public const string CONSTRAINEDELEMENT = "constrainedElement";
		public const String OCL      = "ocl";
		public const String TEXT     = "text";

		/// <summary>
		/// Set by setExpression. When it is null, createRwiElement leaves both the language and the
		/// body unset.
		/// </summary>
		private XMIExpression myExpression;

		public override string getRegClass()
		{
			return "xmi:constraint";
		}

		/// <summary>
		/// Both setEntityProperties and setProperties append to this list, and this class only
		/// stores the ids in the order they arrive.
		/// </summary>
		private ArrayList myConstrainedElements = new ArrayList(10);

		public XMIConstraint()
		{
		}

		public override Entity createRwiElement(Entity parent)
		{
			if(parent == null)
			{
				throw new XMIException("xmi.import.error.cannot.create.null", CONSTRAINT);
			}		

			Diagnostic.print("Create Note in "+parent);
			myElement = XMIImportUtils.createChildThrow(CONSTRAINT, null, parent);

			if(myExpression != null && myElement != null)
			{
				String language = myExpression.getLanguage();
				// A null language leaves the language property untouched, while the body is still
				// set.
				if(language != null)
				{
					if(TEXT.Equals(language))
					{
						language = TEXT;
					}
					else if (OCL.Equals(language))
					{
						language = OCL;
					}
					setPropertyLog(XMIPropertySet.CONSTRAINT_LANGUAGE, language);
				}
				setPropertyLog(XMIPropertySet.CONSTRAINT_MACRO_BODY, myExpression.getBody());
			}
			return myElement;
		}

		public override void setEntityProperties()
		{
			// A missing or empty constrainedElement attribute adds nothing.
			String constrainedElement = getAttributeValue(CONSTRAINEDELEMENT);
			if(constrainedElement != null && constrainedElement.Length != 0)
			{
				Diagnostic.print("Setting constraint reference "+constrainedElement);
				myConstrainedElements.Add(constrainedElement);
			}
		}

		public override void setProperties (Hashtable attributes) 
		{
			base.setProperties(attributes);
			// An xmi.idref in the attributes is taken as a reference to a constrained element.
			String value = (String)attributes["xmi.idref"];
			if(value != null)
			{
				myConstrainedElements.Add(value);
			}
		}

		public virtual ArrayList getConstrainedElements()
		{
			return myConstrainedElements;
		}

		public XMIConstraint(XMLWriter writer, Entity element,XMIDiagram diagram) : base(writer,element,diagram)
		{
			myID = XMI11Export.getDiagramElementID(myElement);
			myName = CONSTRAINT;
			writeTaggedValues();
		}

		/// <summary>
		/// Returns the ids of the elements at the far end of each ConstraintLink child. When the
		/// link's source is this constraint, the destination is used instead, so the link's
		/// direction does not matter. Links with a null source, or with a null destination when
		/// pointing away from the constraint, are ignored.
		/// </summary>
		private IEnumerator collectAnnotatedElements()
		{
			ArrayList annotatedElements = new ArrayList(10);
			EntityEnumeration allEntities = myElement.childEntities();		
			if(allEntities.hasMoreElements())
			{
				while (allEntities.hasMoreElements())
				{
					Link currentLink = allEntities.next();
					if ("ConstraintLink".Equals(((Entity)currentLink).getUniqueName().getMetaclass()))
					{
						Entity source = (Entity)currentLink.Source;
						if (source != null)
						{
							if (source.Equals(myElement))
							{
								source = (Entity)currentLink.Destination;
								if (source == null)
								{
									continue;
								}
							}
							String linkedElementMetaclass = source.getUniqueName().getMetaclass();
								
							String modelId = null;

							// For these metaclasses the reference uses getModelID; for every other
							// metaclass it uses getElementID. For example, a Node gives
							// getModelID(source), while a class would give getElementID(source).
							if ("Object".Equals(linkedElementMetaclass) || "Node".Equals(linkedElementMetaclass) ||
									"State".Equals(linkedElementMetaclass) || "Swimlane".Equals(linkedElementMetaclass) ||
									"Start State".Equals(linkedElementMetaclass)|| "End State".Equals(linkedElementMetaclass)||
									"Decision".Equals(linkedElementMetaclass)|| "Activity".Equals(linkedElementMetaclass)||
									"Synchronization Bar".Equals(linkedElementMetaclass)||"History".Equals(linkedElementMetaclass))
							{
								modelId = XMI11Export.getModelID(source);
							}
							else
							{    
								modelId = XMI11Export.getElementID(source);
							}
							annotatedElements.Add(modelId);
						}
					}
				}
			}       

			return annotatedElements.GetEnumerator();
		}

		public override void writeXMI11Element()
		{
			// The macro body is preferred and the plain body is the fallback. If neither exists,
			// the constraint is not written at all.
			string bodyValue = myElement.getPropertyValue(XMIPropertySet.CONSTRAINT_MACRO_BODY);
			if (bodyValue == null) 
			{
				bodyValue = myElement.getPropertyValue(XMIPropertySet.CONSTRAINT_BODY);
			}
		
			string language = myElement.getPropertyValue(XMIPropertySet.CONSTRAINT_LANGUAGE);
			if(OCL.Equals(language)) 
			{
				language = OCL;
			}
			else if(TEXT.Equals(language))
			{
				language = TEXT;
			}
			if(bodyValue == null)
			{
				return;
			}

			base.writeXMI11Element();
			if(XMI11Export.isExported(myElement))
			{
				return;
			}
			XMI11Export.addExportedElement(myElement,myID);
		
			myWriter.writeStartTag("UML",myName);
			myWriter.writeAttribute("xmi.id",myID);
			myWriter.writeAttribute("visibility",visibilityValue());
			myWriter.writeAttribute("isSpecification",isSpecificationValue());

			IEnumerator annotatedElements = collectAnnotatedElements();
			String name = myElement.getPropertyValue(XMIPropertySet.NAME);
			// A missing name becomes an empty string, so the name is always written in one of the
			// two forms below.
			if(name == null) 
			{
				name = "";
			}

			// When isRoseSpecificExport() is true, the name goes in an attribute. Otherwise it
			// goes in a ModelElement.name child as CDATA, after the open tag has been closed.
			if(XMI11Export.isRoseSpecificExport())
			{
				myWriter.writeAttribute("name",name);
				myWriter.writeCloseBrasket();
			}
			else {
				myWriter.writeCloseBrasket();
				myWriter.writeStartTag("UML", "ModelElement.name",true);
				if (name != null) 
				{
					myWriter.writeCDATA(name);
				}
				myWriter.writeEndTag("UML", "ModelElement.name");
			}
			XMIExpression exLang = new XMIExpression(myWriter, "BooleanExpression", bodyValue, language);
			exLang.writeXMI11Element();

			// MoveNext is called ahead of use so that the wrapper tag is opened only when at least
			// one id exists. Inside the loop, Current is read before the enumerator advances.
			bool hasMoreElements = annotatedElements.MoveNext();

			if (hasMoreElements)
			{
				myWriter.writeStartTag("UML", CONSTRAINT_CONSTRAINEDELEMENT, true);
				while (hasMoreElements)
				{
					String modelId = (string)annotatedElements.Current;

					hasMoreElements = annotatedElements.MoveNext();

					// isUnisysExport() changes only the name of the reference tag.
					if (XMI11Export.isUnisysExport()) 
					{
						myWriter.writeStartTag("Foundation.Core.ModelElement");
						myWriter.writeAttribute("xmi.idref", modelId);
						myWriter.writeCloseBrasket(true);
					}
					else
					{
						myWriter.writeStartTag("UML", "ModelElement");
						myWriter.writeAttribute("xmi.idref", modelId);
						myWriter.writeCloseBrasket(true);
					}
				}
				myWriter.writeEndTag("UML",CONSTRAINT_CONSTRAINEDELEMENT);
			}
			myWriter.writeEndTag("UML",myName);
		}

		public virtual void setExpression(XMIExpression ex)
		{
			myExpression = ex;
		}
	}
}
