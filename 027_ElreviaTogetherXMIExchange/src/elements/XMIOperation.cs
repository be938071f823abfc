/*
 * Maps a UML operation in both directions of an XMI 1.1 exchange. On export, the writer-taking
 * constructor assigns the element id and runs the base-class writers, then writeXMI11Element emits
 * the UML:Operation tag, its template parameters and tagged values, and a
 * BehavioralFeature.parameter block with the ordinary parameters first and the return parameter
 * last. On import, setProperties records the operation name, a createRwiElement variant creates
 * the entity under a host class (picking a constructor or destructor stereotype from that name),
 * and setEntityProperties copies attributes onto it. Parameters collected through addParameter are
 * folded by a per-language setParameters method into one comma-separated PARAMETER property.
 */
namespace Elrevia.Together.XMIExchange.elements{
	
	using System;
	using System.Collections;
	using Elrevia.Together.OpenAPI3.Model.Elements;
	using Elrevia.Together.OpenAPI3.Model.Enums;
	using Elrevia.Together.XMIExchange.util;
	public class XMIOperation:XMIElementImpl
	{
		/// <summary>
		/// Suffix for the return parameter's name: an operation named getSize gets a return
		/// parameter named getSize.Return.
		/// </summary>
		public const string RETURN = "Return";
		/// <summary>
		/// Used as the XMI tag name (myName), as the kind of child created on import, and as the
		/// argument of the import error.
		/// </summary>
		public const string OPERATION = "Operation";
		
		/// <summary>
		/// Starts as xmi:operation through InitBlock and becomes xmi:constructor when a create
		/// method meets a constructor-named operation while still in the operation class;
		/// getRegClass reports the current value.
		/// </summary>
		private string myRegClass;
		
		/// <summary>
		/// Created lazily by addParameter; while it is null every setParameters method returns
		/// without touching the element.
		/// </summary>
		private System.Collections.ArrayList myParams;
		
		/// <summary>variable used in Modifier bean </summary>
		private string retTypeXMIID;
		/// <summary>
		/// Set from the name attribute in setProperties; the create methods call Equals on it, so
		/// setProperties with a name must run before any of them.
		/// </summary>
		private string myOperationName;
		
		public override string getRegClass()
		{
			return myRegClass;
		}
		
		/// <summary>
		/// Import-side constructor: only the registration class and tag name are set here, and the
		/// entity itself is made later by a createRwiElement method.
		/// </summary>
		public XMIOperation():base()
		{
			InitBlock();
			myName = OPERATION;
		}
		
