/*
 * Exports a model generalization link as an XMI 1.1 UML:Generalization element with child and
 * parent references, and rebuilds such links on import. On export the constructor fixes the id and
 * writes tagged values, then writeXMI11Element maps the link's source to the child and its
 * destination (or a template binding) to the parent. On import, setProperties gathers parent and
 * child ids from plain attributes or from bare xmi.idref values, which only count after
 * setCurrentRole and then setAllowRole(true). createRwiElement runs after parsing. It links the
 * two model elements, or, if the parent is outside the model, writes implements/extends text on
 * the child.
 */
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
	/// Title:        XMIGeneralization
	/// Description:  Representation of a UML Generalization
	/// </summary>
	public class XMIGeneralization : XMIElementImpl
	{
		// constants
		public const string GENERALIZATION = "Generalization";
		/// <summary>
		/// Tag names of the two role wrappers and of the reference element written inside each of
		/// them.
		/// </summary>
		public const string GENERALIZATION_PARENT = "Generalization.parent";
		public const string GENERALIZATION_CHILD = "Generalization.child";
		public const string GENERALIZABLEELEMENT = "GeneralizableElement";
		// constants
		public const short ROLE_PARENT = 1;
		/// <summary>
		/// Role codes accepted by setCurrentRole; 0 stands for "no role".
		/// </summary>
		public const short ROLE_CHILD = 2;
		// members
		private string myParentID;
		private string myChildID;
		private string myDiscriminator;
		/// <summary>
		/// Holds 0, ROLE_PARENT or ROLE_CHILD only, because setCurrentRole resets any other value
		/// to 0.
		/// </summary>
		private short myCurrentRole;
		/// <summary>
		/// Gates whether a bare xmi.idref in setProperties is stored as parent or child.
		/// </summary>
		private bool myRoleAllowed;
		/// <summary>
		/// Filled from the "name" attribute on import and from the LABEL property on export.
		/// </summary>
		private string myLabel;
		/// <summary>
		/// Default constructor
		/// </summary>
		public XMIGeneralization()
		{
			myCurrentRole = 0;
			myRoleAllowed = false;
		}
		/// <summary>
		/// Constructor used by XMI11Export
		/// </summary>
		/// <param name="writer">XMLWriter</param>
		/// <param name="element">Rwi element</param>
		/// <param name="diagram">Rwi diagram</param>
		public XMIGeneralization(XMLWriter writer, OpenAPIEntity element, OpenAPIEntity diagram) : base(writer, element)
		{
			myName = GENERALIZATION;
			myID = XMI11Export.getModelID(myElement);
			// The discriminator is always empty on export.
			myDiscriminator = "";
			myVisibility = "public";
			
			writeTaggedValues();
		}

		/// <summary>
		/// Write this element in XMI 1.1 format as follows:
		/// &lt;UML:Generalization xmi.id="00114131-0000-0000-C000-000000000046" visibility="public" isSpecification="false">
		///   &lt;UML:Generalization.child>
		///     &lt;UML:GeneralizableElement xmi.idref="47bb81a3-11fa-1bd3-8008-0000862095b4"/>
		///   &lt;/UML:Generalization.child>
		///   &lt;UML:Generalization.parent>
		///     &lt;UML:GeneralizableElement xmi.idref="47bb73de-11fa-00d4-8008-0000862095b4"/>
		///   &lt;/UML:Generalization.parent>
		/// &lt;/UML:Generalization>
		/// </summary>
		public override void writeXMI11Element()
		{
			// Allow visibility for Generalization (contrary to the standard)
			
			base.writeXMI11Element();
			OpenAPILink link = myElement;

			
			OpenAPIEntity destination = null;
			OpenAPIEntity source = null;

			destination = (OpenAPIEntity) link.Destination;
			source = (OpenAPIEntity) link.Source;
			
			
			// Returns after the base output but before any Generalization tag is opened, so a link
			// with a missing end leaves no element of its own.
			if (destination == null || source == null)
			{
				return;
			}
			
			if ( !isRoseCompatible(destination) || !isRoseCompatible(source) )
			{
				return;
			}
			
			// For a template link the parent reference is the id returned by addBinding, not the
			// destination's element id.
			if ( InterchangeUtils.isTemplate(myElement) )
			{
				myParentID = XMI11Export.addBinding(link);
			}


			// Child is the link source, parent the destination; the destination is only used when
			// the template branch left myParentID null.
			myChildID = XMI11Export.getElementID(source);
			if ( myParentID == null )
			{
				myParentID = XMI11Export.getElementID(destination);
			}

			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myLabel = myElement.getPropertyValue(XMIPropertySet.LABEL);  // name=label
			// A null or empty label is written as name="".
			if(myLabel == null || myLabel.Length == 0)
				myLabel = "";
			myWriter.writeAttribute("name", myLabel, true);
			myWriter.writeAttribute("visibility", myVisibility);

			myWriter.writeAttribute("isSpecification", "false");
			myWriter.writeAttribute("discriminator", myDiscriminator, true);
			
			
			writeStereotype();
			myWriter.writeCloseBrasket();

			// Ends outside the project are registered with the same id used in the idref below, so
			// the references have a matching entry.
			if( ! InterchangeUtils.isInProject(destination) )
			{
				XMI11Export.addOutOfScopeElement(destination, XMI11Export.getElementID(destination));
			}
			if( ! InterchangeUtils.isInProject(source) )
			{
				XMI11Export.addOutOfScopeElement(source, myChildID);
			}

			myWriter.writeStartTag("UML", GENERALIZATION_CHILD, true);
			// Unisys export writes the fully qualified unprefixed tag; otherwise
			// UML:GeneralizableElement is used. Both are self-closed references holding only
			// xmi.idref.
			if( XMI11Export.isUnisysExport() ){
				myWriter.writeStartTag("Foundation.Core.GeneralizableElement");
				myWriter.writeAttribute("xmi.idref", myChildID);
				myWriter.writeCloseBrasket(true);
			}
			else
			{
				myWriter.writeStartTag("UML", GENERALIZABLEELEMENT);
				myWriter.writeAttribute("xmi.idref", myChildID);
				myWriter.writeCloseBrasket(true);
			}
			myWriter.writeEndTag("UML", GENERALIZATION_CHILD);

			// The parent block follows the child block, as in the layout shown in the summary.
			myWriter.writeStartTag("UML", GENERALIZATION_PARENT, true);
			if( XMI11Export.isUnisysExport() )
			{
				myWriter.writeStartTag("Foundation.Core.GeneralizableElement");
				myWriter.writeAttribute("xmi.idref", myParentID);
				myWriter.writeCloseBrasket(true);
			}
			else
			{
				myWriter.writeStartTag("UML", GENERALIZABLEELEMENT);
				myWriter.writeAttribute("xmi.idref", myParentID);
				myWriter.writeCloseBrasket(true);
			}
			myWriter.writeEndTag("UML", GENERALIZATION_PARENT);
			myWriter.writeEndTag("UML", myName);
		}

		/// <summary>
		/// This method simply forwards the functionality to the first createRwiElement method.
		/// </summary>
		/// <param name="parent">The (almost) useless parent</param>
		/// <returns>The created generalization</returns>
		public override OpenAPIEntity createRwiElement(OpenAPIEntity parent)
		{
			// The parent argument is ignored; the link is created under the child element instead.
			return createRwiElement();
		}

		/// <summary>
		/// Tell what element of XMI this element represents.
		/// </summary>
		/// <returns>string representing the XMI element</returns>
		public override string getRegClass()
		{
			return "xmi:generalization";
		}
		/// <summary>
		/// Select the correct constructor to call
		/// </summary>
		/// <returns>The created Rwi element</returns>
		public virtual OpenAPIEntity createRwiElement()
		{
			Diagnostic.print("XMIGeneralization.createRwiElement(), id = " + myID + ", parent = " + myParentID + ", child = " + myChildID);
			string name = null;
			// Without a resolvable child nothing is created and null is returned.
			OpenAPIEntity target = XMIImportUtils.getRwiElement(myChildID);
			if (target == null)
				return null;
			string childMetaclass = null;
			try { childMetaclass = target.getUniqueName().getMetaclass(); } catch (Exception e) {
				throw new XMIException("xmi.import.error.cannot.create.exc", "Generalization Link", e.Message);
			}
			// A parent found in the model gets a real link; otherwise the parent id must belong to
			// a placeholder element read from the file.
			OpenAPIEntity parentReference = XMIImportUtils.getRwiElement(myParentID);
			if (parentReference != null)
			{
				string parentId = parentReference.getUniqueName().getID().ToString();
				string childId = target.getUniqueName().getID().ToString();
				name = parentReference.getPropertyValue(XMIPropertySet.NAME);
				Diagnostic.print(">>> " + childMetaclass);
				// The template carries client = child id and supplier = parent id. createChildLog
				// is used, so a failed creation only logs and myElement stays null.
				OpenAPIEntity template = target.getModel().createEntityTemplate();
				XMIImportUtils.setPropertySilent(template, XMIPropertySet.CLIENT, childId);
				XMIImportUtils.setPropertySilent(template, XMIPropertySet.SUPPLIER, parentId);

				myElement = XMIImportUtils.createChildLog("Generalization Link", template, target);
				if (myElement != null)
					Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
				else Diagnostic.print("Fails...");
			} else
			{
				// The cast assumes the id maps to an XMINotInProjectElement; its getElementName
				// gives the parent's name and getName its metaclass.
				XMINotInProjectElement parentNotInProject = (XMINotInProjectElement)XMIImportUtils.getXMIElement(myParentID);
				if(parentNotInProject == null)
					return null;
				name = parentNotInProject.getElementName();
				string parentMetaclass = parentNotInProject.getName();

				// E.g. a Class child with parent Interface "Runnable" gets IMPLEMENTS_TEXT
				// "Runnable". A Class parent gives EXTENDS_TEXT instead. Other pairs are only
				// logged.
				if ("Class".Equals(childMetaclass))
				{
					if ("Interface".Equals( parentMetaclass ))
					{
						Diagnostic.print("Setting IMPLEMENTS ** " + name);
						if ( target.canAddProperty(XMIPropertySet.IMPLEMENTS_TEXT, name ) )
						{
							target.addProperty(XMIPropertySet.IMPLEMENTS_TEXT, name );
						}
						else
						{
							throw new XMIException("xmi.import.error.cannot.set.property2", XMIPropertySet.IMPLEMENTS_TEXT, name);
						}

					}
					else if ("Class".Equals(parentMetaclass))
					{
						Diagnostic.print("Setting EXTENDS ** " + name);
						// In DESIGN mode the extends text is added only if canAddProperty allows
						// it, else an exception is thrown. Outside DESIGN mode setPropertyThrow
						// sets it directly.
						bool isDesign = InterchangeUtils.isDESIGN();
						if(isDesign && target.canAddProperty(XMIPropertySet.EXTENDS_TEXT, name))
						{
							target.addProperty(XMIPropertySet.EXTENDS_TEXT, name);
						}
						else if(!isDesign)
						{
							XMIImportUtils.setPropertyThrow(target, XMIPropertySet.EXTENDS_TEXT, name);
						}
						else
						{
							throw new XMIException("xmi.import.error.cannot.set.property2", XMIPropertySet.EXTENDS_TEXT, name);
						}
					}
					else
					{
						Diagnostic.print(">>> IMPOSSIBLE <<<");
					}
				}
				else if ("Interface".Equals(childMetaclass))
				{
					// An Interface child accepts only an Interface parent, which becomes
					// EXTENDS_TEXT.
					if ("Interface".Equals( parentMetaclass ))
					{
						Diagnostic.print("Setting EXTENDS **** " + name);
						if ( target.canAddProperty(XMIPropertySet.EXTENDS_TEXT, name ) )
						{
							target.addProperty(XMIPropertySet.EXTENDS_TEXT, name );
						}
						else
						{
							throw new XMIException("xmi.import.error.cannot.set.property2", XMIPropertySet.EXTENDS_TEXT, name);
						}
					}
					else
					{
						Diagnostic.print(">>> IMPOSSIBLE <<<");
					}
				}
			}
			// The label is applied only when a link element exists; the text-property branches
			// leave no link to label.
			if(myElement != null && myLabel != null && myLabel.Length > 0)
				setPropertyThrow(XMIPropertySet.LABEL, myLabel);

			return myElement;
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
			// Runs once per parsed tag with that tag's attributes, so ids from nested role tags
			// accumulate across calls.
			base.setProperties(attributes);
			// Under certain circumstances (e.g. in default (unstylish XMI 1.1)) generalization Idrefs has no role
			string value = (string)attributes["xmi.idref"];
			if (value!=null)
			{
				// A bare idref counts only when roles are allowed and a role is set. Otherwise the
				// error is logged, not thrown, and the idref is dropped.
				if (myRoleAllowed && myCurrentRole==ROLE_PARENT)
				{
					setParent(value);
				}
				else if (myRoleAllowed && myCurrentRole==ROLE_CHILD)
				{
					setChild(value);
				}
				else
					Diagnostic.printError(new XMIException("xmi.import.error.cannot.set.generalization"));
			}
			// Explicit parent/child attributes are read after the idref, so in the same table they
			// override it.
			value = (string)attributes["parent"];
			if (value!=null)
				setParent(value);
			value = (string)attributes["child"];
			if (value!=null)
				setChild(value);
			value = (string)attributes["name"];
			if(value!=null)
				myLabel = value;
		}
		/// <summary>
		/// Any value other than ROLE_PARENT or ROLE_CHILD clears the role.
		/// </summary>
		public virtual void setCurrentRole(short role)
		{
			if (ROLE_PARENT == role || ROLE_CHILD == role)
				myCurrentRole = role;
			else
				myCurrentRole = 0;
		}
		/// <summary>
		/// remove the role of the next Idref
		/// </summary>
		public virtual void removeRole()
		{
			// myRoleAllowed is left as is, but a zero role alone already blocks bare idrefs in
			// setProperties.
			myCurrentRole = 0;
		}
		/// <summary>
		/// Allowing only takes effect when a role is already set, so setCurrentRole must be called
		/// first. With no role, the flag is forced to false.
		/// </summary>
		public virtual void setAllowRole(bool allow)
		{
			if (myCurrentRole != 0)
				myRoleAllowed=allow;
			else
				myRoleAllowed=false;
		}
		public virtual void setParent(string idref)
		{
			Diagnostic.print("XMIGeneralization.setParent, id = " + myID + " parent = " + idref);
			// No check is made here; a later call or attribute simply replaces the id.
			myParentID=idref;
		}
		public virtual void setChild(string child)
		{
			Diagnostic.print("XMIGeneralization.setChild, id = " + myID + " child = " + child);
			myChildID=child;
		}
		public virtual string getParentID()
		{
			return myParentID;
		}
		public virtual string getChildID()
		{
			return myChildID;
		}
	}
}
