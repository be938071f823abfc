/*
 * Models one UML operation parameter for both XMI export and XMI import. For export, a
 * writer-based constructor calls init to fix the name, type, direction and ID, and
 * writeXMI11Element then emits the Parameter element with its type reference and an optional
 * default-value expression. For import, setProperties and the gated setters collect the name,
 * direction, type ID and default value from parsed attributes. A per-language method family
 * (Design, CS, VB, Delphi, Cpp) then resolves the type ID and writes it to the operation entity
 * fetched from the owning XMIOperation, either as its return type or as a parameter entry, so the
 * setters must run before that family.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	using System;
	using System.Collections;
	using Elrevia.Together.XMIExchange.util;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	
	/// <summary>
	/// Class XMIParameter represents the parameter of an operation.
	/// The parameter is associated with an operation as a parent and links to the
	/// Expression and the type.
	/// </summary>
	public class XMIParameter : XMIElementImpl
	{
		/// <summary>
		/// Used as the element tag name, assigned to myName by init, matched against child
		/// metaclasses in setDataTypeDesign and passed to createChildThrow.
		/// </summary>
		public const string PARAMETER = "Parameter";
		
		/// <summary>
		/// Direction attribute name; the four kind values below are the only accepted directions,
		/// and every comparison against them is case-sensitive.
		/// </summary>
		public const string KIND = "kind";
		public const string KIND_IN = "in";
		public const string KIND_INOUT = "inout";
		public const string KIND_OUT = "out";
		public const string KIND_RETURN = "return";
		
		/// <summary>
		/// Nested tag names: the default-value tag is written whenever a default exists, and the
		/// type tag only in the export mode where the type is not written as an attribute.
		/// </summary>
		public const string PARAMETER_DEFAULTVALUE = "Parameter.defaultValue";
		public const string PARAMETER_TYPE = "Parameter.type";

		/// <summary>
		/// Fallback type names: the constructors pick the C++ one when InterchangeUtils.isCPP() is
		/// true, addParameterCpp falls back to it, and the other add methods fall back to Integer.
		/// </summary>
		private static string DEFAULT_TYPE = "Integer";
		private static string DEFAULT_TYPE_CPP = "int";

		private string myMultiplicity;
		private string myParamName;
		private string myDirectionKind;
		private string myDefaultValue;
		private string myType;
		/// <summary>
		/// Raw type identifier from the parsed attributes; it is turned into a type name only
		/// later, by getExactDataType or XMIImportUtils.getDataType.
		/// </summary>
		private string myTypeID;
		/// <summary>
		/// False by default; it gates setType, setTypeID and the xmi.idref attribute, but not the
		/// "type" attribute read in setProperties.
		/// </summary>
		private bool myTypeAllowed;
		/// <summary>
		/// Gates setValue, so a "body" attribute or any other default value is dropped unless
		/// setAllowDefault(true) was called first.
		/// </summary>
		private bool myDefaultAllowed;
		/// <summary>
		/// Set only by the operation-based constructor; every import method that needs the
		/// operation entity throws or fails when this is null.
		/// </summary>
		private XMIOperation myXMIOperation;

        /**
         * The reverase engineering identifier of this element.
         */
        public override String getRegClass()
        {
            return "xmi:parameter";
        }

		/// <summary>
		/// Constructs a XMIParameter object for the given xmi operation.
		/// </summary>
		public XMIParameter(XMIOperation xmiOperation)
		{
			// Import constructor: the parameter registers itself with the operation through
			// addParameter before any attributes are parsed, and the import methods later re-read
			// the operation entity into myParent.
			myTypeAllowed = false;
			myType = DEFAULT_TYPE;
			if (InterchangeUtils.isCPP())
			{
				myType = DEFAULT_TYPE_CPP;
			}
			myXMIOperation = xmiOperation;
			myParent = xmiOperation.getRwiElement();
			xmiOperation.addParameter(this);
		}

		/// <summary>
		/// Constructs a XMIParameter object of the default kind.
		/// </summary>
		public XMIParameter()
		{
		}
		
		/// <summary>
		/// Constructs a XMIParameter object of the default kind.
		/// </summary>
		public XMIParameter(Entity rwiElement)
		{
			// No operation is recorded here, so the import methods that check myXMIOperation
			// throw, while getExactDataType can still resolve types against this parent.
			myTypeAllowed = false;
			myType = DEFAULT_TYPE;
			if (InterchangeUtils.isCPP())
			{
				myType = DEFAULT_TYPE_CPP;
			}
			myParent = rwiElement;
		}
		
		/// <summary>
		/// Constructs a XMIParameter object of the default kind for
		/// the given type and name.
		/// </summary>
		public XMIParameter(XMLWriter writer, System.String name, Entity type) : base(writer, type)
		{
			
			// The type name comes from the entity's NAME property, and the entity itself is handed
			// to the base constructor.
			init(name, type.getPropertyValue(XMIPropertySet.NAME), KIND_INOUT, null, null);
		}
		
		/// <summary>
		/// Constructs a XMIparameter object of the default kind for
		/// the given type and name.
		/// </summary>
		public XMIParameter(XMLWriter writer, string name, string type) : base(writer, null)
		{
			
			// The base constructor gets null instead of an entity, so the type is known only by
			// its name string.
			init(name, type, KIND_INOUT, null, null);
		}
		
		/// <summary>
		/// Constructs a XMIParameter object of the given kind for the given type and name.
		/// </summary>
		public XMIParameter(XMLWriter writer, string name, Entity type, string kind) : base(writer, type)
		{
			
			init(name, type.getPropertyValue(XMIPropertySet.NAME), kind, null, null);
		}
		
		/// <summary>
		/// Constructs a XMIParameter object of the given kind for the given type and name.
		/// </summary>
		public XMIParameter(XMLWriter writer, string name, string type, string kind) : base(writer, null)
		{
			
			init(name, type, kind, null, null);
		}
		
		/// <summary>
		/// Constructs a XMIParameter object of the given kind for the given type and name.
		/// </summary>
		public XMIParameter(XMLWriter writer, string name, Entity type, string kind, string value, string multiplicity) : base(writer, type)
		{
			
			init(name, type.getPropertyValue(XMIPropertySet.NAME), kind, value, multiplicity);
		}
		
		/// <summary>
		/// Constructs a XMIParameter object of the given kind for the given type and name.
		/// If the parameter is a return type, no name needs to be provided.
		/// </summary>
		public XMIParameter(XMLWriter writer, string name, string type, string kind, string value) : base(writer, null)
		{
			
			// For a return parameter the name may be null, because init stores it unchanged and
			// only the type and direction matter for a return.
			init(name, type, kind, value, null);
		}
		
		/// <summary>
		/// Constructs a XMIParameter object of the given kind for the given type and name.
		/// If the parameter is a return type, no name needs to be provided.
		/// </summary>
		public XMIParameter(XMLWriter writer, string name, string type, string kind, string value, string multiplicity) : base(writer, null)
		{
			
			init(name, type, kind, value, multiplicity);
		}
		
		/// <summary>
		/// Writes the current instance of this class to the stream it has been created with.
		/// </summary>
		public override void writeXMI11Element()
		{
			// The base class writes first; after that the type is registered so that its ID can be
			// referenced below.
			base.writeXMI11Element();
			string typeID;
			// An element given at construction is registered as an entity, otherwise myType is
			// registered by name; both paths yield the ID that is written below.
			if (myElement != null)
				typeID = XMI11Export.addDataType(myElement);
			else
				typeID = XMI11Export.addDataType(myType);
			// All attributes must be written before writeCloseBrasket, because once the start tag
			// is closed only child elements can follow.
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute("name", myParamName);
			myWriter.writeAttribute("isSpecification", "false");
			myWriter.writeAttribute(KIND, myDirectionKind);
			// The type ID appears exactly once: as an attribute in this mode, or as a nested
			// classifier reference in the other mode below.
			if (!XMI11Export.isUnisysExport())
				myWriter.writeAttribute("type", typeID);
			writeStereotype();
			myWriter.writeCloseBrasket();
			// A default value is written only when one exists, wrapped in its own XMIExpression
			// child element.
			if (myDefaultValue != null)
			{
				myWriter.writeStartTag("UML", PARAMETER_DEFAULTVALUE, true);
				XMIExpression xExp = new XMIExpression(myWriter, myDefaultValue);
				xExp.writeXMI11Element();
				myWriter.writeEndTag("UML", PARAMETER_DEFAULTVALUE);
			}
			if (XMI11Export.isUnisysExport())
			{
				myWriter.writeStartTag("UML", PARAMETER_TYPE, true);
				myWriter.writeStartTag("Foundation.Core.Classifier");
				myWriter.writeAttribute("xmi.idref", typeID);
				myWriter.writeCloseBrasket(true);
				myWriter.writeEndTag("UML", PARAMETER_TYPE);
			}
			myWriter.writeEndTag("UML", myName);
		}
		
		public override void setEntityProperties()
		{
		}
		
		/// <summary>
		/// Precedence: a later "type" attribute overrides an earlier xmi.idref, and the return-type
		/// hand-off to the operation uses whichever ID survived.
		/// </summary>
		public override void setProperties(Hashtable attributes)
		{
			base.setProperties(attributes);
			string id = (string) attributes["name"];
			if (id != null)
			{
				myParamName = id;
			}
			// An xmi.idref counts as the type only when types are allowed; otherwise it is ignored
			// here.
			id = (string) attributes["xmi.idref"];
			if (id != null)
			{
				if (myTypeAllowed)
				{
					myTypeID = id;
				}
			}
			// An unknown kind is reported and the previous direction is kept, unlike init, which
			// falls back to inout.
			if (attributes.ContainsKey(KIND))
			{
				
				id = (string) attributes[KIND];
				
				if (KIND_IN.Equals(id) ||
					KIND_OUT.Equals(id) ||
					KIND_INOUT.Equals(id) ||
					KIND_RETURN.Equals(id))
				{
					myDirectionKind = id;
				}
				else
				{
					Diagnostic.printError(new XMIException("xmi.import.error.incorrect.attribute.value", KIND, id));
				}
			}
			// Stored regardless of myTypeAllowed, so this attribute can set the type even when
			// setTypeID would refuse it.
			id = (string) attributes["type"];
			if (id != null)
			{
				myTypeID = id;
			}
            //XMI 1.1
            if (KIND_RETURN.Equals(this.myDirectionKind) && myTypeID != null)
            {
                // For a return parameter the resolved ID is also pushed to the operation, and this
                // repeats on each setProperties call once the direction is return.
                myXMIOperation.setReturnTypeID(myTypeID);
            }
			id = (string) attributes["body"];
			if (id != null)
			{
				// Goes through setValue, so the body is kept only when defaults are allowed.
				setValue(id);
			}
		}
		
		public override void setValue(string value)
		{
			if (myDefaultAllowed)
			{
				myDefaultValue = value;
			}
		}
		
		public virtual void setType(string type)
		{
			if (myTypeAllowed)
			{
				myType = type;
			}
		}
		
		public virtual void setTypeID(string typeID)
		{
			// The attempt is logged even when the gate below ignores it, so the log shows both
			// tries and actual sets.
			Diagnostic.print( "XMIParameter: Setting type ID " + typeID);
			if (myTypeAllowed)
			{
				Diagnostic.print( "XMIParameter: Type ID set");
				myTypeID = typeID;
			}
		}
		
		public virtual void setAllowType(bool allow)
		{
			myTypeAllowed = allow;
		}
		
		public virtual void setAllowDefault(bool allow)
		{
			myDefaultAllowed = allow;
		}
		
		public override void setReference(string idref)
		{
			// References follow the same myTypeAllowed gate as setTypeID.
			setTypeID(idref);
		}
		
		/// <summary>
		/// Normalises the direction: for example kind "In" or null is not one of the four exact
		/// values, so the parameter becomes inout.
		/// </summary>
		private void  init(string name, string type, string kind, string value, string multiplicity)
		{
			myName = PARAMETER;
			myParamName = name;
			myType = type;
			if (KIND_IN.Equals(kind) ||
				KIND_INOUT.Equals(kind) ||
				KIND_OUT.Equals(kind) ||
				KIND_RETURN.Equals(kind))
			{
				myDirectionKind = kind;
			}
			else
			{
				myDirectionKind = KIND_INOUT;
			}
			myDefaultValue = value;
			myMultiplicity = multiplicity;
			// The ID is requested only after the fields are filled, since this instance is passed
			// along with it.
			myID = XMI11Export.getDiagramElementID(this);
		}
		
		public virtual XMIOperation getParentOperation()
		{
			return myXMIOperation;
		}
		
		/// <summary>
		/// Returns the type of the current instance of XMIParameter.
		/// </summary>
		/// <returns>the type of the current instance of XMIParameter.</returns>
		public virtual System.String getType()
		{
			return myType;
		}
		
		/// <summary>
		/// Returns the kind of the current instance of XMIParameter.
		/// </summary>
		/// <returns>the kind of the current instance of XMIParameter.</returns>
		public virtual System.String getKind()
		{
			return myDirectionKind;
		}
		
		public override string getMultiplicity()
		{
			return myMultiplicity;
		}
		
		
		/// <summary>
		/// Order of checks: a missing operation throws, a missing operation entity returns
		/// silently, and a missing direction throws.
		/// </summary>
		public virtual void setDataTypeDesign()
		{
			Diagnostic.print( "Setting datatype to parameter " + myParamName);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			// The type ID is resolved against the operation entity; an unresolved ID is used as
			// the name itself, and only a null ID throws.
			myType = XMIImportUtils.getDataType(myTypeID, myParent);
			if (myType == null)
			{
				myType = myTypeID;
			}
			
			if (myType == null)
			{
				throw new XMIException("xmi.import.error.cannot.find.datatype", myTypeID);
			}
			Diagnostic.print( "Got Datatype " + myType);
			
			// Return parameter: the full name is tried first, then the part after the last dot,
			// the same retry that setReturnType performs.
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (XMIImportUtils.setPropertySilent(myParent, XMIPropertySet.RETURN_TYPENAME, myType))
				{
					return ;
				}
				// try to remove package
				int ix = myType.LastIndexOf(".");
				if (ix > - 1 && XMIImportUtils.setPropertySilent(myParent, XMIPropertySet.RETURN_TYPENAME, myType.Substring(ix + 1)))
				{
					return ;
				}
				throw new XMIException("xmi.import.error.cannot.set.type.return.for", myType, myParent.getPropertyValue(XMIPropertySet.NAME));
			}
			else
			{
				// Non-return: the operation's existing Parameter children are searched rather than
				// a new child being created.
				EntityEnumeration entities = myParent.childEntities();
				while (entities.hasMoreElements())
				{
					Entity entity = entities.next();
					if (PARAMETER.Equals(entity.getUniqueName().getMetaclass()))
					{
						string name = entity.getPropertyValue(XMIPropertySet.NAME);
						// Only the first child with a non-empty matching name is updated; if none
						// matches, the model is left unchanged.
						if ((!(name == null)) && name.Length > 0 && name.Equals(myParamName))
						{
							XMIImportUtils.setPropertySilent(entity, XMIPropertySet.TYPE, myType);
							XMIImportUtils.setPropertySilent(entity, XMIPropertySet.PARAM_DEFAULTVALUE, myDefaultValue);
							XMIImportUtils.setPropertySilent(entity, XMIPropertySet.PARAM_DIRECTION, myDirectionKind);
							break;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Unlike setDataTypeDesign, a missing operation entity throws here, and myType is used as
		/// stored rather than resolved from the type ID; a null type becomes Integer even in C++
		/// mode.
		/// </summary>
		public virtual void addParameterDesign()
		{
			Diagnostic.print( "Adding parameter " + myParamName + " " + myType);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.cannot.create.null", "Parameter " + myParamName);
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			if (myType == null)
			{
				myType = DEFAULT_TYPE;
			}
			
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				// Return types are not set when the operation's parent is a Package.
				if (skipReturnTypeDesign())
				{
					return ;
				}
				// Only one try is made here, with no retry without the package prefix.
				if (XMIImportUtils.setPropertySilent(myParent, XMIPropertySet.RETURN_TYPENAME, myType))
				{
					return ;
				}
				throw new XMIException("xmi.import.error.cannot.set.type.return.for", myType, myParent.getPropertyValue(XMIPropertySet.NAME));
			}
			else
			{
				addParameterDesign(myParamName, myType);
			}
		}
		
		private bool skipReturnTypeDesign()
		{
			return "Package".Equals(myParent.getParent().getUniqueName().getMetaclass());
		}
		
		/// <summary>
		/// Builds a template entity whose NAME and TYPE are passed as a Hashtable under
		/// "ElementProperties", then creates it as a Parameter child of the operation.
		/// </summary>
		public virtual void addParameterDesign(string name, string type)
		{
			Entity entity = myParent.getModel().createEntityTemplate();
			Hashtable table = new Hashtable();
			table.Add(XMIPropertySet.NAME, name);
			table.Add(XMIPropertySet.TYPE, type);
			entity.setObjectPropertyValue("ElementProperties", table);
			createChildThrow(PARAMETER, entity);
		}
		
		
		/// <summary>
		/// Return parameters are set through setReturnType using myType as stored; other parameters
		/// update an existing parameter text entry.
		/// </summary>
		public virtual void setDataTypeCS()
		{
			Diagnostic.print( "Setting datatype to parameter " + myParamName);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (!skipReturnTypeCS())
				{
					setReturnType();
				}
			}
			else
			{
				// The leading space makes the match whole-word at the end of the text: " count"
				// matches "int count" but not "int recount".
				replaceParamCS(" " + myParamName);
			}
		}
		
		/// <summary>
		/// The type is resolved first; if a matching property vetoes the change, the loop goes on
		/// to the next match, and otherwise it stops after the first successful set.
		/// </summary>
		private void  replaceParamCS(string search)
		{
			myType = getExactDataType();
			Diagnostic.print( "Got Datatype " + myType);
			PropertyEnumeration iterator = myParent.properties(XMIPropertySet.PARAMETERS);
			while (iterator.hasMoreElements())
			{
				Property property = iterator.next();
				string param = property.getValue();
				if (param != null && param.EndsWith(search))
				{
					try
					{
						property.setValue(myType);
					}
					catch (VetoException veto)
					{
						Diagnostic.printMessage("xmi.import.error.cannot.set.property.veto", veto.Message);
						continue;
					}
					break;
				}
			}
		}
		
		public virtual void setReturnTypeCS()
		{
			// Unlike the VB and Delphi versions, the type ID is not resolved here, so the return
			// type is whatever myType holds.
			myParent = myXMIOperation.getRwiElement();
			if (skipReturnTypeCS())
			{
				return ;
			}
			setReturnType();
		}
		
		/// <summary>
		/// Constructors and destructors get no return type: for class Account, the operations
		/// "Account" and "~Account" are skipped.
		/// </summary>
		private bool skipReturnTypeCS()
		{
			string opName = myParent.getPropertyValue(XMIPropertySet.NAME);
			string className = myParent.getParent().getPropertyValue(XMIPropertySet.NAME);
			return opName.Equals(className) || opName.Equals("~" + className);
		}
		
		/// <summary>
		/// Adds a new parameter entry instead of editing one, using myType as stored, with Integer
		/// as the fallback.
		/// </summary>
		public virtual void addParameterCS()
		{
			Diagnostic.print( "Adding parameter " + myParamName + " " + myType);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.cannot.create.null", "Parameter " + myParamName);
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			if (myType == null)
			{
				myType = DEFAULT_TYPE;
			}
			
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (!skipReturnTypeCS())
				{
					setReturnType();
				}
			}
			else
			{
				addParameterCS(myParamName, myType);
			}
		}
		
		public virtual string getParameterStringCS()
		{
			
			// Resolves the type and keeps it in myType as a side effect, giving for example "int
			// count".
			myType = getExactDataType();
			return myType + " " + myParamName;
		}
		
		public virtual string getParameterStringCS(string name, string type)
		{
			
			return type + " " + name;
		}
		
		public virtual void addParameterCS(string name, string type)
		{
			string parameter = getParameterStringCS(name, type);
			if (!XMIImportUtils.addPropertySilent(myParent, XMIPropertySet.PARAMETER, parameter))
			{
				throw new XMIException("Cannot_set_parameters__31", parameter, myParent.getPropertyValue(XMIPropertySet.NAME));
			}
		}

		/// <summary>
		/// Return a type name that can be used for display or exporting.
		/// </summary>
		public virtual string getExactDataType()
		{
			// myParent is filled lazily from the operation; without either, resolution cannot
			// proceed and the call throws.
			if (myParent == null && myXMIOperation != null)
			{
				myParent = myXMIOperation.getRwiElement();
			}
			if (myParent == null)
			{
				throw new XMIException("xmi.import.error.unkmown.in", "UML:Parameter");
			}
			return getExactDataType(myTypeID, myParent);
		}
		
		/// <summary>
		/// Return a type name that can be used for display or exporting.
		/// </summary>
		public virtual string getExactDataType(string typeId, Entity anchor)
		{
			
			// Example: an ID with no known data type is returned as-is, so a type named directly
			// by its name still works.
			string type = XMIImportUtils.getDataType(typeId, anchor);
			if (type == null)
			{
				type = typeId;
			}
			if (type == null)
			{
				throw new XMIException("xmi.import.error.cannot.find.datatype", typeId);
			}
			return type;
		}
		
		
		/// <summary>
		/// The search key is "name As ", the form that getParameterStringVB builds.
		/// </summary>
		public virtual void setDataTypeVB()
		{
			Diagnostic.print( "Setting datatype to parameter " + myParamName);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (!skipReturnTypeVB())
				{
					setReturnType();
				}
			}
			else
			{
				replaceParamVB(myParamName + " As ");
			}
		}
		
		/// <summary>
		/// Matches anywhere in the text rather than at the end, and stops at the first match even
		/// when the change is vetoed, so only one entry is ever tried.
		/// </summary>
		private void  replaceParamVB(string search)
		{
			myType = getExactDataType();
			Diagnostic.print( "Got Datatype " + myType);
			PropertyEnumeration iterator = myParent.properties(XMIPropertySet.PARAMETERS);
			while (iterator.hasMoreElements())
			{
				Property property = iterator.next();
				string param = property.getValue();
				if ((!(param == null)) && param.IndexOf(search) > - 1)
				{
					try
					{
						property.setValue(myType);
					}
					catch (VetoException veto)
					{
						Diagnostic.printMessage("xmi.import.error.cannot.set.property.veto", veto.Message);
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Uses myType as stored, converting array brackets to VB rank syntax before the return or
		/// add branch.
		/// </summary>
		public virtual void addParameterVB()
		{
			Diagnostic.print( "Adding parameter " + myParamName + " " + myType);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.cannot.create.null", "Parameter " + myParamName);
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			if (myType == null)
			{
				myType = DEFAULT_TYPE;
			}
			// replace [] with () array rank
			if (myType.IndexOf("[]") > - 1)
			{
				// Every pair is replaced: "Integer[]" becomes "Integer()" and "int[][]" becomes
				// "int()()".
				myType = myType.Replace("[]", "()");
			}
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (!skipReturnTypeVB())
				{
					setReturnType();
				}
			}
			else
			{
				addParameterVB(myParamName, myType);
			}
		}
		
		public virtual void addParameterVB(string name, string type)
		{
			string parameter = getParameterStringVB(name, type);
			if (!XMIImportUtils.addPropertySilent(myParent, XMIPropertySet.PARAMETER, parameter))
			{
				throw new XMIException("Cannot_set_parameters__31", parameter, myParent.getPropertyValue(XMIPropertySet.NAME));
			}
		}
		
		public virtual void setReturnTypeVB()
		{
			// Unlike setReturnTypeCS, the type ID is resolved and the array syntax converted
			// before the return type is set.
			myParent = myXMIOperation.getRwiElement();
			if (skipReturnTypeVB())
			{
				return ;
			}
			myType = getExactDataType();
			if (myType.IndexOf("[]") > - 1)
			{
				myType = myType.Replace("[]", "()");
			}
			setReturnType();
		}
		
		private void  setReturnType()
		{
			// Example: "java.lang.String" is tried first; if the model rejects it, "String" is
			// tried; a name without a dot that is rejected throws at once.
			if (XMIImportUtils.setPropertySilent(myParent, XMIPropertySet.RETURN_TYPENAME, myType))
			{
				return ;
			}
			// try to remove package
			int ix = myType.LastIndexOf(".");
			if (ix > - 1 && XMIImportUtils.setPropertySilent(myParent, XMIPropertySet.RETURN_TYPENAME, myType.Substring(ix + 1)))
			{
				return ;
			}
			throw new XMIException("xmi.import.error.cannot.set.type.return.for", myType, myParent.getPropertyValue(XMIPropertySet.NAME));
		}
		
		/// <summary>
		/// Resolves the type, converts array brackets and caches the result, for example "count As
		/// Integer()".
		/// </summary>
		public virtual string getParameterStringVB()
		{
			
			myType = getExactDataType();
			// replace [] with () array rank
			if (myType.IndexOf("[]") > - 1)
			{
				myType = myType.Replace("[]", "()");
			}
			return myParamName + " As " + myType;
		}
		
		public virtual string getParameterStringVB(string name, string type)
		{
			return name + " As " + type;
		}
		
		/// <summary>
		/// Returns true for VB constructors, either named after the class or "New", and for
		/// operations marked as subroutines.
		/// </summary>
		private bool skipReturnTypeVB()
		{
			string opName = myParent.getPropertyValue(XMIPropertySet.NAME);
			string className = myParent.getParent().getPropertyValue(XMIPropertySet.NAME);
			return opName.Equals(className) || opName.Equals("New") || myParent.hasProperty(XMIPropertySet.IS_SUBROUTINE);
		}
		
		/// <summary>
		/// Return parameters use setReturnTypeDelphi, which resolves the type ID before setting it.
		/// </summary>
		public virtual void setDataTypeDelphi()
		{
			Diagnostic.print( "Setting datatype to parameter " + myParamName);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (!skipReturnTypeDelphi())
				{
					setReturnTypeDelphi();
				}
			}
			else
			{
				// The Delphi model gives a parameter's text as "name: Type", so the search key
				// contains the name followed by ": ".
				replaceParamDelphi(myParamName + ": ");
			}
		}
		
		private void  replaceParamDelphi(string search)
		{
			// Same rules as replaceParamVB: a substring match, and only the first matching entry
			// is tried, even on a veto.
			myType = getExactDataType();
			Diagnostic.print( "Got Datatype " + myType);
			PropertyEnumeration iterator = myParent.properties(XMIPropertySet.PARAMETERS);
			while (iterator.hasMoreElements())
			{
				Property property = iterator.next();
				string param = property.getValue();
				if ((!(param == null)) && param.IndexOf(search) > - 1)
				{
					try
					{
						property.setValue(myType);
					}
					catch (VetoException veto)
					{
						Diagnostic.printMessage("xmi.import.error.cannot.set.property.veto", veto.Message);
					}
					break;
				}
			}
		}
		
		/// <summary>
		/// Uses myType as stored, with Integer as the fallback, and the return branch goes through
		/// setReturnType without resolving the ID.
		/// </summary>
		public virtual void addParameterDelphi()
		{
			Diagnostic.print( "Adding parameter " + myParamName + " " + myType);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.cannot.create.null", "Parameter " + myParamName);
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			if (myType == null)
			{
				myType = DEFAULT_TYPE;
			}
			
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (!skipReturnTypeDelphi())
				{
					setReturnType();
				}
			}
			else
			{
				addParameterDelphi(myParamName, myType);
			}
		}
		
		public virtual void addParameterDelphi(string name, string type)
		{
			string parameter = getParameterStringDelphi(name, type);
			if (!XMIImportUtils.addPropertySilent(myParent, XMIPropertySet.PARAMETER, parameter))
			{
				throw new XMIException("Cannot_set_parameters__31", parameter, myParent.getPropertyValue(XMIPropertySet.NAME));
			}
		}
		
		public virtual void setReturnTypeDelphi()
		{
			myParent = myXMIOperation.getRwiElement();
			if (skipReturnTypeDelphi())
			{
				return ;
			}
			// The type is resolved but, unlike VB, array brackets are kept as they are.
			myType = getExactDataType();
			setReturnType();
		}
		
		public virtual string getParameterStringDelphi()
		{
			
			myType = getExactDataType();
			// Produces for example "count : Integer", with a space before the colon.
			return myParamName + " : " + myType;
		}
		
		public virtual string getParameterStringDelphi(string name, string type)
		{
			return name + " : " + type;
		}
		
		/// <summary>
		/// Uses the same skip rule as VB: a class-named operation, "New", or a subroutine.
		/// </summary>
		private bool skipReturnTypeDelphi()
		{
			string opName = myParent.getPropertyValue(XMIPropertySet.NAME);
			string className = myParent.getParent().getPropertyValue(XMIPropertySet.NAME);
			return opName.Equals(className) || opName.Equals("New") || myParent.hasProperty(XMIPropertySet.IS_SUBROUTINE);
		}
		
		/// <summary>
		/// Unlike CS, a non-return parameter is resolved and added as a new entry instead of
		/// replacing an existing one.
		/// </summary>
		public virtual void setDataTypeCpp()
		{
			Diagnostic.print( "Setting datatype to parameter " + myParamName);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (!skipReturnTypeCpp())
				{
					setReturnType();
				}
			}
			else
			{
				myType = getExactDataType();
				Diagnostic.print( "Got Datatype " + myType);
				addParameterCpp(myParamName, myType);
			}
		}
		
		private void  replaceParamCpp(string search)
		{
			// Same matching and veto rules as replaceParamCS: an end-of-text match, and a veto
			// moves on to the next match.
			myType = getExactDataType();
			Diagnostic.print( "Got Datatype " + myType);
			PropertyEnumeration iterator = myParent.properties(XMIPropertySet.PARAMETERS);
			while (iterator.hasMoreElements())
			{
				Property property = iterator.next();
				string param = property.getValue();
				if (param != null && param.EndsWith(search))
				{
					try
					{
						property.setValue(myType);
					}
					catch (VetoException veto)
					{
						Diagnostic.printMessage("xmi.import.error.cannot.set.property.veto", veto.Message);
						continue;
					}
					break;
				}
			}
		}
		
		public virtual void setReturnTypeCpp()
		{
			// Sets the return type from myType as stored, without resolving the ID.
			myParent = myXMIOperation.getRwiElement();
			if (skipReturnTypeCpp())
			{
				return ;
			}
			setReturnType();
		}
		
		private bool skipReturnTypeCpp()
		{
			string opName = myParent.getPropertyValue(XMIPropertySet.NAME);
			// An operation with no name is treated as one to skip, so no return type is set for
			// it.
			if (opName == null)
			{
				Diagnostic.print("!!!!!!!!!!! OperationName is null! !!!!!!!!!!");
				return true;
			}
			string className = myParent.getParent().getPropertyValue(XMIPropertySet.NAME);
			// Example: in class Stack, the operations "Stack" and "~Stack" get no return type.
			return opName.Equals(className) || opName.Equals("~" + className);
		}
		
		public virtual void addParameterCpp()
		{
			// Only the return kind changes the model here; setDataTypeCpp is the C++ method that
			// adds parameter entries.
			Diagnostic.print( "Adding parameter " + myParamName + ", initial type " + myType);
			if (myXMIOperation == null)
			{
				throw new XMIException("xmi.import.error.cannot.create.null", "Parameter " + myParamName);
			}
			myParent = myXMIOperation.getRwiElement();
			if (myParent == null)
			{
				return ;
			}
			if (myDirectionKind == null || myDirectionKind.Length == 0)
			{
				throw new XMIException("xmi.import.error.unknown.in", "UML:Parameter");
			}
			if (myType == null)
			{
				// The C++ fallback "int" is used here instead of Integer.
				myType = DEFAULT_TYPE_CPP;
			}
			
			if (KIND_RETURN.Equals(myDirectionKind))
			{
				if (!skipReturnTypeCpp())
				{
					setReturnType();
				}
			}
		}
		
		public virtual string getParameterStringCpp()
		{
			
			// Resolves and caches the type, for example "int count".
			myType = getExactDataType();
			return myType + " " + myParamName;
		}
		
		public virtual string getParameterStringCpp(string name, string type)
		{
			
			return type + " " + name;
		}

		public virtual void addParameterCpp(string name, string type)
		{
			// Adds the text as a new PARAMETER property and throws when the model rejects it.
			string parameter = getParameterStringCpp(name, type);
			if (!XMIImportUtils.addPropertySilent(myParent, XMIPropertySet.PARAMETER, parameter))
			{
				throw new XMIException("Cannot_set_parameters__31", parameter, myParent.getPropertyValue(XMIPropertySet.NAME));
			}
		}
	}
}