		/// <summary>Creates element, sets basic properties </summary>
		public XMIOperation(XMLWriter writer, Entity element, Entity diagram):base(writer, element)
		{
			// InitBlock runs first so myRegClass is set before anything else can read it.
			InitBlock();
			myName = OPERATION;
			myID = XMI11Export.getElementID(myElement);//this method creates id if necessary
			// These base-class writers run during construction, so whatever they emit comes before
			// anything writeXMI11Element produces.
			writeDocumentation();
			writePersistence();
			writeAlias();
			writeTaggedValues();
		}

		
		public override void  writeXMI11Element()
		{
			// The base writer runs before the UML:Operation start tag is opened, so its output
			// sits outside this operation's element.
			base.writeXMI11Element();
			
			myWriter.writeStartTag("UML", myName);
			myWriter.writeAttribute("xmi.id", myID);
			
			System.String name = myElement.getPropertyValue(XMIPropertySet.NAME);
			myWriter.writeAttribute("name", name, true);
			
			// Attributes must all be written before writeCloseBrasket closes the start tag; nested
			// content after that point becomes child elements.
			myWriter.writeAttribute("visibility", visibilityValue());
			myWriter.writeAttribute("isSpecification", isSpecificationValue(), true);
			myWriter.writeAttribute("isAbstract", isAbstractValue(), true);
			myWriter.writeAttribute("ownerScope", ownerScopeValue());
			
			System.String specification = myElement.getPropertyValue(XMIPropertySet.SEMANTICS);
			// The specification attribute is left out entirely when SEMANTICS is null or empty,
			// rather than written as an empty value.
			if (specification != null && specification.Length != 0)
			{
				myWriter.writeAttribute("specification", specification);
			}
			
			writeStereotype();
			
			myWriter.writeCloseBrasket();
			
			writeTemplateParameters();
			writeAdditionalProperties();
			
			myWriter.writeStartTag("UML", "BehavioralFeature.parameter", true);
			// Design mode reads parameters from Parameter child entities, otherwise from the
			// PARAMETERS property list; either way the return parameter is appended after them.
			if (InterchangeUtils.isDESIGN())
				writeParametersDesign();
			else
				writeParametersSC();
			writeReturnType();
			myWriter.writeEndTag("UML", "BehavioralFeature.parameter");
			
			myWriter.writeEndTag("UML", myName);
		}
		
		
		/// <summary>Settup the template parameters </summary>
		protected internal virtual void  writeTemplateParameters()
		{
			
			String tpValue = myElement.getPropertyValue(XMIPropertySet.GENERIC_PARAMETERS_TEXT);
			
			// Null, empty or whitespace-only generic text writes nothing, not even an empty
			// templateParameter wrapper.
			if (tpValue == null || tpValue.Trim().Length == 0)
				return ;
			
			Diagnostic.print("Processing operation templateparameters");
			
			myWriter.writeStartTag("UML", "ModelElement.templateParameter", true);
			
			// Remembers names already written so a repeated name yields only one template
			// parameter.
			ArrayList nameListCheck = new ArrayList(10);
			
			// Splits on comma, semicolon, CR, LF, tab and space; for example "T, U;T" yields
			// tokens T, U, T, and the second T is skipped by the duplicate check below.
			SupportClass.Tokenizer st = new SupportClass.Tokenizer(tpValue, ",;\r\n\t ");
			while (st.HasMoreTokens())
			{
				String elemName = st.NextToken();
				if (elemName != null && elemName.Trim().Length > 0 && !(nameListCheck.Contains(elemName)))
				{
					nameListCheck.Add(elemName);
					// Each name becomes a parameter of type <undefined>, registered with the
					// operation's parent package, and the template parameter links this
					// operation's id to that parameter's id.
					XMIParameter xmiparam = new XMIParameter(myWriter, elemName, "<undefined>");
					XMI11Export.addBindingToPackage(xmiparam, myElement.getParent());
					
					XMITemplateParameter templateParam = new XMITemplateParameter(myWriter, myID, xmiparam.getId(), null);
					templateParam.writeXMI11Element();
				}
			}
			
			myWriter.writeEndTag("UML", "ModelElement.templateParameter");
		}
		
		
		/// <summary>Gets the return type and saves it as a parameter; writes nothing if type=void</summary>
		protected internal virtual void  writeReturnType()
		{
			System.String name = null;
			System.String typeName = null;
			Entity retType = null;
			XMIParameter param = null;
			String shortTypename = null;
			
			//name
			String opName = myElement.getPropertyValue(XMIPropertySet.NAME);
			// The return parameter is named after the operation, whatever the type lookup below
			// finds.
			name = opName + '.' + RETURN;
			
			//short type name
			shortTypename = myElement.hasProperty(XMIPropertySet.TYPE) ? myElement.getPropertyValue(XMIPropertySet.TYPE) : null;
			// Textual type is looked up in order TYPE, then SHORT_TYPENAME (only if non-empty),
			// then RETURN_TYPENAME; the first non-null value wins.
			if (shortTypename == null && myElement.hasProperty(XMIPropertySet.SHORT_TYPENAME))
			{
				String val = myElement.getPropertyValue(XMIPropertySet.SHORT_TYPENAME);
				if (val != null && val.Length > 0)
					shortTypename = val;
			}
			
			if (shortTypename == null && myElement.hasProperty(XMIPropertySet.RETURN_TYPENAME))
				shortTypename = myElement.getPropertyValue(XMIPropertySet.RETURN_TYPENAME);
			
			//type reference
			typeName = myElement.hasProperty(XMIPropertySet.TYPE_REFERENCED_ELEMENT) ? myElement.getPropertyValue(XMIPropertySet.TYPE_REFERENCED_ELEMENT) : null;
			// Referenced type is looked up in order TYPE_REFERENCED_ELEMENT, then
			// RETURN_TYPE_REFERENCED_ELEMENT, and then resolved to a model entity.
			if (typeName == null && myElement.hasProperty(XMIPropertySet.RETURN_TYPE_REFERENCED_ELEMENT))
				typeName = myElement.getPropertyValue(XMIPropertySet.RETURN_TYPE_REFERENCED_ELEMENT);
			
			if (typeName != null)
				retType = (Entity) myElement.getModel().findElement(typeName);
			
			//set return parameter
			if (retType != null)
			{
				param = new XMIParameter(myWriter, name, retType, "return");
				param.writeXMI11Element();
			}
			else if (shortTypename != null && shortTypename.Length != 0 && !"Void".Equals(shortTypename))
			{
				param = new XMIParameter(myWriter, name, shortTypename, "return");
				param.writeXMI11Element();
			}
		}

