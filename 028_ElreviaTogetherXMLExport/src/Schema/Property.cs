using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
using System;
namespace Elrevia.Together.XMLExport.Schema
{
    /// <summary>
    /// A named value attached to an entity. The text content holds the value, and idref may point
    /// at another element.
    /// </summary>
    public class Property : XMLNode
    {
        public Property() : base("Property")
        {
        }
        public Property(System.String elementName) : base(elementName)
        {
        }
        public Property(System.String ns, System.String elementName) : base(ns, elementName)
        {
        }
        /**
     * Gets the value of <code>name</code> attribute of Property
     */
        public XSString getName()
        {
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("name"));
        }

        /**
     * Setter for <code>name</code> attribute of Property
     */
        public void setName(XSString value)
        {
            setAttribute("name", value.asString());
        }
        /**
     * Gets the value of <code>idref</code> attribute of Property
     */
        public XSString getIdref()
        {
            return new XSString(getAttribute("idref"));
        }

        /**
     * Setter for <code>idref</code> attribute of Property
     */
        public void setIdref(XSString value)
        {
            setAttribute("idref", value.asString());
        }

        /**
     * Gets the string value (content of element)
     */
        public XSString getValue()
        {
            // Reads the node's text content, not an attribute.
            return new XSString(getDomNodeValue());
        }

        /**
     * Setter of character content
     */
        public void setValue(System.String value)
        {
            // For a "summary" property, one leading escape sequence is dropped so the text does
            // not open with a line break. For example, the input `\nText` becomes "Text".
            if(this.getName().getValue().Equals("summary") && value.StartsWith("\\n")){

                value = value.Substring(2);
            }
            // Every remaining literal backslash-n pair becomes the text "<br />". For example,
            // `a\nb` is stored as "a<br />b".
            setDomNodeValue(value.Replace("\\n", "<br />"));
        }
    }
}
