using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.Types;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    /// <summary>
    /// A supertype relation. The element name tells whether it is an extends or an implements link,
    /// and idref or refFN point at the target.
    /// </summary>
    public class Generalization : XMLNode
    {
        public static readonly System.String EXTENDS = "Extends";
        public static readonly System.String IMPLEMENTS = "Implements";

        /// <summary>
        /// The parameterless form always produces an "Extends" element. Use the string constructor
        /// with IMPLEMENTS for interfaces.
        /// </summary>
        public Generalization() : this(EXTENDS)
        {
        }
        public Generalization(System.String elementName) : base(elementName)
        {
        }
        public Generalization(System.String ns, System.String elementName) : base(ns, elementName)
        {
        }
        /**
     * Gets the value of <code>idref</code> attribute of Generalization
     */
        public XSString getIdref()
        {
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("idref"));
        }

        /**
     * Setter for <code>idref</code> attribute of Generalization
     */
        public void setIdref(Elrevia.Together.XMLExport.Schema.BaseTypes.XSString value)
        {
            setAttribute("idref", value.asString());
        }

        /**
     * Gets the value of <code>refFN</code> attribute of Generalization
     */
        public XSString getFNref()
        {
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("refFN"));
        }

        /**
     * Setter for <code>refFN</code> attribute of Generalization
     */
        public void setFNref(Elrevia.Together.XMLExport.Schema.BaseTypes.XSString value)
        {
            setAttribute("refFN", value.asString());
        }

        /**
     * Gets the value of <code>indirectly</code> attribute of Generalization
     */
        public XSBoolean getIndirectly()
        {
            return new XSBoolean(getAttribute("indirectly"));
        }

        /**
     * Setter for <code>indirectly</code> attribute of Generalization
     */
        public void setIndirectly(XSBoolean value)
        {
            setAttribute("indirectly", value.asString());
        }

        /**
     * Setter for <code>doom</code> attribute of Generalization
     */
        public void setDoom(XSBoolean value)
        {
            // doom is write-only here. No getter exists in this class.
            setAttribute("doom", value.asString());
        }

        /**
     * Gets the value of <code>visibility</code> attribute of Generalization
     */
        public XSString getVisibility()
        {
            // Unlike Field and Method, visibility here is a plain XSString, not the Visibility
            // type.
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("visibility"));
        }

        /**
     * Setter for <code>visibility</code> attribute of Generalization
     */
        public void setVisibility(XSString value)
        {
            setAttribute("visibility", value.asString());
        }
    }
}
