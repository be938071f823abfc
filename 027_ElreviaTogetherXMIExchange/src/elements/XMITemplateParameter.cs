/*
 * Models a UML TemplateParameter that links a template, a parameter and an optional default
 * element by their ids, for writing XMI 1.1 and for filling from parsed attributes. The three-id
 * constructor stores the ids and then takes an element id from XMI11Export. writeXMI11Element
 * emits a single UML:TemplateParameter tag. setProperties reads the same attribute names back, and
 * routes an xmi.idref by the allowed flags, so those flags must be set before it is called.
 */
namespace Elrevia.Together.XMIExchange.elements
{
	using System;
	using System.Collections;

	using Elrevia.Together.OpenAPI3.Model;
    using Elrevia.Together.OpenAPI3.Model.Elements;

	using Elrevia.Together.XMIExchange;
	using Elrevia.Together.XMIExchange.util;

	/// <summary>Represents XMI 1.1 element TemplateParameter.
	/// </summary>
	public class XMITemplateParameter : XMIElementImpl
	{
		public const String TEMPLATEPARAMETER = "TemplateParameter";
		public const String PARAMETER_TEMPLATE = TEMPLATEPARAMETER + ".template";
		public const String PARAMETER_PARAMETER = TEMPLATEPARAMETER + ".parameter";
		public const String PARAMETER_DEFAULT = TEMPLATEPARAMETER + ".defaultElement";
		public const String TEMPLATE = "template";
		public const String PARAMETER = "parameter";
		public const String DEFAULT = "default";
		public const String MODELELEMENT2 = "modelElement2";

		private String myTemplate;
		private String myParameter;
		private String myDefault;
		/// <summary>
		/// Chosen by the caller to say which field the next xmi.idref fills; setProperties checks
		/// them in the order template, default, parameter.
		/// </summary>
		private bool myTemplateAllowed;
		private bool myDefaultAllowed;
		private bool myParameterAllowed;

		/// <summary>Export null</summary>
		public XMITemplateParameter() : base()
		{
			myName = TEMPLATEPARAMETER;
		}

		/// <summary>Export given element</summary>
		/// <param name="element">to be exported</param>
		public XMITemplateParameter(XMLWriter writer, Entity element)
			: base(writer, element)
		{
		}
		
		/// <summary>Export this relationship as relationship in model.</summary>
		public XMITemplateParameter(XMLWriter writer, String templateId, String paramId, String defaultId)
			: base(writer, null)
		{
			myTemplate = templateId;
			myParameter = paramId;
			myDefault = defaultId;
			// The id is requested after the fields are set, so XMI11Export.getElementID sees a
			// filled element.
			myID = XMI11Export.getElementID(this);
		}

		/// <summary> Return registration class for given element.
		/// </summary>
		public override String getRegClass()
		{
			return "xmi:template_parameter";
		}

		/// <summary> Write XMI 1.1 element TemplateParameter.
		/// </summary>
		public override void writeXMI11Element()
		{
			myWriter.writeStartTag("UML", TEMPLATEPARAMETER);
			myWriter.writeAttribute("xmi.id", myID);
			myWriter.writeAttribute(TEMPLATE, myTemplate);
			// Rose-specific output names the parameter attribute modelElement2 instead of
			// parameter; setProperties accepts either name.
			if (XMI11Export.isRoseSpecificExport())
			{
				myWriter.writeAttribute(MODELELEMENT2, myParameter);
			}
			else
			{
				myWriter.writeAttribute(PARAMETER, myParameter);
			}
			// The default element is optional, so the attribute is omitted when no id was given.
			if (myDefault != null)
			{
				myWriter.writeAttribute(DEFAULT, myDefault);
			}
			myWriter.writeCloseBrasket(true);
		}

		public override void setProperties(Hashtable attributes)
		{
			if (attributes.ContainsKey(TEMPLATE))
			{
				myTemplate = (string)attributes[TEMPLATE];
			}
			if (attributes.ContainsKey(PARAMETER))
			{
				myParameter = (string)attributes[PARAMETER];
			}
			// Checked after parameter, so if both attributes are present the modelElement2 value
			// wins.
			if (attributes.ContainsKey(MODELELEMENT2)) {
			   myParameter = (string)attributes[MODELELEMENT2];
			}
			if (attributes.ContainsKey(DEFAULT))
			{
				myDefault = (string)attributes[DEFAULT];
			}
			// With template and default both allowed, the idref goes to template only; with no
			// flag set it is ignored.
			if (attributes.ContainsKey("xmi.idref"))
			{
				if (myTemplateAllowed)
				{
					myTemplate = (string)attributes["xmi.idref"];
				}
				else if (myDefaultAllowed)
				{
					myDefault = (string)attributes["xmi.idref"];
				}
				else if (myParameterAllowed)
				{
					myParameter = (string)attributes["xmi.idref"];
				}
			}
		}

		/// <summary>
		/// Returns null until a constructor or setProperties has supplied the id.
		/// </summary>
		public virtual String getTemplateId(){
			return myTemplate;
		}

		public virtual String getParameterId(){
			return myParameter;
		}

		public virtual String getDefaultId(){
			return myDefault;
		}

        public virtual void setTemplateAllowed(bool val) {
            myTemplateAllowed = val;
		}

        public virtual void setDefaultAllowed(bool val) {
            myDefaultAllowed = val;
        }

        public virtual void setParameterAllowed(bool val) {
            myParameterAllowed = val;
        }
	}
}
