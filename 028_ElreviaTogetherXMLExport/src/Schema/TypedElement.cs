using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    /// <summary>
    /// Schema node for an element that carries a type, written by name or by reference, plus array
    /// and primitive flags. Only some attributes have getters here; the rest are write-only from
    /// this class.
    /// </summary>
    public class TypedElement : Elrevia.Together.XMLExport.Schema.XMLEntity
    {
        /// <summary>
        /// The default XML element name is "TypedElement". Subclasses and callers pass "Parameter"
        /// or "ReturnType" to reuse the same attribute set under another tag.
        /// </summary>
        public TypedElement() : base("TypedElement")
        {
        }
        public TypedElement(System.String elementName) : base(elementName)
        {
        }
        public TypedElement(System.String ns, System.String elementName) : base(ns, elementName)
        {
        }
        /**
     * Gets the value of <code>elementName</code> attribute of TypedElement
     */
        public XSString getElementName()
        {
            // The attribute value is wrapped as-is. An absent attribute yields whatever
            // getAttribute returns, not a default.
            return new XSString(getAttribute("elementName"));
        }

        /**
     * Setter for <code>elementName</code> attribute of TypedElement
     */
        public void setElementName(XSString value)
        {
            // Calls value.asString() directly, so a null XSString argument throws before anything
            // is written.
            setAttribute("elementName", value.asString());
        }

        /**
     * Gets the value of <code>type</code> attribute of TypedElement
     */
        public XSString getType()
        {
            return new XSString(getAttribute("type"));
        }

        /**
     * Setter for <code>type</code> attribute of TypedElement
     */
        public void setType(XSString value)
        {
            setAttribute("type", value.asString());
        }

        /**
     * Gets the value of <code>typeref</code> attribute of TypedElement
     */
        public XSString getTyperef()
        {
            // typeref holds a reference to a declared type, while type holds its written name.
            // Both may be set on one element.
            return new XSString(getAttribute("typeref"));
        }

        /**
     * Setter for <code>typeref</code> attribute of TypedElement
     */
        public void setTyperef(XSString value)
        {
            setAttribute("typeref", value.asString());
        }

        /**
     * Gets the value of <code>isArray</code> attribute of TypedElement
     */
        public XSBoolean getIsArray()
        {
            // Parsing into a boolean is left to XSBoolean. An absent attribute is not turned into
            // false here.
            return new XSBoolean(getAttribute("isArray"));
        }

        /**
     * Setter for <code>isArray</code> attribute of TypedElement
     */
        public void setIsArray(XSBoolean value)
        {
            setAttribute("isArray", value.asString());
        }

        /**
     * Gets the value of <code>isPrimitive</code> attribute of TypedElement
     */
        public XSBoolean getIsPrimitive()
        {
            return new XSBoolean(getAttribute("isPrimitive"));
        }

        /**
     * Setter for <code>isPrimitive</code> attribute of TypedElement
     */
        public void setIsPrimitive(XSBoolean value)
        {
            setAttribute("isPrimitive", value.asString());
        }

        /**
     * Gets the value of <code>systemType</code> attribute of TypedElement
     */
        public XSString getSystemType()
        {
            return new XSString(getAttribute("systemType"));
        }

        /**
     * Setter for <code>systemType</code> attribute of TypedElement
     */
        public void setSystemType(XSString value)
        {
            setAttribute("systemType", value.asString());
        }

        /**
     * Setter for <code>Multiplicity</code> attribute of TypedElement
     */
        public void setMultiplicity(XSString value)
        {
            // Multiplicity, Direction, DefaultValue and Modifiers use capitalised attribute names,
            // unlike the camel-case ones above. Readers must match the exact case.
            setAttribute("Multiplicity", value.asString());
        }

        /**
     * Setter for <code>Direction</code> attribute of TypedElement
     */
        public void setDirection(XSString value)
        {
            setAttribute("Direction", value.asString());
        }

        /**
     * Setter for <code>DefaultValue</code> attribute of TypedElement
     */
        public void setDefaultValue(XSString value)
        {
            setAttribute("DefaultValue", value.asString());
        }

        /**
     * Setter for <code>isOrdered</code> attribute of TypedElement
     */
        public void setIsOrdered(XSBoolean value)
        {
            setAttribute("isOrdered", value.asString());
        }

        /**
     * Setter for <code>Modifiers</code> attribute of TypedElement
     */
        public void setModifiers(XSString value)
        {
            setAttribute("Modifiers", value.asString());
        }

    }

}
