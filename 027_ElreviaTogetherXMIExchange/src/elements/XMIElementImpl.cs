/*
 * Provides the shared base for writing model elements as XMI 1.1 UML elements. It wraps a model
 * Entity and an XMLWriter, and turns entity properties into XMI attribute values such as
 * visibility, ownerScope, isAbstract and isActive. Stereotypes, tagged values and hyperlinks are
 * not written inline: they are handed to XMI11Export, and an element only writes an attribute that
 * refers to a stereotype by id. On the import side, setEntityProperties reads the ownerScope
 * attribute back into the entity's static property. Static helpers format an entity's or
 * reference's properties as text for diagnostics.
 */
using System;
using System.Collections;
using System.Text;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// This is an abstract class containing properties and services implemented
	/// for each UML element.
	/// </summary>

	using System;
	using ArrayList		= System.Collections.ArrayList;
	using Enumeration	= Elrevia.Together.OpenAPI3.Model.Enums.Enumeration;
	using PropertyEnum	= Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration;
	using Element		= Elrevia.Together.OpenAPI3.Model.Elements.Element;
	using Entity		= Elrevia.Together.OpenAPI3.Model.Elements.Entity;
	using Property		= Elrevia.Together.OpenAPI3.Model.Elements.Property;
	using PropertyMap	= Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
	using Reference		= Elrevia.Together.OpenAPI3.Model.Elements.Reference;
	using UniqueName	= Elrevia.Together.OpenAPI3.Model.Elements.UniqueName;

	using Diagnostic		= Elrevia.Together.XMIExchange.util.Diagnostic;
	using InterchangeUtils	= Elrevia.Together.XMIExchange.util.InterchangeUtils;
	using XMI11Export		= Elrevia.Together.XMIExchange.util.XMI11Export;
	using XMLWriter			= Elrevia.Together.XMIExchange.util.XMLWriter;
	using XMIPropertySet	= Elrevia.Together.XMIExchange.util.XMIPropertySet;

	using IUrlItem				= Elrevia.Together.HyperLinks.IUrlItem;
	using IUrlItemEnumeration	= Elrevia.Together.HyperLinks.IUrlItemEnumeration;

	public abstract class XMIElementImpl : XMIAbstractElement
	{

		// constants
		public const string PERSISTENT				= "persistent";
		/// <summary>
		/// Tag names for the type of a Component or Node, used by writeTaggedValues with the
		/// element's TAGS_TYPE property as the value.
		/// </summary>
		public const string COMPONENT_TYPE_TCC		= "component_type";
		public const string NODE_TYPE_TCC			= "node_type";
		/// <summary>
		/// Tag added with an empty value to Component elements, only in TCC-specific export.
		/// </summary>
		public const string INSTANCE_FORM			= "instanceForm";
		public const string FOUNDATION_PREFIX		= "Foundation.Core.";

		/// <summary>
		/// Property key that getRealNameProperty reads, and only on elements whose metaclass is
		/// Attribute.
		/// </summary>
		public const string REAL_NAME_PROPERTY_FOR_SAP	= "@XMIName";

		// data
		protected internal XMIStereotype myStereotype = null;

		public bool		needwrite = true;

		/// <summary>
		/// Holds the raw scope string passed to setOwnerScope, kept even when there is no entity to
		/// update.
		/// </summary>
		protected internal string		myOwnerScope		= null;

		protected internal string		myDelayedType		= null;
		protected internal string		myDelayedHrefType	= null;

		// constructor
		protected internal XMIElementImpl () : base ()
		{
		}

		/// <summary>
		/// Builds an element with only a name, so there is no writer or entity; the methods that
		/// check for a null entity return early.
		/// </summary>
		protected internal XMIElementImpl (string name) : base ()
		{
			myName	= name;
		}

		/// <summary>
		/// Binds the element to the entity it exports and the writer used for output.
		/// </summary>
		protected internal XMIElementImpl (XMLWriter writer, Entity element) : base (writer)
		{
			myElement	= element;
		}

		/// <summary>
		/// Same as the writer and entity constructor, and also records the diagram the element
		/// belongs to.
		/// </summary>
		protected internal XMIElementImpl (XMLWriter writer, Entity element, XMIDiagram diagram) : base (writer)
		{
			myElement	= element;
			myDiagram	= diagram;
		}

		// XMIAbstractElement implementation

		public override string getName ()
		{
			// Returns myName, which among these constructors only the name constructor sets.
			return myName;
		}

		// XMIElementImpl implementation

		protected internal virtual void writeAdditionalElements ()
		{
			// Each binding artifact is cast to XMIElement and written in list order; an item of
			// any other type throws InvalidCastException.
			ArrayList bindingArtifacts = XMI11Export.getBindings(myElement);
			if (bindingArtifacts != null && bindingArtifacts.Count != 0)
			{
				IEnumerator it = bindingArtifacts.GetEnumerator();
				while (it.MoveNext())
				{
					XMIElement element = (XMIElement)it.Current;
					element.writeXMI11Element();
				}
			}
		}

		/// <summary>
		/// The base version only checks for a missing entity and writes nothing; subclasses supply
		/// the output.
		/// </summary>
		public override void writeXMI11Element ()
		{
			if (myElement == null)
				return;
		}

		/// <summary>
		/// Maps the entity's visibility property to XMI: "" when there is no entity, "public" when
		/// the property is absent, "internal" to "package", "protected internal" to "protected",
		/// and any other value such as "private" passed through unchanged.
		/// </summary>
		protected internal virtual string visibilityValue ()
		{
			if (myElement == null)
				return "";

			string visibility = myElement.getPropertyValue(XMIPropertySet.VISIBILTY);
			if (visibility == null)
				return "public";

			string returnValue = visibility;
			if ("internal".Equals(returnValue))
				returnValue = "package";
			else if ("protected internal".Equals(returnValue))
				returnValue = "protected";

			return returnValue;
		}

		/// <summary>
		/// Returns null with no entity, "classifier" only when the STATIC property equals the
		/// boolean-true property text, and "instance" otherwise, including when the property is
		/// absent.
		/// </summary>
		protected internal virtual string ownerScopeValue ()
		{
			if (myElement == null)
				return null;

			string elementProperty = myElement.getPropertyValue(XMIPropertySet.STATIC);
			if (BooleanUtil.toPropertyValue(true).Equals(elementProperty))
				return "classifier";
			else
				return "instance";
		}

		/// <summary>
		/// Always "false"; subclasses may override.
		/// </summary>
		protected internal virtual string isSpecificationValue ()
		{
			return "false";
		}

		/// <summary>
		/// Same pattern as ownerScopeValue: null with no entity, "true" only when ABSTRACT holds
		/// the boolean-true property text, else "false".
		/// </summary>
		protected internal virtual string isAbstractValue ()
		{
			if (myElement == null)
				return null;

			string elementProperty = myElement.getPropertyValue(XMIPropertySet.ABSTRACT);
			if (BooleanUtil.toPropertyValue(true).Equals(elementProperty))
				return "true";
			else
				return "false";
		}

		/// <summary>
		/// Same pattern for the ACTIVE property.
		/// </summary>
		protected internal virtual string isActiveValue ()
		{
			if (myElement == null)
				return null;

			string elementProperty = myElement.getPropertyValue(XMIPropertySet.ACTIVE);
			bool active = BooleanUtil.toPropertyValue(true).Equals(elementProperty);
			if (active)
				return "true";
			else
				return "false";
		}

		/// <summary>
		/// Import-side counterpart of ownerScopeValue. The scope is always stored; only
		/// "classifier" sets STATIC to true, and "instance" leaves an existing STATIC value
		/// untouched.
		/// </summary>
		protected internal virtual void setOwnerScope (string scope)
		{
			myOwnerScope = scope;
			if (myElement == null)
				return;

			if ("classifier".Equals(scope))
				setPropertySilent(XMIPropertySet.STATIC, BooleanUtil.toPropertyValue(true));
		}

		/// <summary>
		/// addStereotype must run first so myStereotype reflects the current entity. If the entity
		/// has several stereotypes, the attribute refers to the last one created. Unisys export
		/// registers stereotypes but writes no attribute.
		/// </summary>
		protected internal virtual void writeStereotype ()
		{
			if (myElement == null)
				return;
				
			addStereotype();

			if (! XMI11Export.isUnisysExport() && myStereotype != null)
				myWriter.writeAttribute("stereotype", myStereotype.getId());
		}

		/// <summary>
		/// Skipped for the "xmi:class" registry class. myStereotype is cleared before the loop, so
		/// an entity with no non-empty stereotype writes no stereotype attribute. Each non-empty
		/// value creates and registers its own XMIStereotype.
		/// </summary>
		protected internal virtual void addStereotype ()
		{
			if (myElement == null || "xmi:class".Equals(getRegClass()))
				return;

			// Now check each stereotype of the element
			myStereotype = null;
			PropertyEnum propertyEnumeration = myElement.properties(XMIPropertySet.STEREOTYPE);
			while (propertyEnumeration.hasMoreElements())
			{
				Property property = propertyEnumeration.next();
				string stereoValue	= XMIStereotype.getXMIStereotypeValue(property.getValue());

				if (stereoValue != null && stereoValue.Length != 0)
				{
					Diagnostic.print("Adding Stereotype, myName = " + myName + "; myID " + myID);
					myStereotype = new XMIStereotype(myWriter, stereoValue, myName, myID);
					XMI11Export.addStereotype(myStereotype);
				}
			}
		}

		/// <summary>
		/// Writes a self-closed element made from the "UML" prefix and myName, carrying the id,
		/// full name and visibility; it dereferences myElement without a null check, so an entity
		/// is required.
		/// </summary>
		public virtual void writeOutOfScopeElement ()
		{
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", myElement.getPropertyValue(XMIPropertySet.FULL_NAME));

			myWriter.writeAttribute("visibility", visibilityValue());
			myWriter.writeCloseBrasket();
			myWriter.writeEndTag("UML", myName);
		}

		/// <summary>
		/// True whenever the export is not Rose-specific; otherwise XMI11Export decides for this
		/// element's entity.
		/// </summary>
		public virtual bool isRoseCompatible ()
		{
			return ! XMI11Export.isRoseSpecificExport() || XMI11Export.isRoseCompatible(myElement);
		}

		/// <summary>
		/// Same test as the parameterless overload, applied to the given entity instead of this
		/// element's entity.
		/// </summary>
		protected internal virtual bool isRoseCompatible (Entity rwiElement)
		{
			return ! XMI11Export.isRoseSpecificExport() || XMI11Export.isRoseCompatible(rwiElement);
		}

		/// <summary>
		/// Registers the "$explanation" property as a tagged value through the same helper
		/// writeTaggedValues uses.
		/// </summary>
		protected internal virtual void writeDocumentation ()
		{
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "$explanation");
		}

		/// <summary>
		/// Elements with the Object metaclass copy the PERSISTENCE value as is. For other
		/// metaclasses a tag is made only when PERSISTENT equals the boolean-true text, with the
		/// literal "persistent" as its value; TCC export registers an extra tag named "persistent"
		/// before it. An absent or false property adds nothing.
		/// </summary>
		protected internal virtual void writePersistence ()
		{
			if ("Object".Equals(myElement.getUniqueName().getMetaclass()))
			{
				string persValue = myElement.getPropertyValue(XMIPropertySet.PERSISTENCE);
				if (persValue != null)
				{
					XMITaggedValue tag = new XMITaggedValue(myWriter, myID, XMIPropertySet.PERSISTENCE, "");
					tag.setValue(persValue);
					XMI11Export.addTaggedValue(tag);
				}
			}
			else
			{
				string persValue = myElement.getPropertyValue(XMIPropertySet.PERSISTENT);
				if (persValue != null && BooleanUtil.toPropertyValue(true).Equals(persValue))
				{
					XMITaggedValue tag = new XMITaggedValue(myWriter, myID, XMIPropertySet.PERSISTENCE, "");
					tag.setValue(PERSISTENT);
					if (XMI11Export.isTCCSpecificExport()) {
						XMITaggedValue tagTCC = new XMITaggedValue(myWriter, myID, PERSISTENT, "");
						tagTCC.setTag(PERSISTENT);
						XMI11Export.addTaggedValue(tagTCC);
					}
					XMI11Export.addTaggedValue(tag);
				}
			}
		}

		/// <summary>
		/// Registers the ALIAS property as a tagged value for this element's id.
		/// </summary>
		protected internal virtual void writeAlias ()
		{
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.ALIAS);
		}

		/// <summary>
		/// Registers "$volatile" only when the entity actually has that property.
		/// </summary>
		protected internal virtual void writeVolatile ()
		{
			if (myElement.hasProperty("$volatile"))
				XMI11Export.addTaggedValue(myElement, myWriter, myID, "$volatile");
		}

		/// <summary>
		/// Empty hook for subclasses.
		/// </summary>
		protected internal virtual void writeWebService ()
		{
		}

		/// <summary>
		/// Each URL item from the hyperlink manager becomes an XMIHyperlink tagged value. A missing
		/// manager is logged and the method returns. Any exception is logged and swallowed, so
		/// writeTaggedValues goes on with the remaining properties.
		/// </summary>
		protected internal virtual void exportHyperLinks ()
		{
			try
			{
				if (myElement.hasProperty(XMIPropertySet.HYPERLINK))
				{
					Elrevia.Together.HyperLinks.IHyperlinkManager hyperlinkManager = XMI11Export.getHyperlinkManager();
					if (hyperlinkManager == null) {
						Diagnostic.print("Can't find the hyperlink manager instance. hyperlinks for element " + myElement.getPropertyValue(XMIPropertySet.NAME) + " are not exported");
						return;
					}
					IUrlItemEnumeration urlEnum = hyperlinkManager.GetHyperlinks(myElement);
					if (urlEnum != null)
					{
						while (urlEnum.hasMoreElements())
						{
							IUrlItem urlItem = urlEnum.next();
							XMI11Export.addTaggedValue(new XMIHyperlink(myWriter, myID, urlItem));
						}
					}
				}
			}
			catch (Exception ex)
			{
				Diagnostic.print(ex.Message);
			}
		}

		/// <summary>
		/// Queues a fixed set of properties as tagged values for this element's id; returns at once
		/// when there is no entity.
		/// </summary>
		protected internal virtual void writeTaggedValues () {
			if (myElement == null)
				return;

			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.AUTHOR);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@number");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@description");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "$description");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@document");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@priority");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@difficulty");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@testcase");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.TYPE);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.CONSTRAINT);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.SEND_TIME);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.RECEIVE_TIME);
			// Client and supplier roles are left out for Attribute elements.
			if (!"Attribute".Equals(myElement.getUniqueName().getMetaclass()))		// not for Attribute
			{
				XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.CLIENT_ROLE);
				XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.SUPPLIER_ROLE);
			}
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.CONDITION);
			exportHyperLinks();
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.ALTERNATE_FLOW);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.EXPLANATION);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.NORMAL_FLOW);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.POST_CONDITIONS);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.PRE_CONDITIONS);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.RANK);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@deprecated");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@see");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.SINCE);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.VERSION);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.ASSOCIATES);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.STATE);
			// Qualifiers are left out both for Attribute elements and in Rose-specific export.
			if (!XMI11Export.isRoseSpecificExport() && !"Attribute".Equals(myElement.getUniqueName().getMetaclass()))		// not for Attribute
			{
				XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.CLIENT_QUALIFIER);
				XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.SUPPLIER_QUALIFIER);
			}
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@associationAsClass");
			XMI11Export.addTaggedValue(myElement, myWriter, myID, "@labelDirection");
			// MULTIPLE_INSTANCE and CONCURRENT are emitted only when true, and with the literal
			// "true" rather than the stored property text.
			if (BooleanUtil.toPropertyValue(true).Equals(myElement.getPropertyValue(XMIPropertySet.MULTIPLE_INSTANCE)))
				XMI11Export.addTaggedValue(new XMITaggedValue(myWriter, myID, XMIPropertySet.MULTIPLE_INSTANCE, "true"));
			if (BooleanUtil.toPropertyValue(true).Equals(myElement.getPropertyValue(XMIPropertySet.CONCURRENT)))
				XMI11Export.addTaggedValue(new XMITaggedValue(myWriter, myID, XMIPropertySet.CONCURRENT, "true"));
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.SYNC_CONDITION);

			// TCC specifics
			string metaclass = myElement.getUniqueName().getMetaclass();
			// The type may be null; the Component or Node tag is still added with that value.
			string type = myElement.getPropertyValue(XMIPropertySet.TAGS_TYPE);
			if ("Component".Equals(metaclass)) {
				XMITaggedValue tag = new XMITaggedValue(myWriter, myID, COMPONENT_TYPE_TCC, type);
				XMI11Export.addTaggedValue(tag);

				if (XMI11Export.isTCCSpecificExport()) {
					tag = new XMITaggedValue(myWriter, myID, INSTANCE_FORM, "");
					XMI11Export.addTaggedValue(tag);
				}
			}
			else if ("Node".Equals(metaclass)) {
				XMITaggedValue tag = new XMITaggedValue(myWriter, myID, NODE_TYPE_TCC, type);
				XMI11Export.addTaggedValue(tag);
			}

			// Runs last, so custom properties are queued after all the known ones.
			writeCustomProperties();
		}

		/// <summary>
		/// Dispatches on runtime type. An Entity goes to its own overload. A Reference lists its
		/// own properties, then its entity's properties, or "Entity absent" when it has none.
		/// </summary>
		public static string propertiesToString (PropertyMap rwiElement)
		{
			if (rwiElement is Entity)
				return propertiesToString((Entity) rwiElement);
			else if (rwiElement is Reference)
			{
				Reference reference = (Reference) rwiElement;
				// The static type here is Reference, so this call binds to the Reference overload
				// and does not recurse into this method.
				string refProps = propertiesToString(reference);
				Entity entity = reference.getEntity();
				if (entity != null)
					refProps += "\n" + propertiesToString(entity);
				else
					refProps += "\n Entity absent";

				return refProps;
			}

			return "not Entity, not Reference";
		}

		/// <summary>
		/// A null reference gives "Reference Properties: Element NULL"; otherwise each property is
		/// appended on its own line as its name and value.
		/// </summary>
		public static string propertiesToString (Reference rwiElement)
		{
			StringBuilder content	= new StringBuilder("Reference Properties: ");

			if (rwiElement == null)
				return content.Append("Element NULL").ToString();

			PropertyEnum propEnum = rwiElement.properties();
			while (propEnum.hasMoreElements()) {
				Property property	= propEnum.next();
				content.Append("\n  " + property.getName() + "  " + property.getValue());
			}

			return content.ToString();
		}

		/// <summary>
		/// Same format as the Reference overload, headed "Element Properties: ".
		/// </summary>
		public static string propertiesToString (Entity rwiElement)
		{
			StringBuilder content	= new StringBuilder("Element Properties: ");

			if (rwiElement == null)
				return content.Append("Element NULL").ToString();

			PropertyEnum propEnum = rwiElement.properties();
			while (propEnum.hasMoreElements()) {
				Property property	= propEnum.next();
				content.Append("\n  " + property.getName() + "  " + property.getValue());
			}

			return content.ToString();
		}
		
		/// <summary>
		/// Prints the entity's properties through Diagnostic.
		/// </summary>
		public static void showProperties (Entity rwiElement)
		{
			Diagnostic.print(propertiesToString(rwiElement));
		}

		/// <summary>
		/// Returns null unless the entity is an Attribute that has the name property; it
		/// dereferences myElement without a null check.
		/// </summary>
		protected internal virtual string getRealNameProperty ()
		{
			string value = null;
			if ("Attribute".Equals(myElement.getUniqueName().getMetaclass()) && myElement.hasProperty(REAL_NAME_PROPERTY_FOR_SAP))
			{
				value = myElement.getPropertyValue(REAL_NAME_PROPERTY_FOR_SAP);
			}
			return value;
		}

		/// <summary>
		/// Every property that InterchangeUtils does not count as a model property becomes a tagged
		/// value, with the extra true flag, and is logged.
		/// </summary>
		protected internal virtual void writeCustomProperties ()
		{
			if (myElement == null)
				return;

			PropertyEnum enumeration = myElement.properties();
			while (enumeration.hasMoreElements())
			{
				Property property = enumeration.next();

				string name = property.getName();
				if (! InterchangeUtils.isModelProperty(name))
				{
					XMI11Export.addTaggedValue(myElement, myWriter, myID, name, true);
					Diagnostic.print("FOUND Custom property for '" + myElement.getUniqueName().getMetaclass()
							+ "' \"" + myElement.getPropertyValue(XMIPropertySet.NAME) + "\": "
							+ name + " == " + property.getValue());
				}
			}
		}


		// overriden methods

		public override void setEntityProperties ()
		{
			// Base properties are set first, then the ownerScope attribute, when present, is
			// applied through setOwnerScope.
			base.setEntityProperties();

			//
			// OwnerScope property
			//
			string propertyValue = getAttributeValue("ownerScope");
			if (propertyValue != null)
				setOwnerScope(propertyValue);
		}

	}
}
