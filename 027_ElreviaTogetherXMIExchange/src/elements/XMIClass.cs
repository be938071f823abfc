/*
 * Converts classifier model entities (classes, interfaces, actors and use cases) to XMI 1.1
 * markup, and turns imported XMI classifiers back into model entities. On export, the writer
 * constructor runs init, which picks the XML tag name, fetches the element ID and creates the
 * dependency list. writeXMI11Element then writes the opening tag and its attributes, the
 * generalization, and the member sections from writeXMI11Content. Elements collected while writing
 * members are emitted after the closing tag by writeUpLevelElements. On import, the
 * createRwiElement methods build an entity under a parent, and setProperties and
 * setEntityProperties map incoming attributes onto it.
 */
using System;
using System.Collections;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.elements
{
	public class XMIClass : XMIElementImpl
	{
		/// <summary>
		/// C# runs static field initializers before this body, so ourNameTable already exists here.
		/// The model's "Use Case" metaclass maps to the "UseCase" tag, and the other three names
		/// map to themselves.
		/// </summary>
		static XMIClass()
		{
			ourNameTable[CLASS] = CLASS;
			ourNameTable[ACTOR] = ACTOR;
			ourNameTable["Use Case"] = USECASE;
			ourNameTable[INTERFACE] = INTERFACE;
		}

		public const string CLASS = "Class";
		public const string INTERFACE = "Interface";
		public const string ACTOR = "Actor";
		public const string USECASE = "UseCase";
		public const string CLASS_ISACTIVE = "Class.isActive";
		public const string USECASE_EXTENSIONPOINT = "UseCase.extensionPoint";
		/// <summary>
		/// Kept only for import; createRwiElementSC stores it as "$ExtStereotype" in the new
		/// entity's element properties.
		/// </summary>
		private string myExtendedStereotype;
		/// <summary>
		/// When true, setProperties turns an incoming xmi.idref into a clientDependency attribute;
		/// otherwise the reference is dropped.
		/// </summary>
		private bool myClienDependencyAllowed = false;
		/// <summary>
		/// Metaclass-to-tag lookup; a metaclass not listed yields null, which init replaces with
		/// Class.
		/// </summary>
		private static Hashtable ourNameTable = new Hashtable();
		/// <summary>
		/// Created only by init, so it stays null for objects built with the other constructors.
		/// Non-template dependency links are gathered here during writeXMI11Content and written
		/// after the class's end tag.
		/// </summary>
		private ArrayList myDependencies;
		/// <summary>
		/// The metaclass used to create the entity on import, and the value getMetaclass returns.
		/// </summary>
		protected internal string myMetaclass;

		public XMIClass()
		{
		}

		/// <summary>
		/// The base receives the unchanged name; only myMetaclass gets the translation. For
		/// example, "UseCase" gives myMetaclass "Use Case", while "Actor" stays "Actor".
		/// </summary>
		public XMIClass(string name) : base (name)
		{
			if (USECASE.Equals(name))
			{
				name = "Use Case";
			}

			myMetaclass = name;
		}

		public XMIClass(XMLWriter writer, Entity element, XMIDiagram diagram) : base (writer, element, diagram)
		{
			init();
		}

		public override string getRegClass()
		{
			return "xmi:class";
		}

		/// <summary>
		/// The base output is written before any of the early returns below, so skipped elements
		/// still produce whatever the base writes.
		/// </summary>
		public override void writeXMI11Element()
		{
			base.writeXMI11Element();

			Diagnostic.print ("Writing Class " + myElement.getPropertyValue(XMIPropertySet.NAME));

			// Under Rose-specific export an incompatible actor or interface stops here;
			// isRoseCompatible has already recorded it.
			if (isRoseCompatible() == false)
			{
				return;
			}

			string file = myElement.getPropertyValue(XMIPropertySet.FILE);

			if (file != null && file.EndsWith(".exe") == true)
			{
				return;
			}

			// An element is written at most once: it is registered as exported before its markup
			// is produced, so a later visit, including one from a nested write, returns here.
			if (XMI11Export.isExported(myElement) == true)
			{
				return;
			}

			XMI11Export.addExportedElement (myElement, myID);

			// Must run before the start tag, because under Rose export it can change myName from
			// Actor to Class, which sets the tag written next.
			writeClassType();

			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);

			string name = myElement .getPropertyValue(XMIPropertySet.NAME);
			myWriter.writeAttribute("name", name, true);
			myWriter.writeAttribute("visibility", visibilityValue());
			myWriter.writeAttribute("isSpecification", isSpecificationValue());
			myWriter.writeAttribute("isAbstract", isAbstractValue(), true);

			if (XMI11Export.isTCCSpecificExport() && isAbstractValue().Equals("true"))
			{
				XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.ABSTRACT);
			}

			if (BooleanUtil.toPropertyValue(true).Equals(myElement.getPropertyValue(XMIPropertySet.SEALED)))
			{
				myWriter.writeAttribute("changeability", "frozen");
			}

			// isActive is written only when the tag is Class, not for Interface, Actor or UseCase
			// tags.
			if (CLASS.Equals(myName))
			{
				myWriter.writeAttribute("isActive", isActiveValue());
			}
			if ("classifier".Equals(ownerScopeValue()))
			{
				myWriter.writeAttribute("ownerScope", ownerScopeValue());
			}
			string namespaceProp = myElement.getPropertyValue(XMIPropertySet.NAMESPACE);
			if (namespaceProp != null && namespaceProp.Length > 0)
			{
				myWriter.writeAttribute("namespace", namespaceProp);
			}

			writeStereotype();

			// Ends the opening tag's attribute list; everything after this is nested content.
			myWriter.writeCloseBrasket();

			if (myDiagram != null && XMI11Export.isUnisysExport())
			{
				myWriter.writeStartTag("UML", "ModelElement.namespace", true);
				myWriter.writeStartTag("Foundation.Core.Namespace");
				myWriter.writeAttribute("xmi.idref", myDiagram.getId());
				myWriter.writeCloseBrasket(true);
				myWriter.writeEndTag("UML", "ModelElement.namespace");
			}

			string extend = myElement.getPropertyValue(XMIPropertySet.EXTENDS);
			writeTemplateParameters();

			Entity parent = null;
			// The EXTENDS value is resolved first through the SCI helper and then by a model-wide
			// FQN search. If neither finds it, no generalization section is written.
			if (extend != null)
			{
				parent = SciHelperAccess.SciHelper.FindClassByFQName(extend, myElement);
				if (parent == null)
				{
					parent = InterchangeUtils.findElementByFQN(extend, myElement);
				}
			}
			
			if (parent != null)
			{
				string parentId = XMI11Export.getElementID(parent);

				myWriter.writeStartTag("UML", "GeneralizableElement.generalization", true);
				
				// The Unisys form writes the parent's ID as xmi.id on a
				// Foundation.Core.Generalization element; the other form references it with
				// xmi.idref.
				if (XMI11Export.isUnisysExport())
				{
					myWriter.writeStartTag("Foundation.Core.Generalization");
					myWriter.writeAttribute("xmi.id", parentId);
					myWriter.writeCloseBrasket(true);
				}
				else
				{
					myWriter.writeStartTag("UML", "Generalization");
					myWriter.writeAttribute("xmi.idref", parentId);
					myWriter.writeCloseBrasket(true);
				}

				myWriter.writeEndTag("UML", "GeneralizableElement.generalization");
			}

			// Members go inside the class element. The returned enumerator holds association,
			// extends and includes elements, which are written only after the end tag below.
			IEnumerator upLevelElements = writeXMI11Content();

			myWriter.writeEndTag("UML", myName);

			writeUpLevelElements(upLevelElements);
		}

		/// <summary>
		/// Must run after writeXMI11Content has filled myDependencies. Dependencies are written
		/// first, then the deferred elements in the order they were collected.
		/// </summary>
		protected internal virtual void writeUpLevelElements(IEnumerator upLevelElements)
		{
			for (int i = 0; i < myDependencies.Count; i++)
			{
				ElementWriter.writeElement(myWriter, (Entity) myDependencies[i], myDiagram);
			}

			while (upLevelElements.MoveNext())
			{
				XMIElement xmiEl = (XMIElement) upLevelElements.Current;
				xmiEl.writeXMI11Element();
			}
		}

		/// <summary>
		/// Runs only for template classes, and writes parameters deduplicated by name: parameters
		/// T, U, T produce two template parameters. Each gets an XMIParameter with type
		/// "&lt;undefined&gt;", registered with the class's parent package, and a template
		/// parameter linking the class ID to the parameter ID.
		/// </summary>
		protected internal virtual void writeTemplateParameters()
		{
			if (InterchangeUtils.isTemplate(myElement) == false)
			{
				return;
			}

			Diagnostic.print ("Processing class parameters");
			PropertyEnumeration genericParams = myElement.properties(XMIPropertySet.GENERIC_PARAMS);
			myWriter.writeStartTag("UML", "ModelElement.templateParameter", true);
			
			ArrayList params1 = new ArrayList(10);

			while (genericParams.hasMoreElements()) 
			{
				PropertyMap param = genericParams.next().getSubproperties();
				string pname = param.getPropertyValue(XMIPropertySet.GENERIC_PARAM_NAME);
				
				if (params1.Contains(pname) == false)
				{
					params1.Add(pname);

					XMIParameter parm = new XMIParameter(myWriter, pname, "<undefined>");
					XMI11Export.addBindingToPackage(parm, myElement.getParent());
					XMITemplateParameter tp = new XMITemplateParameter(myWriter, myID, parm.getId(), null);
					tp.writeXMI11Element();
				}
			}

			myWriter.writeEndTag("UML", "ModelElement.templateParameter");
		}

		/// <summary>
		/// Sorts the child entities into buckets by metaclass, then writes the sections in a fixed
		/// order: features, owned elements, extension points.
		/// </summary>
		protected internal virtual IEnumerator writeXMI11Content()
		{
			Diagnostic.print ("Processing Class members");
			
			ArrayList upLevelElements = new ArrayList(10);
			ArrayList otherElements = new ArrayList(10);
			ArrayList links = new ArrayList(10);
			ArrayList nestedClasses = new ArrayList(10);
			ArrayList extensionPoints = new ArrayList(10);
			
			EntityEnumeration children = myElement.childEntities();

			while (children.hasMoreElements())
			{
				Entity entity = children.next();
				string metaclass = entity.getUniqueName().getMetaclass();
				Diagnostic.print("  Processing class child " + metaclass + " " + entity.getPropertyValue(XMIPropertySet.NAME));

				if ("Generalization Link".Equals(metaclass) || "Implementation Link".Equals(metaclass))
				{
					links.Add(entity);
				}
				else if ("Dependency Link".Equals(metaclass))
				{
					// Template dependency links are skipped entirely. The rest are written after
					// the class closes.
					if (InterchangeUtils.isTemplate(entity) == false) 
					{
						myDependencies.Add(entity);
					}
				}
				else if (CLASS.Equals(metaclass))
				{
					// Constructing the nested XMIClass runs its init right away, during this loop,
					// before any section of this class is opened.
					nestedClasses.Add(new XMIClass(myWriter, entity, myDiagram));
				}
				else if ("Extension Point".Equals(metaclass))
				{
					extensionPoints.Add(new XMIExtensionPoint(myWriter, entity, null));
				}
				else
				{
					otherElements.Add(entity);
				}
			}

			if (otherElements.Count > 0)
			{
				myWriter.writeStartTag("UML", "Classifier.feature", true);
			
				for (int i = 0; i < otherElements.Count; i++)
				{
					Entity entity = (Entity) otherElements[i];
					XMIElement xmiEl = null;
					string metaclass = entity.getUniqueName().getMetaclass();
					// These link kinds are written with the extra false argument. Any element
					// returned is kept and written after the class's end tag. All other features
					// are written in place.
					if ("Association Link".Equals(metaclass) || "Extends Link".Equals(metaclass) || "Includes Link".Equals(metaclass))
					{
						xmiEl = ElementWriter.writeElement(myWriter, entity, myDiagram, false);

						if (xmiEl != null)
						{
							upLevelElements.Add(xmiEl);
						}
					}
					else
					{
						ElementWriter.writeElement(myWriter, entity, myDiagram);
					}
				}

				myWriter.writeEndTag("UML", "Classifier.feature");
			}
			
			// Entries in myDependencies count toward opening this section, but they are written
			// later, by writeUpLevelElements.
			if (links.Count > 0 || nestedClasses.Count > 0 || myDependencies.Count > 0)
			{
				myWriter.writeStartTag("UML", "Namespace.ownedElement", true);

				for (int i = 0; i < nestedClasses.Count; i++)
				{
					if (nestedClasses[i] is XMIElement)
					{
						((XMIElement) nestedClasses[i]).writeXMI11Element();
					}
				}

				for (int i = 0; i < links.Count; i++)
				{
					ElementWriter.writeElement(myWriter, (Entity) links[i], myDiagram);
				}

				myWriter.writeEndTag("UML", "Namespace.ownedElement");
			}

			if (extensionPoints.Count > 0)
			{
				myWriter.writeStartTag("UML", USECASE_EXTENSIONPOINT, true);
				
				for (int i = 0; i < extensionPoints.Count; i++)
				{
					((XMIElement) extensionPoints[i]).writeXMI11Element();
				}

				myWriter.writeEndTag("UML", USECASE_EXTENSIONPOINT);
			}

			return upLevelElements.GetEnumerator();
		}

		/// <summary>
		/// With no element, init does nothing, so myName, myID and myDependencies keep their
		/// previous values.
		/// </summary>
		private void init()
		{
			if (myElement == null)
			{
				return;
			}

			string metaclass = myElement.getUniqueName().getMetaclass();

			try
			{
				// For example, metaclass "Use Case" gives "UseCase", and "Enum" gives null, which
				// the check below turns into "Class".
				myName = (string) ourNameTable[metaclass];
			}
			catch (InvalidCastException)
			{
				myName = metaclass;
			}

			if (myName == null)
			{
				myName = CLASS;
			}

			// For a plain Class metaclass, the IS_INTERFACE property decides whether the tag
			// becomes Interface.
			if (CLASS.Equals(metaclass))
			{
				bool isInterface = INTERFACE.Equals(myElement.getUniqueName().getMetaclass()) || myElement.hasProperty(XMIPropertySet.IS_INTERFACE);

				if (isInterface)
				{
					myName = INTERFACE;
				}
				else
				{
					myName = CLASS;
				}
			}

			// The ID is fetched before the following write calls, which pass myID along.
			myID = XMI11Export.getElementID(myElement);

			writeDocumentation();
			writePersistence();
			writeAlias();
			writeInvariants();
			writeWebService();
			writeTaggedValues();

			myDependencies = new ArrayList(10);
		}

		/// <summary>
		/// Restricts output only under Rose-specific export: actors must be on a Use Case Diagram
		/// and interfaces on a Component Diagram. When the diagram type is unknown, the element
		/// passes. A failure is recorded against the physical diagram, if any, and always once with
		/// null.
		/// </summary>
		public override bool isRoseCompatible()
		{
			if (XMI11Export.isRoseSpecificExport() == false)
			{
				return true;
			}

			bool result = true;

			string diagramType = null;

			if (myDiagram != null)
			{
				Entity diagram = myDiagram.getPhysicalDiagram();

				if (diagram != null)
				{
					diagramType = diagram.getUniqueName().getMetaclass();
				}
			}

			if (ACTOR.Equals(myName) && diagramType != null && !"Use Case Diagram".Equals(diagramType))
			{
				result = false;
			}

			if (INTERFACE.Equals(myName) && diagramType != null && !diagramType.Equals("Component Diagram"))
			{
				result = false;
			}

			if (result == false)
			{
				if (myDiagram != null)
				{
					XMI11Export.addIncompatibleElement(myElement, myDiagram.getPhysicalDiagram());
				}
				XMI11Export.addIncompatibleElement(myElement, null);
			}

			return result;
		}

		protected internal virtual void writeInvariants()
		{
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.INVARIANTS);
		}

		/// <summary>
		/// For each extended stereotype value, the XMI extension name is tried first and the plain
		/// value second. Each non-empty result is registered as a stereotype of this element with
		/// the export.
		/// </summary>
		protected internal virtual void writeClassType()
		{
			if (XMI11Export.isRoseSpecificExport() && myName.Equals(ACTOR))
			{
				myName = CLASS;
			}

			PropertyEnumeration extStereotype = myElement.properties(XMIPropertySet.EXTENDED_STEREOTYPE);

			string stereotype = null;
			string extStereotypeStr = null;
			while (extStereotype.hasMoreElements()) 
			{
				string value = extStereotype.next().getValue();
				
				extStereotypeStr = XMIStereotype.getXMIStereotypeExt(value);
				
				stereotype = extStereotypeStr == null ? XMIStereotype.getXMIStereotypeValue(value) : extStereotypeStr;
				
				if (stereotype != null && stereotype.Length > 0)
				{
					XMIStereotype stereotype1 = new XMIStereotype(myWriter, stereotype, myName, myID);
					XMI11Export.addStereotype(stereotype1);
				}
			}
			
			if (myElement.hasProperty("$union") || myElement.hasProperty("union"))
			{
				stereotype = "union";
			}
			else if (myElement.hasProperty("$valuetype"))
			{
				stereotype = "valuetype";
			}
			else if (myElement.hasProperty("$exception"))
			{
				stereotype = "exception";
			}
		}

		/// <summary>
		/// Joins the parent's FULL_NAME and myName with a dot. For example, parent "pkg.sub" and
		/// name "Foo" give "pkg.sub.Foo". With no parent or an empty full name, just myName is
		/// returned.
		/// </summary>
		public virtual string getFQNName()
		{
			string parName = null;
			if (myParent != null)
			{
				parName = myParent.getPropertyValue(XMIPropertySet.FULL_NAME);
			}

			if ((parName == null) || (parName.Length == 0))
			{
				return myName;
			}

			return parName + '.' + myName;
		}
		public virtual Entity createRwiElementSC (Entity parent)
		{
			return createRwiElementSC(myName, parent);
		}

		public virtual Entity createRwiElementDesign (Entity parent)
		{
			return createRwiElementDesign(myName, parent);
		}

		public virtual string getExtendedStereotype()
		{
			return myExtendedStereotype;
		}

		public virtual void setExtendedStereotype(string value)
		{
			myExtendedStereotype = value;
		}

		/// <summary>
		/// myParent is set before the null check. A template entity is filled with the name and
		/// optional properties, and then createChildThrow replaces myElement with the created child
		/// of myMetaclass. An XMIException propagates as is; any other exception is logged and
		/// wrapped with its message.
		/// </summary>
		public virtual Entity createRwiElementSC(string name, Entity parent)
		{
			try
			{
				Diagnostic.print("XMICLass.createRwiElement " + name + " on " + parent + " " + (parent == null ? "null" : parent.GetType().Name));

				myParent = parent;

				if (parent == null)
				{
					throw new XMIException("xmi.import.error.cannot.create.null", name);
				}
				
				myElement = myParent.getModel().createEntityTemplate();

				setPropertySilent(XMIPropertySet.NAME, name);

				Hashtable properties = null;

				if (myExtendedStereotype != null)
				{
					properties = new Hashtable();
					properties.Add("$ExtStereotype", myExtendedStereotype);
				}

				if (properties != null)
				{
					myElement.setObjectPropertyValue("ElementProperties", properties);
				}

				myElement = createChildThrow(myMetaclass, myElement);

				if (myElement != null)
				{
					Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + 
						myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully");
				}
				else
				{
					Diagnostic.print ("Failed to create RwiElement");
				}

				return myElement;
			}
			catch (XMIException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				Diagnostic.printError(e);

				throw new XMIException("xmi.import.error.cannot.create.exc", name, e.Message);
			}
		}

		/// <summary>
		/// An Interface is created as a Class flagged with mod__interface "True". myMetaclass is
		/// overwritten with Class, so getMetaclass and any later call see Class and no longer add
		/// the flag.
		/// </summary>
		public virtual Entity createRwiElementDesign(string name, Entity parent)
		{
			try
			{
				Diagnostic.print("XMICLass.createRwiElement " + name + " on " + parent + " " + (parent == null ? "null" : parent.GetType().Name));

				myParent = parent;

				if (parent == null)
				{
					throw new XMIException("xmi.import.error.cannot.create.null", name);
				}
				
				myElement = myParent.getModel().createEntityTemplate();

				setPropertySilent(XMIPropertySet.NAME, name);

				Hashtable properties = null;

				if (INTERFACE.Equals(myMetaclass))
				{
					properties = new Hashtable();
					properties.Add("mod__interface", "True");
					myMetaclass = CLASS;
				}

				if (properties != null)
				{
					myElement.setObjectPropertyValue("ElementProperties", properties);
				}

				myElement = createChildThrow(myMetaclass, myElement);

				if (myElement != null)
				{
					Diagnostic.print(myElement.getUniqueName().getMetaclass() 
						+ " '" + myElement.getPropertyValue(XMIPropertySet.NAME) 
						+ "' created successfully: " + myElement);
				}
				else
				{
					Diagnostic.print ("Failed to create RwiElement");
				}

				return myElement;
			}
			catch (XMIException e)
			{
				throw e;
			}
			catch (Exception e)
			{
				Diagnostic.printError(e);

				throw new XMIException("xmi.import.error.cannot.create.exc", name, e.Message);
			}
		}

		public virtual void setClientDependencyAllowed(bool val)
		{
			myClienDependencyAllowed = val;
		}

		/// <summary>
		/// Changes the caller's table: xmi.idref is always removed before the base runs, and is
		/// re-added as clientDependency only when allowed.
		/// </summary>
		public override void setProperties(Hashtable attributes)
		{
			if (attributes.ContainsKey("xmi.idref"))
			{
				string idref = attributes["xmi.idref"] as string;
				attributes.Remove("xmi.idref");

				if (myClienDependencyAllowed)
				{
					attributes["clientDependency"] = idref;
				}
			}

			base.setProperties(attributes);
		}

		/// <summary>
		/// Reverses the export's changeability mapping: "frozen" sets SEALED to true. Errors are
		/// logged, not rethrown, so a failed attribute leaves the entity partly set.
		/// </summary>
		public override void setEntityProperties()
		{
			try
			{
				base.setEntityProperties();

				string changeability = getAttributeValue("changeability");

				if (changeability != null && "frozen".Equals(changeability))
				{
					setPropertyLog(XMIPropertySet.SEALED, BooleanUtil.toPropertyValue(true));
				}
			}
			catch (XMIException e)
			{
				Diagnostic.printError(e);
			}
			catch (Exception e)
			{
				Diagnostic.printError(new XMIException("xmi.import.error.unknown1", e.Message));
			}
		}

		/// <summary>
		/// Null for objects built with the default or writer constructors, and Class after
		/// createRwiElementDesign has converted an Interface.
		/// </summary>
		public override string getMetaclass()
		{
			return myMetaclass;
		}
	}
}