		/// <summary>Settup the parameters for Source Code language </summary>
		protected internal virtual void  writeParametersSC()
		{
			//variables
			System.String name = null;
			System.String typeName = null;
			Entity paramType = null;
			Property prop = null;
			XMIParameter param = null;
			PropertyMap subprops = null;
			System.String shrt_type_name = null;
			//------
			PropertyEnumeration props = myElement.properties(XMIPropertySet.PARAMETERS);
			while (props.hasMoreElements())
			{
				prop = props.next();
				
				//get subproperties
				subprops = null;
				try
				{
					// A failure reading subproperties is only logged; subprops stays null and the
					// text fallback below is used for this parameter.
					subprops = prop.getSubproperties();
				}
				catch (System.Exception ex)
				{
					Diagnostic.print("!!!!! System.Exception: " + ex);
				}
				if (subprops != null)
				{
					//get name
					name = subprops.getPropertyValue(XMIPropertySet.NAME);
					//get direction
					System.String direction = "inout";
					// Direction is out when param_out is present, inout when param_ref is present,
					// and in otherwise; the initial inout is always overwritten.
					if (subprops.hasProperty("param_out"))
						direction = "out";
					else if (subprops.hasProperty("param_ref"))
						direction = "inout";
					else
						direction = "in";
					//type name
					shrt_type_name = subprops.getPropertyValue(XMIPropertySet.SHORT_TYPENAME);
					//get type reference
					typeName = subprops.getPropertyValue(XMIPropertySet.TYPE_REFERENCED_ELEMENT);
					
					// Reset on each pass so a type resolved for an earlier parameter cannot carry
					// over to this one.
					paramType = null;
					if (typeName != null)
						paramType = (Entity) myElement.getModel().findElement(typeName);
					
					//propagate parameter
					if (paramType != null)
					{
						param = new XMIParameter(myWriter, name, paramType, direction);
					}
					else
					{
						param = new XMIParameter(myWriter, name, shrt_type_name, direction);
					}
					param.writeXMI11Element();
				}
				else
				{
					//we did not find subproperties
					//try to get parameter value from host element
					try
					{
						Diagnostic.print("Exception!!! subproperties = null");
						System.String direction = "inout";
						// Splits the raw text at its last space: "int count" gives index 3, name
						// "count" and type "int".
						System.String value = prop.getValue();
						int index = value.LastIndexOf(' ');
						name = value.Substring(index).Trim();
						shrt_type_name = value.Substring(0, (index) - (0)).Trim();
						param = new XMIParameter(myWriter, name, shrt_type_name, direction);
						param.writeXMI11Element();
					}
					catch (System.Exception)
					{
						/* empty. Do not export parameters.*/
					}
				}
			}
		}


