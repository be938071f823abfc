using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.Types;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    /// <summary>
    /// An operation. Parameters come before Property children, and the return type is a single
    /// TypedElement child.
    /// </summary>
    public class Method : Elrevia.Together.XMLExport.Schema.XMLEntity
    {
        public Method() : this("Method")
        {
        }
        public Method(System.String elementName) : base(elementName)
        {
        }
        public Method(System.String ns, System.String elementName) : base(ns, elementName)
        {
        }
        /**
     * Gets the value of <code>name</code> attribute of Method
     */
        public XSString getName()
        {
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("name"));
        }

        /**
     * Setter for <code>name</code> attribute of Method
     */
        public void setName(XSString value)
        {
            setAttribute("name", value.asString());
        }

        /**
     * Gets the value of <code>isConstructor</code> attribute of Method
     */
        public XSBoolean getIsConstructor()
        {
            return new XSBoolean(getAttribute("isConstructor"));
        }

        /**
     * Setter for <code>isConstructor</code> attribute of Method
     */
        public void setIsConstructor(XSBoolean value)
        {
            setAttribute("isConstructor", value.asString());
        }

        /**
     * Gets the value of <code>isIndexer</code> attribute of Method
     */
        public XSBoolean getIsIndexer()
        {
            return new XSBoolean(getAttribute("isIndexer"));
        }

        /**
     * Setter for <code>isIndexer</code> attribute of Method
     */
        public void setIsIndexer(XSBoolean value)
        {
            setAttribute("isIndexer", value.asString());
        }

        /**
     * Gets the value of <code>isOperator</code> attribute of Method
     */
        public XSBoolean getIsOperator()
        {
            return new XSBoolean(getAttribute("isOperator"));
        }

        /**
     * Setter for <code>isOperator</code> attribute of Method
     */
        public void setIsOperator(XSBoolean value)
        {
            setAttribute("isOperator", value.asString());
        }

        /**
     * Setter for <code>isSubroutine</code> attribute of Method
     */
        public void setIsSubroutine(XSBoolean value)
        {
            setAttribute("isSubroutine", value.asString());
        }

        public override void addProperty(Property element)
        {
            addElement(element);
        }
        public TypedElement getParameterAt(int index)
        {
            return (Elrevia.Together.XMLExport.Schema.TypedElement)getElementAt(typeof(Elrevia.Together.XMLExport.Schema.TypedElement), null, "Parameter", index);
        }
        /**
     * Returns the count of <code>Parameter</code> element
     */
        public int getParameterCount()
        {
            return getElementsCount(null, "Parameter");
        }

        /**
     * Add <code>Parameter</code> element
     */
        public void addParameter(TypedElement element)
        {
            // Inserts ahead of the first Property child, so parameters stay before properties
            // whatever the call order.
            addElementBefore(element, null, "Property");
        }

        /**
     * Remove <code>Parameter</code> element at <code>index</code>
     */
        public void removeParameterAt(int index)
        {
            // Parameter indexes count only "Parameter" children, not all children.
            removeElementAt(null, "Parameter", index);
        }

        /**
     *    @return the maximum occurrence of <code>Parameter</code> element
     */
        public int getMaximumParameterCount()
        {
            // There is no upper limit: the schema allows any number of parameters.
            return System.Int32.MaxValue;
        }

        /**
     * Returns <code>ReturnType</code> element
     */
        public TypedElement getReturnType()
        {
            // Looks the child up by the "ReturnType" element name and type. The element passed to
            // setReturnType must therefore be named "ReturnType" to be found again.
            return (Elrevia.Together.XMLExport.Schema.TypedElement)getElement(typeof(Elrevia.Together.XMLExport.Schema.TypedElement), null, "ReturnType");
        }

        /**
     * Initialize/replace <code>returnType</code> element with <code>typeElement</code>
     */
        public void setReturnType(Elrevia.Together.XMLExport.Schema.TypedElement element, System.String value)
        {
            // Replaces any existing child of the same name rather than adding a second one.
            setElement(element, value);
        }

        public void setReturnType(Elrevia.Together.XMLExport.Schema.TypedElement element)
        {
            setElement(element, null);
        }

        /**
     * Gets the value of <code>visibility</code> attribute of Method
     */
        public Visibility getVisibility()
        {
            return new Elrevia.Together.XMLExport.Schema.Types.Visibility(getAttribute("visibility"));
        }

        /**
     * Setter for <code>visibility</code> attribute of Method
     */
        public void setVisibility(Visibility value)
        {
            setAttribute("visibility", value.asString());
        }
    }
}
