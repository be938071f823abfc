using System;
using System.Collections;
using Elrevia.Together.XMIExchange.util;
using OpenAPIElement = Elrevia.Together.OpenAPI3.Model.Elements.Element;
using OpenAPIEntity = Elrevia.Together.OpenAPI3.Model.Elements.Entity;
using OpenAPIPropertyMap = Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;

namespace Elrevia.Together.XMIExchange.elements
{
	/// <summary>
	/// Title:        XMIExpression
	/// Description:  Representation of a UML Expression
	/// </summary>
	public class XMIExpression : XMIAbstractElement
	{
		// constants
		public const string EXPRESSION = "Expression";
		public const string ITERATIONEXPRESSION = "IterationExpression";
		public const string OBJECTSETEXPRESSION = "ObjectSetExpression";
		public const string ACTIONEXPRESSION = "ActionExpression";
		public const string ARGLISTSEXPRESSION = "ArgListsExpression";
		public const string BOOLEANEXPRESSION = "BooleanExpression";
		public const string LANGUAGE = "language";
		public const string BODY = "body";
		// members
		private string myLanguage;  // attribute
		private string myBody;     // attribute
		private bool myQuotes = false;

		/// <summary>
		/// Tell what element of XMI this element represents.
		/// </summary>
		/// <returns>string representing the XMI element</returns>
		public override string getRegClass()
		{
			return "xmi:expression";
		}

		/// <summary>
		/// Default constructor
		/// </summary>
		/// <param name="name">string</param>
		public XMIExpression(string name)
		{
			myName = name;
		}
		/// <summary>
		/// Constructor used by XMI11Export
		/// </summary>
		/// <param name="writer">XMLWriter</param>
		/// <param name="value">string</param>
		public XMIExpression(XMLWriter writer, string value) : base(writer)
		{
			// No type is passed, so the element name falls back to Expression.
			init( null, value, null);
		}
		/// <summary>
		/// Constructor used by XMI11Export
		/// </summary>
		/// <param name="writer">XMLWriter</param>
		/// <param name="value">string</param>
		/// <param name="lang">string</param>
		public XMIExpression(XMLWriter writer, string value, string lang) : base(writer)
		{
			init( null, value, lang );
		}
		public XMIExpression(XMLWriter writer, string value, string lang, bool quotes) : base(writer)
		{
			// This must be set before init, because init reads myQuotes to decide whether to wrap
			// the body.
			myQuotes = quotes;
			init(null, value, lang);
		}
		/// <summary>
		/// Constructor used by XMI11Export
		/// </summary>
		/// <param name="writer">XMLWriter</param>
		/// <param name="type">string</param>
		/// <param name="value">string</param>
		/// <param name="lang">string</param>
		public XMIExpression(XMLWriter writer, string type, string value, string lang) : base(writer)
		{
			init( type, value, lang );
		}

		/// <summary>
		/// Write this element in XMI 1.1 format as follows:
		/// &lt;UML:Expression xmi.id="00114131-0000-0000-C000-000000000046" language="means for reading it" body="the string of the expression" bodyExpression="reference to another expression"/&gt;
		/// </summary>
		public override void writeXMI11Element()
		{
			myWriter.writeStartTag( "UML", myName );
			// Language is written even when empty, because init turns a null language into an
			// empty string.
			myWriter.writeAttribute(LANGUAGE, myLanguage, true );
			myWriter.writeAttribute(BODY, myBody );
			// Expressions are always written as self-closing tags, with no child elements.
			myWriter.writeCloseBrasket(true);
		}

		/// <summary>
		/// This method is called to interpret the tag "Attribute.initialValue"
		/// The object returned by rwi2XMI() MAY BE an Object, even if type is null (In such a case, namespace is needed to disambiguate) Ex: "Expression"
		/// </summary>
		public virtual OpenAPIEntity processRwiElement(OpenAPIEntity element, string parentTag)
		{
			try
			{
				// A null entity is returned as it is, before the namespace lookups.
				if (element == null)
					return element;

				// For now, this handles "Attribute.initialValue".
				string sourceURI = XMI11Import.getUMLNamespace();
				string namespaceURI = XMI11Import.getNamespace(parentTag);
				string localName = XMI11Import.getLocalName(parentTag);

				Diagnostic.print("Namespace = " + namespaceURI + " localName = " + localName);
				// Only a parent tag in the UML namespace with local name Attribute.initialValue
				// changes the entity; any other parent returns it unchanged.
				if (sourceURI.Equals( namespaceURI ))
				{
					Diagnostic.print("Namespace complied");

					if ("Attribute.initialValue".Equals(localName))
					{
						Diagnostic.print("Setting property");
						// The expression body, including any added quotes, becomes the attribute's
						// initial value.
						XMIImportUtils.setPropertySilent(element, XMIPropertySet.INITIAL_VALUE, myBody);
					}
				}
				return element;
			}
			catch (Exception e)
			{
				Diagnostic.printError(e);
				// The error text reads the entity's metaclass and name, so an entity that cannot
				// be cast to Element or PropertyMap fails here as well.
				throw new XMIException("xmi.import.error.unknown.in", element.getUniqueName().getMetaclass() + " " + element.getPropertyValue(XMIPropertySet.NAME));
			}
		}
		public virtual string getType()
		{
			return myName;
		}
		public virtual string getLanguage()
		{
			return myLanguage;
		}
		public virtual string getBody()
		{
			return myBody;
		}
		public virtual void setLanguage(string lang)
		{
			myLanguage = lang;
		}
		public virtual void setBody(string value)
		{
			myBody = value;
		}
		/// <summary>
		/// Read from attributes hash table
		/// </summary>
		/// <param name="attributes">Hashtable</param>
		public override void setProperties(Hashtable attributes)
		{
			base.setProperties (attributes);
			string value = (string)attributes[LANGUAGE];
			if (value != null)
				myLanguage = value;
			value = (string)attributes[BODY];
			if (value != null)
				myBody = value;
		}

		/// <summary>
		/// Initialise all members used
		/// </summary>
		private void init(string type, string value, string lang)
		{
			// First do the name
			if (ITERATIONEXPRESSION.Equals(type) ||
				BOOLEANEXPRESSION.Equals(type) ||
				OBJECTSETEXPRESSION.Equals(type) ||
				ACTIONEXPRESSION.Equals(type) ||
				ARGLISTSEXPRESSION.Equals(type) ||
				EXPRESSION.Equals(type)
				)
				myName = type;
			else myName = EXPRESSION;
			// Now do the body attribute
			if (value == null)
				myBody = "";
			else
			{
				// Body example: value abc with quotes on is stored as "abc", quote marks included;
				// a null value gives an empty body that is never wrapped.
				myBody = value;
				if (myQuotes == true) // wrap quotes around body expression
					myBody = "\"" + myBody + "\"";
			}
			// Now do the language attribute
			if (lang == null)
				myLanguage = "";
			else
				myLanguage = lang;
		}
	}
}
