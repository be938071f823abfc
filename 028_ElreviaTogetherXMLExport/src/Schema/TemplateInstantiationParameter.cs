using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    /// <summary>
    /// One argument of a template instantiation. The type is written by name, by reference through
    /// typeref, or both.
    /// </summary>
    public class TemplateInstantiationParameter : XMLNode
    {
        public TemplateInstantiationParameter() : base("TemplateInstantiationParameter")
        {
        }
        /**
     * Gets the value of <code>paramName</code> attribute of TemplateInstantiationParameter
     */
        public XSString getParamName()
        {
            return new XSString(getAttribute("paramName"));
        }

        /**
     * Setter for <code>paramName</code> attribute of TemplateInstantiationParameter
     */
        public void setParamName(XSString value)
        {
            setAttribute("paramName", value.asString());
        }

        /**
     * Setter for <code>type</code> attribute of TemplateInstantiationParameter
     */
        public void setTypeName(XSString value)
        {
            // The method is named setTypeName but writes the plain "type" attribute.
            setAttribute("type", value.asString());
        }

        /**
     * Setter for <code>typeref</code> attribute of TemplateInstantiationParameter
     */
        public void setTypeRefElement(XSString id)
        {
            // The method is named setTypeRefElement but stores only the id string in "typeref",
            // not an element.
            setAttribute("typeref", id.asString());
        }


        /**
     * Gets the value of <code>type</code> attribute of TemplateInstantiationParameter
     */
        public XSString getTypeName()
        {
            return new XSString(getAttribute("type"));
        }

        /**
     * Gets the value of <code>typeref</code> attribute of TemplateInstantiationParameter
     */
        public XSString getTypeRefElement()
        {
            // Returns only what setTypeRefElement stored, the reference id.
            return new XSString(getAttribute("typeref"));
        }

    }

}