		/// <summary>Settup the parameters; looks for parseip PropertySet and sets parameters </summary>
		protected internal virtual void  writeParametersDesign()
		{
			if (myElement == null)
				return ;
			
			XMIParameter param = null;
			System.String name = null;
			System.String type = null;
			System.String shrt_type_name = null;
			
			EntityEnumeration elements = myElement.childEntities();
			while (elements.hasMoreElements())
			{
				Entity child = elements.next();
				
				// Only children whose metaclass is Parameter are exported; other child entities of
				// the operation are passed over.
				if ("Parameter".Equals(child.getUniqueName().getMetaclass()) && child != null)
				{
					System.String multiplicity = null;
					System.String direction = null;
					System.String defaultValue = null;
					
					name = child.getPropertyValue(XMIPropertySet.NAME);
					type = child.getPropertyValue(XMIPropertySet.TYPE);
					// This value is a reference to a model element, not a readable name; it is
					// resolved below and TYPE is the text fallback.
					shrt_type_name = child.getPropertyValue(XMIPropertySet.TYPE_REFERENCED_ELEMENT);
					
					// Direction, multiplicity and default value stay null when their properties
					// are absent and are passed to XMIParameter as null.
					if (child.hasProperty(XMIPropertySet.PARAM_DIRECTION))
						direction = child.getPropertyValue(XMIPropertySet.PARAM_DIRECTION);
					
					if (child.hasProperty(XMIPropertySet.PARAM_MULTIPLICITY))
						multiplicity = child.getPropertyValue(XMIPropertySet.PARAM_MULTIPLICITY);
					
					if (child.hasProperty(XMIPropertySet.PARAM_DEFAULTVALUE))
						defaultValue = child.getPropertyValue(XMIPropertySet.PARAM_DEFAULTVALUE);
					
					Entity element = (shrt_type_name == null)?null:(Entity) myElement.getModel().findElement(shrt_type_name);
					
					if (element != null)
						param = new XMIParameter(myWriter, name, element, direction, defaultValue, multiplicity);
					else
						param = new XMIParameter(myWriter, name, type, direction, defaultValue, multiplicity);
					
					param.writeXMI11Element();
				}
			}
		}
		
		
		/// <summary>Add additional properties: exception, precondition, postcondition, time and tagged values </summary>
		protected internal virtual void  writeAdditionalProperties()
		{
			if (myElement == null)
				return ;
			
			// Each flag is written only when its stored value equals the property form of true;
			// any other value, or an absent one, writes nothing.
			if (BooleanUtil.toPropertyValue(true).Equals(myElement.getPropertyValue(XMIPropertySet.EXTERN)))
			{
				XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.EXTERN);
			}
			if (BooleanUtil.toPropertyValue(true).Equals(myElement.getPropertyValue("$native")))
			{
				XMI11Export.addTaggedValue(myElement, myWriter, myID, "$native");
			}
			if (BooleanUtil.toPropertyValue(true).Equals(myElement.getPropertyValue("$synchronized")))
			{
				XMI11Export.addTaggedValue(myElement, myWriter, myID, "$synchronized");
			}
			if (BooleanUtil.toPropertyValue(true).Equals(myElement.getPropertyValue(XMIPropertySet.OVERRIDE)))
			{
				// OVERRIDE is written as a tagged value built here with the literal value "true",
				// whereas the flags above go through the element-based overload.
				XMI11Export.addTaggedValue(new XMITaggedValue(myWriter, myID, XMIPropertySet.OVERRIDE, "true"));
			}
			
			PropertyEnumeration throwsProperties = myElement.properties(XMIPropertySet.THROWS);
			while (throwsProperties.hasMoreElements())
			{
				// One tagged value is written per THROWS property, in the order the enumeration
				// returns them.
				Property prop = throwsProperties.next();
				System.String value = prop.getValue();
				PropertyMap pm = prop.getSubproperties();
				if (pm != null)
				{
					System.String refElem = pm.getPropertyValue(XMIPropertySet.REFERENCED_ELEMENT);
					if (refElem != null)
					{
						// When the subproperties reference an element that the model can resolve,
						// its FULL_NAME replaces the raw value; otherwise the raw value is kept.
						Entity excep = (Entity) myElement.getModel().findElement(refElem);
						if (excep != null)
							value = excep.getPropertyValue(XMIPropertySet.FULL_NAME);
					}
				}
				// A throws entry whose final value is null or empty is skipped.
				if (value != null && value.Length != 0)
				{
					XMI11Export.addTaggedValue(new XMITaggedValue(myWriter, myID, XMIPropertySet.THROWS, value));
				}
			}
			
