/*
 * XML node named Use that holds two string attributes, element and type. The getters wrap the
 * attribute text in a fresh XSString, and the setters store asString(), so they fail on a null
 * value.
 */
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using Elrevia.Together.XMLExport.Schema.Dom;

namespace Elrevia.Together.XMLExport.Schema
{
	public class Use : XMLNode
	{
		public Use() : base("Use") {}

		public XSString getElement()
		{
			return new XSString(getAttribute("element"));
		}

		public void setElement(XSString value)
		{
			setAttribute("element", value.asString());
		}

		public XSString getType()
		{
			return new XSString(getAttribute("type"));
		}

		public void setType(XSString value)
		{
			setAttribute("type", value.asString());
		}
	}
}
