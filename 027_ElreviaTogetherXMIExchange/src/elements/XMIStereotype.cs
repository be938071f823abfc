/*
 * Converts stereotypes between model property values and XMI 1.1 Stereotype elements. Two static
 * tables translate the model spelling of some stereotypes to the XMI spelling and back. The Ext
 * methods pair language-specific names such as struct with their XMI forms. On export, the writing
 * constructor keeps the name, base class and extended element idref, and writeXMI11Element emits
 * them in one of two layouts depending on the export mode. On import, setProperties gathers the
 * attributes and setStereotype later adds each named stereotype to an entity.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	
	using System;
	using System.Collections;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Entity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
    using XMLWriter = util.XMLWriter;
	using XMIException = util.XMIException;
	using Diagnostic = util.Diagnostic;
	using XMIImportUtils = util.XMIImportUtils;
	using InterchangeUtils = util.InterchangeUtils;
    using Elrevia.Together.XMIExchange.util;
    using PropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

    public class XMIStereotype:XMIAbstractElement
	{
		public const System.String STEREOTYPE = "Stereotype";
		public const System.String STEREOTYPE_EXTENDEDELEMENT = STEREOTYPE + ".extendedElement";
		public const System.String STEREOTYPE_BASECLASS = STEREOTYPE + ".baseClass";
		public const System.String STEREOTYPE_INCLUDE = "include";
		public const System.String STEREOTYPE_EXTEND = "extend"; // refering to rwi2xmi-1.0.dtd
		
		public const System.String STEREOTYPE_ENUM = "enum";
		public const System.String STEREOTYPE_STRUCT = "structure";
		public const System.String STEREOTYPE_DELEGATE = "delegate";
		public const System.String STEREOTYPE_MODULE = "module";
		public const System.String STEREOTYPE_UNION = "union";
		public const System.String STEREOTYPE_CONSTRUCTOR = "constructor";
		public const System.String STEREOTYPE_EXCEPTION = "exception";
		
		
		public const System.String STEREOTYPE_VALUETYPE = "valuetype";
		
		public const System.String STEREOTYPE_CASEWORKER = "case worker";
		public const System.String STEREOTYPE_WORKER = "worker";
		public const System.String STEREOTYPE_INTERNALWORKER = "internal worker";
		public const System.String STEREOTYPE_MANAGER = "manager";
		public const System.String STEREOTYPE_ABSTRACTFACTORY = "abstractfactory";
		public const System.String STEREOTYPE_IDLINTERFACE = "Idl-Interface";
		public const System.String STEREOTYPE_MIDETAIL = "mi-detail";
		public const System.String STEREOTYPE_MOMENTINTERVAL = "moment-interval";
		public const System.String STEREOTYPE_PLUGINPOINT = "plug-in point";
		public const System.String STEREOTYPE_IMPLEMENTATIONCLASS = "implementationClass";
		
		//<name, value>
		private static System.Collections.Hashtable ourStereotypes;
		//<name, value>
		private static System.Collections.Hashtable ourStereotypesReverse;
		
		private System.String myTypeName;
		private System.String myBaseClass;
		/// <summary>
		/// Idref of the extended element; on import it may hold several idrefs separated by spaces.
		/// </summary>
		private System.String myIdref;
		private System.String myIcon;
		
		/// <summary>
		/// When false, setProperties ignores xmi idref attributes; set through allowReference.
		/// </summary>
		private bool myReferenceAllowed;
		private bool mySpecification;
		
		public override System.String getRegClass()
		{
			return "xmi:stereotype";
		}
		
		static XMIStereotype()
		{
			ourStereotypes = new System.Collections.Hashtable();
			ourStereotypes["case_worker"] = STEREOTYPE_CASEWORKER;
			ourStereotypes["internal_worker"] = STEREOTYPE_INTERNALWORKER;
			ourStereotypes["work"] = STEREOTYPE_WORKER;
			ourStereotypes[STEREOTYPE_MANAGER] = STEREOTYPE_MANAGER;
			ourStereotypes["abstract_factory"] = STEREOTYPE_ABSTRACTFACTORY;
			ourStereotypes["IDL"] = STEREOTYPE_IDLINTERFACE;
			ourStereotypes["mi_detail"] = STEREOTYPE_MIDETAIL;
			ourStereotypes["moment_interval"] = STEREOTYPE_MOMENTINTERVAL;
			ourStereotypes["plug_in_point"] = STEREOTYPE_PLUGINPOINT;
			ourStereotypes["implementation_class"] = STEREOTYPE_IMPLEMENTATIONCLASS;
			
			ourStereotypesReverse = new System.Collections.Hashtable();
			ourStereotypesReverse[STEREOTYPE_MANAGER] = STEREOTYPE_MANAGER;
			ourStereotypesReverse[STEREOTYPE_WORKER] = "work";
			ourStereotypesReverse[STEREOTYPE_INTERNALWORKER] = "internal_worker";
			ourStereotypesReverse[STEREOTYPE_CASEWORKER] = "case_worker";
			ourStereotypesReverse[STEREOTYPE_ABSTRACTFACTORY] = "abstract_factory";
			ourStereotypesReverse[STEREOTYPE_IDLINTERFACE] = "IDL";
			ourStereotypesReverse[STEREOTYPE_MIDETAIL] = "mi_detail";
			ourStereotypesReverse[STEREOTYPE_MOMENTINTERVAL] = "moment_interval";
			ourStereotypesReverse[STEREOTYPE_PLUGINPOINT] = "plug_in_point";
			ourStereotypesReverse[STEREOTYPE_IMPLEMENTATIONCLASS] = "implementation_class";
		}
		
		public XMIStereotype():base()
		{
			myReferenceAllowed = false;
		}
		
		//Write
		public XMIStereotype(XMLWriter writer, System.String name, System.String baseClass, System.String idref):base(writer)
		{
			myIdref = idref;
			myTypeName = name;
			myBaseClass = baseClass;
            
            myName = STEREOTYPE;
			
			myID = XMI11Export.getDiagramElementID(this);
		}
		
		
		public override void  writeXMI11Element()
		{
			// A stereotype named Association Link produces no output at all.
			if ("Association Link".Equals(myTypeName))
			{
				return ; // UML PROFILE
			}
			myWriter.writeComments("==================== " + myTypeName + " [" + STEREOTYPE + "] ====================");
			myWriter.writeStartTag(UML_PREFIX, myName);
			myWriter.writeAttribute(XMI_ID, myID);
			// In one of the exporter's specific modes, a name reading INTERFACE in any letter case
			// is written as Interface.
			if (util.XMI11Export.isTCCSpecificExport() && "INTERFACE".Equals(myTypeName.ToUpper()))
			{
				myWriter.writeAttribute(XMI_NAME, "Interface", true);
			}
			else
			{
				myWriter.writeAttribute(XMI_NAME, myTypeName, true);
			}
			
			myWriter.writeAttribute(XMI_VISIB, XMI_VISIB_PUBLIC);
			myWriter.writeAttribute(XMI_SPECIF, XMI_SPECIF_FALSE);
			myWriter.writeAttribute(XMI_ICON, "");
			
			// This mode writes the base class as an attribute and always adds an extendedElement
			// section referring to myIdref, so the tag is closed explicitly.
			if (util.XMI11Export.isUnisysExport())
			{
				myWriter.writeAttribute(XMI_BASECLASS, myBaseClass);
				myWriter.writeCloseBrasket();
				myWriter.writeStartTag(UML_PREFIX, STEREOTYPE_EXTENDEDELEMENT, true);
				myWriter.writeStartTag(XMIElementImpl.FOUNDATION_PREFIX + "" + MODELELEMENT);
				myWriter.writeAttribute(XMI_ID_REF, myIdref);
				myWriter.writeCloseBrasket(true);
				myWriter.writeEndTag(UML_PREFIX, STEREOTYPE_EXTENDEDELEMENT);
				myWriter.writeEndTag(UML_PREFIX, myName);
			}
			else
			{
				// Otherwise the base class becomes a CDATA child when present; without one the tag
				// is self-closing.
				if (myBaseClass != null && myBaseClass.Length != 0)
				{
					myWriter.writeCloseBrasket();
					myWriter.writeStartTag(UML_PREFIX, STEREOTYPE_BASECLASS, true);
					myWriter.writeCDATA(myBaseClass);
					myWriter.writeEndTag(UML_PREFIX, STEREOTYPE_BASECLASS);
					myWriter.writeEndTag(UML_PREFIX, myName);
				}
				else
				{
					myWriter.writeCloseBrasket(true);
				}
			}
		}
		
		public override System.String getName()
		{
			return myTypeName;
		}
		
		public virtual System.String getReference()
		{
			return myIdref;
		}
		
		public virtual System.String getBaseClass()
		{
			return myBaseClass;
		}
		
		public virtual void  allowReference(bool allow)
		{
			myReferenceAllowed = allow;
		}
		
		public override void  setEntityProperties()
		{
			// do not do any here, but in setProperties(Hashtable)
		}
		
		
		public override void  setProperties(System.Collections.Hashtable attributes)
		{
			
			base.setProperties(attributes);
			
			System.String name = (System.String) attributes[XMI_NAME];
			if (name != null)
			{
				myTypeName = name;
			}
			
			name = (System.String) attributes[XMI_VISIB];
			if (name != null)
			{
				// Only the four known visibility values are accepted; any other value is ignored
				// and the previous visibility kept.
				if ((XMI_VISIB_PUBLIC.Equals(name)
					|| XMI_VISIB_PRIVATE.Equals(name)
					|| XMI_VISIB_PROTECTED.Equals(name)
					|| XMI_VISIB_PACKAGE.Equals(name)))
				{
					myVisibility = name;
				}
			}
			
			name = (System.String) attributes[XMI_SPECIF];
			if (name != null)
			{
				// Only the true and false values are accepted; anything else is reported through
				// printError, leaves mySpecification unchanged, and reading continues.
				if (XMI_SPECIF_TRUE.Equals(name))
				{
					mySpecification = true;
				}
				else if (XMI_SPECIF_FALSE.Equals(name))
				{
					mySpecification = false;
				}
				else
				{
					// incorrect otherwise
					Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value", XMI_SPECIF, name));
				}
			}
			
			
			name = (System.String) attributes[XMI_ICON];
			if (name != null)
			{
				myIcon = name;
			}
			name = (System.String) attributes[XMI_BASECLASS];
			if (name != null)
			{
				myBaseClass = name;
			}
			
			//there are two places to find this info: Stereotype.extendedElement & xmi.idref
			name = (System.String) attributes[EXTENDED_ELEMENT];
			if (name != null)
			{
				myIdref = name;
			}
			
			// An idref is appended after a space, e.g. extended element x1 plus xmi idref x2 gives
			// x1 x2; this needs allowReference(true).
			name = (System.String) attributes[XMI_IDREF];
			if (name != null && myReferenceAllowed)
			{
				myIdref = (myIdref == null)?name:myIdref + " " + name;
			}
		}
		
		public virtual void  setStereotype(Entity rwiElement)
		{
			
			if (rwiElement != null)
			{
				try
				{
					// The name may list several stereotypes separated by semicolons or commas,
					// e.g. a;b applies a, then b. The catch sits outside the loop, so the first
					// XMIException is reported and the remaining names are skipped.
					System.String names = getName() + ";";
					SupportClass.Tokenizer st = new SupportClass.Tokenizer(names, ";,");
					while (st.HasMoreTokens())
					{
						System.String stereotypeName = st.NextToken();
						setStereotypeInternal(rwiElement, stereotypeName);
					}
				}
				catch (XMIException e)
				{
					Diagnostic.printError(e);
				}
			}
			else
			{
				// A null entity is not reported here but thrown to the caller.
				throw new XMIException("xmi.import.error.cannot.set.property2", XMIPropertySet.STEREOTYPE, getName());
			}
		}
		
		private void  setStereotypeInternal(Entity rwiElement, System.String name)
		{
			Diagnostic.print("Setting stereotype internal " + name + " to " + rwiElement.getPropertyValue(XMIPropertySet.NAME));
			
			// Interface in any letter case is normalised to interface before the lookups.
			if ("INTERFACE".Equals(name.ToUpper()))
			{
				name = "interface"; // IDL or not, convert to lower case
			}
			// Outside design mode the extension stereotypes delegate, structure, enum and, in
			// VB.NET mode, module are not added to a Class or Interface entity; the method returns
			// without change.
			if (getModelStereotypeExt(name) != null && !InterchangeUtils.isDESIGN())
			{
                if (rwiElement.getUniqueName().getMetaclass().Equals("Class") ||
                    rwiElement.getUniqueName().getMetaclass().Equals("Interface"))
                {
                    return;
                }
			}
            // Translated to model spelling, e.g. case worker becomes case_worker, then added only
            // if the entity does not already carry that value, so it is never added twice.
            name = getModelStereotypeValue(name);
			if (!rwiElement.hasPropertyValue(XMIPropertySet.STEREOTYPE, name))
			{
				XMIImportUtils.addPropertyThrow(rwiElement, XMIPropertySet.STEREOTYPE, name);
			}
		}
		
		public static System.String getXMIStereotypeValue(System.String modelValue)
		{
			// Null input gives null; a name missing from the table comes back unchanged, while
			// internal_worker gives internal worker.
			System.String value = (modelValue == null)?null:(System.String) ourStereotypes[modelValue];
			if (value != null)
			{
				return value;
			}
			return modelValue;
		}
		public static System.String getModelStereotypeValue(System.String xmiValue)
		{
			System.String value = (xmiValue == null)?null:(System.String) ourStereotypesReverse[xmiValue];
			if (value != null)
			{
				return value;
			}
			return xmiValue;
		}
		
		public static System.String getXMIStereotypeExt(System.String modelValue)
		{
			// Maps enumeration to enum, struct to structure, and delegate and module to
			// themselves; any other value, including null, gives null.
			System.String ext = null;
			if (modelValue != null)
			{
				if ("enumeration".Equals(modelValue))
				{
					ext = STEREOTYPE_ENUM;
				}
				else if (STEREOTYPE_DELEGATE.Equals(modelValue))
				{
					ext = STEREOTYPE_DELEGATE;
				}
				else if ("struct".Equals(modelValue))
				{
					ext = STEREOTYPE_STRUCT;
				}
				if (STEREOTYPE_MODULE.Equals(modelValue))
				{
					ext = STEREOTYPE_MODULE;
				}
			}
			return ext;
		}
		public static System.String getModelStereotypeExt(System.String xmiValue)
		{
			// Reverse of getXMIStereotypeExt: enum to enumeration, structure to struct, delegate
			// to itself; module maps to itself only when InterchangeUtils.isVBNET() is true,
			// otherwise null like any unknown value.
			System.String ext = null;
			if (STEREOTYPE_DELEGATE.Equals(xmiValue))
			{
				ext = STEREOTYPE_DELEGATE;
			}
			else if (STEREOTYPE_STRUCT.Equals(xmiValue))
			{
				ext = "struct";
			}
			else if (STEREOTYPE_ENUM.Equals(xmiValue))
			{
				ext = "enumeration";
			}
			else if (STEREOTYPE_MODULE.Equals(xmiValue) && InterchangeUtils.isVBNET())
			{
				ext = STEREOTYPE_MODULE;
			}
			return ext;
		}
	}
}
