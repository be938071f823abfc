using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.Types;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    /// <summary>
    /// A relationship between model elements. metaclass gives its kind, and targetName and idref
    /// identify the other end.
    /// </summary>
    public class Link : Elrevia.Together.XMLExport.Schema.XMLEntity
    {
        public Link() : this("Link")
        {
        }
        public Link(System.String elementName) : base(elementName)
        {
        }
        public Link(System.String ns, System.String elementName) : base(ns, elementName)
        {
        }
        /**
     * Gets the value of <code>metaclass</code> attribute of Link
     */
        public LinkMetaclass getMetaclass()
        {
            return new LinkMetaclass(getAttribute("metaclass"));
        }

        /**
     * Setter for <code>metaclass</code> attribute of Link
     */
        public void setMetaclass(LinkMetaclass value)
        {
            setAttribute("metaclass", value.asString());
        }

        /**
     * Gets the value of <code>targetName</code> attribute of Link
     */
        public XSString getTargetName()
        {
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("targetName"));
        }

        /**
     * Setter for <code>targetName</code> attribute of Link
     */
        public void setTargetName(XSString value)
        {
            setAttribute("targetName", value.asString());
        }

        /**
     * Gets the value of <code>idref</code> attribute of Link
     */
        public XSString getIdref()
        {
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("idref"));
        }

        /**
     * Setter for <code>idref</code> attribute of Link
     */
        public void setIdref(XSString value)
        {
            // The value is converted once for tracing and again for the attribute. Both
            // conversions read the same XSString.
            System.String strIdRef = value.asString();

            // Logs every idref assignment, so exports with many links produce one trace line each.
            Tracer.info("Link, setting idref '" + strIdRef + "'", this);

            setAttribute("idref", value.asString());
        }
        public override void addProperty(Property element)
        {
            // Properties are appended after any existing children.
            addElement(element);
        }
    }
}
