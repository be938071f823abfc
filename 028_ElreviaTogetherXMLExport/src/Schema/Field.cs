using Elrevia.Together.XMLExport.Schema.Types;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    /// <summary>
    /// A typed member of a classifier. Its element name tells the member kind (Field, Port, Part,
    /// Coll or Slot), and the remaining attributes are shared.
    /// </summary>
    public class Field : TypedElement
    {
        /// <summary>
        /// These are XML element names passed to the constructor, not attribute values.
        /// </summary>
        public static readonly System.String FIELD = "Field";
        public static readonly System.String PORT = "Port";
        public static readonly System.String PART = "Part";
        public static readonly System.String COLL = "Coll";
        public static readonly System.String SLOT = "Slot";

        public Field() : base(FIELD)
        {
        }
        public Field(System.String elementName) : base(elementName)
        {
        }
        public Field(System.String ns, System.String elementName) : base(ns, elementName)
        {
        }
        /// <summary>
        /// Properties are appended at the end of the child list, with no ordering against other
        /// children.
        /// </summary>
        public override void addProperty(Property element)
        {
            addElement(element);
        }
        /**
     * Gets the value of <code>visibility</code> attribute of Field
     */
        public Elrevia.Together.XMLExport.Schema.Types.Visibility getVisibility()
        {
            return new Elrevia.Together.XMLExport.Schema.Types.Visibility(getAttribute("visibility"));
        }

        /**
     * Setter for <code>visibility</code> attribute of Field
     */
        public void setVisibility(Elrevia.Together.XMLExport.Schema.Types.Visibility value)
        {
            setAttribute("visibility", value.asString());
        }

        /**
     * Gets the value of <code>isProperty</code> attribute of Field
     */
        public XSBoolean isProperty()
        {
            return new XSBoolean(getAttribute("isProperty"));
        }

        /**
     * Setter for <code>isProperty</code> attribute of Field
     */
        public void setIsProperty(XSBoolean value)
        {
            setAttribute("isProperty", value.asString());
        }

        /**
     * Gets the value of <code>isEvent</code> attribute of Field
     */
        public XSBoolean isEvent()
        {
            return new XSBoolean(getAttribute("isEvent"));
        }

        /**
     * Setter for <code>isEvent</code> attribute of Field
     */
        public void setIsEvent(XSBoolean value)
        {
            setAttribute("isEvent", value.asString());
        }

        /**
     * Setter for <code>fieldType</code> attribute of Field
     */
        public void setFieldType(XSString value)
        {
            // fieldType has a setter only. Nothing in this class reads it back.
            setAttribute("fieldType", value.asString());
        }

    }

}
