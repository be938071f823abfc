using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    /// <summary>
    /// A link from a model element to another element or to an external path. The element name is
    /// always "Hyperlink".
    /// </summary>
    public class Hyperlink : XMLNode
    {
        public Hyperlink() : base("Hyperlink")
        {
        }
        /**
     * Gets the value of <code>element</code> attribute of Hyperlink
     */
        public XSString getElement()
        {
            return new XSString(getAttribute("element"));
        }

        /**
     * Setter for <code>element</code> attribute of Hyperlink
     */
        public void setElement(XSString value)
        {
            // element and externalPath are independent attributes. Neither setter clears the
            // other.
            setAttribute("element", value.asString());
        }

        /**
     * Gets the value of <code>externalPath</code> attribute of Hyperlink
     */
        public XSString getExternalPath()
        {
            return new XSString(getAttribute("externalPath"));
        }

        /**
     * Setter for <code>externalPath</code> attribute of Hyperlink
     */
        public void setExternalPath(XSString value)
        {
            setAttribute("externalPath", value.asString());
        }
    }
}