			//write:
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.PRECONDITION);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.POSTCONDITION);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.INPUT);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.OUTPUT);
			XMI11Export.addTaggedValue(myElement, myWriter, myID, XMIPropertySet.TIME);
		}
		
		/// <summary>
		/// Parameters are kept in the order they are added, and the setParameters methods join them
		/// in that same order.
		/// </summary>
		public virtual void  addParameter(XMIParameter param)
		{
			if (myParams == null)
				myParams = new System.Collections.ArrayList();
			myParams.Add(param);
		}
		
		/// <summary>
		/// Return-kind parameters set the return type; all others are joined with commas into the
		/// PARAMETER property.
		/// </summary>
		public virtual void  setParametersVB()
		{
			if (myParams == null)
				return ;
			
			System.Collections.IEnumerator it = myParams.GetEnumerator();
			
			System.String paramStr = "";
			
			while (it.MoveNext())
			{
				XMIParameter param = (XMIParameter) it.Current;
				// A failure on one parameter is logged and the loop goes on, so that parameter is
				// simply left out of the joined string.
				try
				{
					if ("return".Equals(param.getKind()))
						param.setReturnTypeVB();
					else
						paramStr = paramStr + param.getParameterStringVB() + ",";
				}
				catch (XMIException ex)
				{
					Diagnostic.printError(ex);
				}
			}
			
			// A string such as "p1,p2," is trimmed at its last comma to "p1,p2"; when every entry
			// was a return or failed, the property is not set.
			if (paramStr.Length > 0)
			{
				paramStr = paramStr.Substring(0, (paramStr.LastIndexOf(",")) - (0));
				setPropertyLog(Elrevia.Together.XMIExchange.util.XMIPropertySet.PARAMETER, paramStr);
			}
		}
		
		/// <summary>
		/// Same joining as the VB variant, with Delphi parameter strings; return-kind entries go
		/// through setReturnTypeVB.
		/// </summary>
		public virtual void  setParametersDelphi()
		{
			if (myParams == null)
				return ;
			
			System.Collections.IEnumerator it = myParams.GetEnumerator();
			
			System.String paramStr = "";
			
			while (it.MoveNext())
			{
				XMIParameter param = (XMIParameter) it.Current;
				try
				{
					// Return-kind entries are handled by setReturnTypeVB here, not by a
					// Delphi-specific method.
					if ("return".Equals(param.getKind()))
						param.setReturnTypeVB();
					else
						paramStr = paramStr + param.getParameterStringDelphi() + ",";
				}
				catch (XMIException ex)
				{
					Diagnostic.printError(ex);
				}
			}
			
			if (paramStr.Length > 0)
			{
				paramStr = paramStr.Substring(0, (paramStr.LastIndexOf(",")) - (0));
				setPropertyLog(Elrevia.Together.XMIExchange.util.XMIPropertySet.PARAMETER, paramStr);
			}
		}
		
		/// <summary>
		/// Same joining as the VB variant, with C# parameter strings and the C# return-type setter.
		/// </summary>
		public virtual void  setParametersCS()
		{
			if (myParams == null)
				return ;
			
			System.Collections.IEnumerator it = myParams.GetEnumerator();
			
			System.String paramStr = "";
			
			while (it.MoveNext())
			{
				XMIParameter param = (XMIParameter) it.Current;
				try
				{
					if ("return".Equals(param.getKind()))
						param.setReturnTypeCS();
					else
						paramStr = paramStr + param.getParameterStringCS() + ",";
				}
				catch (XMIException ex)
				{
					Diagnostic.printError(ex);
				}
			}
			
			if (paramStr.Length > 0)
			{
				paramStr = paramStr.Substring(0, (paramStr.LastIndexOf(",")) - (0));
				setPropertyLog(Elrevia.Together.XMIExchange.util.XMIPropertySet.PARAMETER, paramStr);
			}
		}
		
		/// <summary>
		/// Same joining as the VB variant, with C++ parameter strings and the C++ return-type
		/// setter.
		/// </summary>
		public virtual void  setParametersCpp()
		{
			if (myParams == null)
				return ;
			
			System.Collections.IEnumerator it = myParams.GetEnumerator();
			
			System.String paramStr = "";
			
			while (it.MoveNext())
			{
				XMIParameter param = (XMIParameter) it.Current;
				try
				{
					if ("return".Equals(param.getKind()))
						param.setReturnTypeCpp();
					else
						paramStr = paramStr + param.getParameterStringCpp() + ",";
				}
				catch (XMIException ex)
				{
					Diagnostic.printError(ex);
				}
			}
			
			if (paramStr.Length > 0)
			{
				paramStr = paramStr.Substring(0, (paramStr.LastIndexOf(",")) - (0));
				setPropertyLog(Elrevia.Together.XMIExchange.util.XMIPropertySet.PARAMETER, paramStr);
			}
		}
		
		/// <summary>
		/// Each single-argument create method delegates to its two-argument form with the pattern
		/// "defaultOperation".
		/// </summary>
		public virtual Entity createRwiElementDesign(Entity parent)
		{
			return createRwiElementDesign(parent, "defaultOperation");
		}
		
		public virtual Entity createRwiElementCS(Entity parent)
		{
			return createRwiElementCS(parent, "defaultOperation");
		}
		
		public virtual Entity createRwiElementVB(Entity parent)
		{
			return createRwiElementVB(parent, "defaultOperation");
		}
		
		public virtual Entity createRwiElementDelphi(Entity parent)
		{
			return createRwiElementDelphi(parent, "defaultOperation");
		}
		
		public virtual Entity createRwiElementCpp(Entity parent)
		{
			return createRwiElementCpp(parent, "defaultOperation");
		}
		
		/// <summary>
		/// Unlike the other create methods, this one has no guard against an existing myElement and
		/// always creates a new child, replacing the reference.
		/// </summary>
		public virtual Entity createRwiElementDesign(Entity parent, System.String pattern)
		{
			Entity hostElement = parent;
			String hostName = parent.getPropertyValue(XMIPropertySet.NAME);
			String beanName = parent.getPropertyValue("originalName");
			// A deleted host is only reported; creation still goes ahead against it.
			if (hostElement.isDeleted())
			{
				//this should never happen
				System.Console.Out.WriteLine("Class deleted !!!");
			}
			
			//if hostClass == createdClass Method created with ClassName is constructor.
			System.String new_class_method_stereotype = null;
			// Constructor when the operation name equals the host's name, its originalName, or
			// "New"; destructor when it equals either of those names prefixed with a tilde.
			if (myOperationName.Equals(hostName) || myOperationName.Equals(beanName) || myOperationName.Equals("New"))
			{
				new_class_method_stereotype = "constructor";
			}
			else if (myOperationName.Equals('~' + hostName) || myOperationName.Equals('~' + beanName))
			{
				new_class_method_stereotype = "destructor";
			}
			//Create with special owner element properties
			if (new_class_method_stereotype != null)
			{
				Diagnostic.print("Creating " + new_class_method_stereotype);
				//create element properties
				Hashtable elementProperties = new Hashtable();
				// The stereotype is passed through an entity template's ElementProperties so the
				// child is created with it rather than having it set afterwards.
				elementProperties.Add("$ExtStereotype", new_class_method_stereotype);
				//create element template for operation
				Entity elementTemplate = parent.getModel().createEntityTemplate();
				elementTemplate.setObjectPropertyValue("ElementProperties", elementProperties);
				//create operation
				myElement = XMIImportUtils.createChildThrow(OPERATION, elementTemplate, hostElement);
			}
			else
			{
				myElement = XMIImportUtils.createChildThrow(OPERATION, null, hostElement);
			}
			if (myElement != null)
                Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully: " + myElement);
			else
			{
				Diagnostic.print("Failed to create RwiElement");
				// A null from createChildThrow is turned into an XMIException, so callers get
				// either a created entity or an exception.
				throw new XMIException("xmi.import.error.cannot.create", OPERATION);
			}
			return  myElement;
		}
		
		public virtual Entity createRwiElementCS(Entity parent, System.String pattern)
		{
			// Returns null, not the existing element, when an entity was already created for this
			// operation.
			if (myElement != null)
				return null;
			
			Entity hostElement = parent;
			String hostName = parent.getPropertyValue(XMIPropertySet.NAME);
			String beanName = parent.getPropertyValue("originalName");
			if (hostElement.isDeleted())
			{
				//this should never happen
				System.Console.Out.WriteLine("Class deleted !!!");
			}
			
			//if hostClass == createdClass Method created with ClassName is constructor.
			System.String new_class_method_stereotype = null;
			if (myOperationName.Equals(hostName) || myOperationName.Equals(beanName) || myOperationName.Equals("New"))
			{
				new_class_method_stereotype = "constructor";
				// The first time a constructor name is met while the class is still xmi:operation,
				// only the class is switched and null is returned; a later call sees
				// xmi:constructor and goes on to create the constructor.
				if ("xmi:operation".Equals(myRegClass))
				{
                    myRegClass = "xmi:constructor";
					return null;//!!! Fix for JBuilder import
				}
			}
			else if (myOperationName.Equals('~' + hostName) || myOperationName.Equals('~' + beanName))
			{
				new_class_method_stereotype = "destructor";
			}
			//Create with special owner element properties
			if (new_class_method_stereotype != null)
			{
				Diagnostic.print("Creating " + new_class_method_stereotype);
				//create element properties
				Hashtable elementProperties = new Hashtable();
				elementProperties.Add("$ExtStereotype", new_class_method_stereotype);
				//create element template for operation
				Entity elementTemplate = parent.getModel().createEntityTemplate();
				elementTemplate.setObjectPropertyValue("ElementProperties", elementProperties);
				//create operation
				myElement = XMIImportUtils.createChildThrow(OPERATION, elementTemplate, hostElement);
			}
			else
			{
				myElement = XMIImportUtils.createChildThrow(OPERATION, null, hostElement);
			}
			if (myElement != null)
                Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully");
			else
			{
				Diagnostic.print("Failed to create RwiElement");
				throw new XMIException("xmi.import.error.cannot.create", OPERATION);
			}
			return  myElement;
		}
		
		public virtual Entity createRwiElementVB(Entity parent, System.String pattern)
		{
			// A second call returns the entity already created instead of creating another.
			if (myElement != null)
				return myElement;

            if ("S.339".Equals(myID))
                myID = "S.339";
			
			Entity hostElement = parent;
			String hostName = parent.getPropertyValue(XMIPropertySet.NAME);
			String beanName = parent.getPropertyValue("originalName");
			if (hostElement.isDeleted())
			{
				//this should never happen
				System.Console.Out.WriteLine("Class deleted !!!");
			}
			
			//if hostClass == createdClass Method created with ClassName is constructor.
			System.String new_class_method_stereotype = null;
			// Only constructors are detected here; a tilde-prefixed name is created as an ordinary
			// operation.
			if (myOperationName.Equals(hostName) || myOperationName.Equals(beanName) || myOperationName.Equals("New"))
			{
				new_class_method_stereotype = "constructor";
				if ("xmi:operation".Equals(myRegClass))
				{
                    myRegClass = "xmi:constructor";
					return null;//!!! Fix for JBuilder import
				}
			}
			
			//Create with special owner element properties
			if (new_class_method_stereotype != null)
			{
				Diagnostic.print("Creating " + new_class_method_stereotype);
				//create element properties
				Hashtable elementProperties = new Hashtable();
				elementProperties.Add("$ExtStereotype", new_class_method_stereotype);
				//create element template for operation
				Entity elementTemplate = parent.getModel().createEntityTemplate();
				elementTemplate.setObjectPropertyValue("ElementProperties", elementProperties);
				//create operation
				myElement = XMIImportUtils.createChildThrow(OPERATION, elementTemplate, hostElement);
			}
			else
			{
				Entity elementTemplate = null;
				// A non-constructor is flagged IS_SUBROUTINE when isSubroutine finds no usable
				// return type or a void one.
				if (isSubroutine(parent))
				{
					Hashtable elementProperties = new Hashtable();
					elementProperties.Add(XMIPropertySet.IS_SUBROUTINE, BooleanUtil.toPropertyValue(true));
					elementTemplate = parent.getModel().createEntityTemplate();
					elementTemplate.setObjectPropertyValue("ElementProperties", elementProperties);
				}
				myElement = XMIImportUtils.createChildThrow(OPERATION, elementTemplate, hostElement);
			}
			if (myElement != null)
                Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully");
			else
			{
				Diagnostic.print("Failed to create RwiElement");
				throw new XMIException("xmi.import.error.cannot.create", OPERATION);
			}
			return  myElement;
		}
		
		public virtual Entity createRwiElementDelphi(Entity parent, System.String pattern)
		{
			// Follows the same path as the VB variant: existing entity returned, constructor
			// switch, subroutine flag for ordinary operations.
			if (myElement != null)
				return myElement;
			
			Entity hostElement = parent;
			String hostName = parent.getPropertyValue(XMIPropertySet.NAME);
			String beanName = parent.getPropertyValue("originalName");
			if (hostElement.isDeleted())
			{
				//this should never happen
				System.Console.Out.WriteLine("Class deleted !!!");
			}
			
			//if hostClass == createdClass Method created with ClassName is constructor.
			System.String new_class_method_stereotype = null;
			if (myOperationName.Equals(hostName) || myOperationName.Equals(beanName) || myOperationName.Equals("New"))
			{
				new_class_method_stereotype = "constructor";
				if ("xmi:operation".Equals(myRegClass))
				{
                    myRegClass = "xmi:constructor";
					return null;//!!! Fix for JBuilder import
				}
			}
			
			//Create with special owner element properties
			if (new_class_method_stereotype != null)
			{
				Diagnostic.print("Creating " + new_class_method_stereotype);
				//create element properties
				Hashtable elementProperties = new Hashtable();
				elementProperties.Add("$ExtStereotype", new_class_method_stereotype);
				//create element template for operation
				Entity elementTemplate = parent.getModel().createEntityTemplate();
				elementTemplate.setObjectPropertyValue("ElementProperties", elementProperties);
				//create operation
				myElement = XMIImportUtils.createChildThrow(OPERATION, elementTemplate, hostElement);
			}
			else
			{
				Entity elementTemplate = null;
				if (isSubroutine(parent))
				{
					Hashtable elementProperties = new Hashtable();
					elementProperties.Add(XMIPropertySet.IS_SUBROUTINE, BooleanUtil.toPropertyValue(true));
					elementTemplate = parent.getModel().createEntityTemplate();
					elementTemplate.setObjectPropertyValue("ElementProperties", elementProperties);
				}
				myElement = XMIImportUtils.createChildThrow(OPERATION, elementTemplate, hostElement);
			}
			if (myElement != null)
                Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully");
			else
			{
				Diagnostic.print("Failed to create RwiElement");
				throw new XMIException("xmi.import.error.cannot.create", OPERATION);
			}
			return  myElement;
		}
		
		public virtual Entity createRwiElementCpp(Entity parent, System.String pattern)
		{
			// Follows the same path as the C# variant, including destructor detection, but returns
			// the existing entity rather than null when one is already present.
			if (myElement != null)
				return myElement;
			
			Entity hostElement = parent;
			String hostName = parent.getPropertyValue(XMIPropertySet.NAME);
			String beanName = parent.getPropertyValue("originalName");
			if (hostElement.isDeleted())
			{
				//this should never happen
				System.Console.Out.WriteLine("Class deleted !!!");
			}
			
			//if hostClass == createdClass Method created with ClassName is constructor.
			System.String new_class_method_stereotype = null;
			if (myOperationName.Equals(hostName) || myOperationName.Equals(beanName) || myOperationName.Equals("New"))
			{
				new_class_method_stereotype = "constructor";
				if ("xmi:operation".Equals(myRegClass))
				{
                    myRegClass = "xmi:constructor";
					return null;//!!! Fix for JBuilder import
				}
			}
			else if (myOperationName.Equals('~' + hostName) || myOperationName.Equals('~' + beanName))
			{
				new_class_method_stereotype = "destructor";
			}
			//Create with special owner element properties
			if (new_class_method_stereotype != null)
			{
				Diagnostic.print("Creating " + new_class_method_stereotype);
				//create element properties
				Hashtable elementProperties = new Hashtable();
				elementProperties.Add("$ExtStereotype", new_class_method_stereotype);
				//create element template for operation
				Entity elementTemplate = parent.getModel().createEntityTemplate();
				elementTemplate.setObjectPropertyValue("ElementProperties", elementProperties);
				//create operation
				myElement = XMIImportUtils.createChildThrow(OPERATION, elementTemplate, hostElement);
			}
			else
			{
				myElement = XMIImportUtils.createChildThrow(OPERATION, null, hostElement);
			}
			if (myElement != null)
                Diagnostic.print(myElement.getUniqueName().getMetaclass() + " '" + myElement.getPropertyValue(XMIPropertySet.NAME) + "' created successfully");
			else
			{
				Diagnostic.print("Failed to create RwiElement");
				throw new XMIException("xmi.import.error.cannot.create", OPERATION);
			}
			return  myElement;
		}

		/// <summary>Set properties </summary>
		public override void  setEntityProperties()
		{
			
			// handle ownerScope
			System.String ownerScope = getAttributeValue("ownerScope");
			if (ownerScope != null)
			{
				setOwnerScope(ownerScope);
			}
			
			// handle isAbstract
			System.String isAbstract = getAttributeValue("isAbstract");
			if (isAbstract != null)
			{
				XMIAbstractElement.setAbstract(myElement, isAbstract);
			}
			
			// handle visibility
			System.String visibility = getAttributeValue("visibility");
			if (visibility != null)
			{
				XMIAbstractElement.setVisibility(myElement, visibility);
			}
			
			System.String specification = getAttributeValue("specification");
			if (specification != null)
			{
				// The specification attribute is stored under SEMANTICS, the same property
				// writeXMI11Element reads when exporting.
				setPropertySilent(XMIPropertySet.SEMANTICS, specification);
			}
		}
		
		private void  InitBlock()
		{
			myRegClass = "xmi:operation";
		}
		
		/// <summary>
		/// The base class handles the attributes first; only the name is additionally kept here,
		/// and a missing name leaves any earlier value unchanged.
		/// </summary>
		public override void  setProperties(System.Collections.Hashtable attributes)
		{
			base.setProperties(attributes);
			
			System.String name = (System.String) attributes["name"];
			if (name != null)
			{
				myOperationName = name;
			}
		}
		
		/// <summary>
		/// Returns true when the return type id is null or empty, when it resolves to no data type,
		/// or when the data type is void in any letter case: "Void" gives true, "Integer" gives
		/// false.
		/// </summary>
		private bool isSubroutine(Entity anchor)
		{
			if (retTypeXMIID == null || retTypeXMIID.Length == 0)
				return true;
			
			System.String datatype = XMIImportUtils.getDataType(retTypeXMIID, anchor);
			if (datatype == null || datatype.Length == 0)
				return true;
			
			// Both sides are upper-cased before comparing, so void, Void and VOID all match.
			bool voidDatatype = "void".ToUpper().Equals(datatype.ToUpper());
			return voidDatatype;
		}
		
		public virtual void  setReturnTypeID(System.String returnTypeID)
		{
			this.retTypeXMIID = returnTypeID;
		}
		
		public virtual System.String getOperationName()
		{
			return myOperationName;
		}
	}
}
