/*
 * Moves a model attribute or property to and from XMI 1.1. On export, the constructor first runs
 * the documentation, persistence, alias, volatile, tagged-value and additional-property writers.
 * writeXMI11Element then writes the Attribute element with visibility, changeability, owner scope,
 * a fixed multiplicity of 1, an optional initial value and a type reference whose ID comes from
 * XMI11Export.addDataType. On import, setProperties collects the type, body and property flag from
 * parsed attributes, gated by the setAllowType and setAllowValue switches, which must be set
 * before the attributes arrive. createRwiElement then creates the model element under a parent,
 * and Rose-specific exports skip attributes of interfaces, recording them as incompatible.
 */
using System;
using System.Collections;

using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIAttribute : XMIElementImpl
	{
		public const string ATTRIBUTE = "Attribute";
		public const string ATTRIBUTE_INITIALVALUE = "Attribute.initialValue";
		public const string PROPERTY = "AttributeIsProperty";
		public const string IS_PROPERTY_TRUE = "true";
		public const string ASSOCIATES = "associates";
		/// <summary>
		/// Holds the type ID or name read on import; a type attribute wins over xmi.idref because
		/// it is checked second in setProperties.
		/// </summary>
		private string myType;
		private string myBody;
		/// <summary>
		/// Import switches, both false at start: only while set does an xmi.idref count as the
		/// type, or a body attribute count as the value.
		/// </summary>
		private bool myTypeAllowed;
		private bool myValueAllowed;
		private bool myConst;
		private bool myIsProperty;
		public override string getRegClass()
		{
			return "xmi:attribute";
		}
		/// <summary>
		/// Leaves the element unset, so createRwiElement is what creates it.
		/// </summary>
		public XMIAttribute()
		{
			this.myValueAllowed = false;
			this.myTypeAllowed = false;
		}
		/// <summary>
		/// The ID is the element ID rather than a model ID, and the helper writers run at
		/// construction, before writeXMI11Element is called.
		/// </summary>
		public XMIAttribute(XMLWriter writer, Entity element, Entity diagram) : base(writer, element)
		{
			this.myName = "Attribute";
			this.myID = XMI11Export.getElementID(this.myElement);
			this.writeDocumentation();
			this.writePersistence();
			this.writeAlias();
			this.writeVolatile();
			this.writeTaggedValues();
			this.writeAdditionalProperties();
		}
		public override void writeXMI11Element()
		{
			base.writeXMI11Element();
			// Under a Rose-specific export, an attribute owned by an interface is skipped after
			// the base output.
			if (!this.isRoseCompatible())
			{
				return;
			}
			this.myWriter.writeStartTag("UML", this.myName);
			this.myWriter.writeAttribute("xmi.id", this.myID);
			string name = this.myElement.getPropertyValue(XMIPropertySet.NAME);
			// A real-name property, when present, overrides the plain NAME value.
			string realNameProperty = this.getRealNameProperty();
			if (realNameProperty != null)
			{
				name = realNameProperty;
			}
			string registrationClass = this.myElement.getPropertyValue("$registrationClass");
			// Elements registered as rc:Property get AttributeIsProperty=true, which setProperties
			// reads back into myIsProperty, plus any getter and setter references that are
			// present.
			if ("rc:Property".Equals(registrationClass))
			{
				this.myWriter.writeAttribute("AttributeIsProperty", "true");
				string getterReference = this.myElement.getPropertyValue("getterReference");
				string setterReference = this.myElement.getPropertyValue("setterReference");
				if (getterReference != null)
				{
					this.myWriter.writeAttribute("getterReference", getterReference);
				}
				if (setterReference != null)
				{
					this.myWriter.writeAttribute("setterReference", setterReference);
				}
			}
			this.myWriter.writeAttribute("name", name, true);
			this.myWriter.writeAttribute("visibility", this.visibilityValue());
			this.myWriter.writeAttribute("isSpecification", this.isSpecificationValue());
			this.myWriter.writeAttribute("changeability", this.changeabilityValue(), true);
			this.myWriter.writeAttribute("ownerScope", this.ownerScopeValue());
			this.writeStereotype();
			this.myWriter.writeCloseBrasket();
			this.myWriter.writeStartTag("UML", "StructuralFeature.multiplicity", true);
			// Attributes always get multiplicity 1; the element's cardinality is not read here.
			XMIElement xMIElement = new XMIMultiplicity(this.myWriter, "1");
			xMIElement.writeXMI11Element();
			this.myWriter.writeEndTag("UML", "StructuralFeature.multiplicity");
			string initialValue = this.myElement.getPropertyValue(XMIPropertySet.INITIAL_VALUE);
			string language = this.myElement.getPropertyValue(XMIPropertySet.LANGUAGE);
			string typeName = this.myElement.getPropertyValue(XMIPropertySet.TYPE);
			string typeReference = this.myElement.getPropertyValue(XMIPropertySet.TYPE_REFERENCED_ELEMENT);
			// An initial value is written only when it is non-empty; a VB.NET value of type
			// System.DateTime uses the four-argument XMIExpression form.
			if (initialValue != null && initialValue.Length != 0)
			{
				this.myWriter.writeStartTag("UML", "Attribute.initialValue", true);
				xMIElement = new XMIExpression(this.myWriter, initialValue, language);
				if ("vbnet".Equals(language) && "System.DateTime".Equals(typeName))
				{
					xMIElement = new XMIExpression(this.myWriter, initialValue, language, true);
				}
				else
				{
					xMIElement = new XMIExpression(this.myWriter, initialValue, language);
				}
				xMIElement.writeXMI11Element();
				this.myWriter.writeEndTag("UML", "Attribute.initialValue");
			}
			this.myWriter.writeStartTag("UML", "StructuralFeature.type", true);
			Entity innerTypeElement = null;
			// A type reference that resolves to a model element registers that element as the data
			// type; otherwise the plain type name is registered, and either way the returned ID is
			// what the output points at.
			if (typeReference != null)
			{
				innerTypeElement = (Entity)this.myElement.getModel().findElement(typeReference);
			}
			string dataTypeId;
			if (innerTypeElement != null)
			{
				dataTypeId = XMI11Export.addDataType(innerTypeElement);
			}
			else
			{
				dataTypeId = XMI11Export.addDataType(typeName);
			}
			// Unisys mode points directly at a Foundation.Core.Classifier; otherwise the DataType
			// reference is nested inside Classifier and Namespace.ownedElement.
			if (XMI11Export.isUnisysExport())
			{
				this.myWriter.writeStartTag("Foundation.Core.Classifier");
				this.myWriter.writeAttribute("xmi.idref", dataTypeId);
				this.myWriter.writeCloseBrasket(true);
			}
			else
			{
				this.myWriter.writeStartTag("UML", "Classifier", true);
				this.myWriter.writeStartTag("UML", "Namespace.ownedElement", true);
				this.myWriter.writeStartTag("UML", "DataType");
				this.myWriter.writeAttribute("xmi.idref", dataTypeId);
				this.myWriter.writeCloseBrasket(true);
				this.myWriter.writeEndTag("UML", "Namespace.ownedElement");
				this.myWriter.writeEndTag("UML", "Classifier");
			}
			this.myWriter.writeEndTag("UML", "StructuralFeature.type");
			this.myWriter.writeEndTag("UML", this.myName);
		}
		/// <summary>
		/// Throws when there is no parent. In UML 2.0 mode the metaclass is Property20 instead of
		/// Attribute, and an element that is already set is returned without creating a new one.
		/// </summary>
		public override Entity createRwiElement(Entity parent)
		{
			if (parent == null)
			{
				throw new XMIException("xmi.import.error.cannot.create", "Attribute");
			}
			Entity parent2 = parent;
			string metaclass = "Attribute";
			Entity anObject = null;
			if (InterchangeUtils.isUML20())
			{
				metaclass = "Property20";
			}
			if (this.myElement == null)
			{
				this.myElement = XMIImportUtils.createChildThrow(metaclass, anObject, parent2);
			}
			if (this.myElement != null)
			{
				Diagnostic.print(string.Concat(new object[]
				{
					this.myElement.getUniqueName().getMetaclass(),
					" '",
					this.myElement.getPropertyValue(XMIPropertySet.NAME),
					"' created successfully: ",
					this.myElement
				}));
			}
			else
			{
				Diagnostic.print("Failed to create RwiElement");
			}
			return this.myElement;
		}
		public virtual string getType()
		{
			return this.myType;
		}
		public override void setEntityProperties()
		{
			base.setEntityProperties();
		}
		public override void setProperties(Hashtable attributes)
		{
			base.setProperties(attributes);
			string text = (string)attributes["xmi.idref"];
			// An xmi.idref is taken as the type only while setAllowType(true) is in effect.
			if (text != null && this.myTypeAllowed)
			{
				this.myType = text;
			}
			text = (string)attributes["type"];
			if (text != null)
			{
				this.myType = text;
			}
			text = (string)attributes["body"];
			if (text != null && this.myValueAllowed)
			{
				this.myBody = text;
			}
			text = (string)attributes["AttributeIsProperty"];
			// Only the exact string true sets the flag, and nothing here clears it, so a later
			// false leaves it true.
			if (text != null && "true".Equals(text))
			{
				this.myIsProperty = true;
			}
		}
		public virtual void setAllowType(bool allow)
		{
			this.myTypeAllowed = allow;
		}
		public virtual void setAllowValue(bool allow)
		{
			this.myValueAllowed = allow;
		}
		/// <summary>
		/// READONLY gives frozen except in DESIGN mode; otherwise CONST gives const, and anything
		/// else gives changeable. Example: with READONLY and CONST both true, the result is frozen
		/// outside DESIGN mode and const inside it.
		/// </summary>
		protected internal virtual string changeabilityValue()
		{
			if (!InterchangeUtils.isDESIGN() && BooleanUtil.toPropertyValue(true).Equals(this.myElement.getPropertyValue(XMIPropertySet.READONLY)))
			{
				return "frozen";
			}
			if (BooleanUtil.toPropertyValue(true).Equals(this.myElement.getPropertyValue(XMIPropertySet.CONST)))
			{
				return "const";
			}
			return "changeable";
		}
		public override bool isRoseCompatible()
		{
			if (!XMI11Export.isRoseSpecificExport())
			{
				return true;
			}
			Entity parent = this.myElement.getParent();
			if ((parent != null && parent.hasProperty(XMIPropertySet.IS_INTERFACE)) || parent.getUniqueName().getMetaclass().Equals("Interface"))
			{
				XMI11Export.addIncompatibleElement(this.myElement, parent);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Adds a tagged value for each of NEW, READONLY and CONST that is true. NEW is built with
		/// a literal true, while the other two go through the element-based overload.
		/// </summary>
		protected internal virtual void writeAdditionalProperties()
		{
			if (this.myElement == null)
			{
				return;
			}
			if (BooleanUtil.toPropertyValue(true).Equals(this.myElement.getPropertyValue(XMIPropertySet.NEW)))
			{
				XMI11Export.addTaggedValue(new XMITaggedValue(this.myWriter, this.myID, XMIPropertySet.NEW, "true"));
			}
			if (BooleanUtil.toPropertyValue(true).Equals(this.myElement.getPropertyValue(XMIPropertySet.READONLY)))
			{
				XMI11Export.addTaggedValue(this.myElement, this.myWriter, this.myID, XMIPropertySet.READONLY);
			}
			if (BooleanUtil.toPropertyValue(true).Equals(this.myElement.getPropertyValue(XMIPropertySet.CONST)))
			{
				XMI11Export.addTaggedValue(this.myElement, this.myWriter, this.myID, XMIPropertySet.CONST);
			}
		}
		public virtual bool isProperty()
		{
			return this.myIsProperty;
		}
	}
}
