/*
 * TemplateInstantiation keeps the reference to its template in the idref attribute and holds
 * TemplateInstantiationParameter children, which are read, counted and removed by index among
 * children of that name.
 */
using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    public class TemplateInstantiation : XMLNode
    {
        public TemplateInstantiation() : base("TemplateInstantiation")
        {
        }
        /// <summary>
        /// Parameters go through addElement with no anchor name, unlike the anchored adds in
        /// Package and TemplateParameter.
        /// </summary>
        public void addParameter(Elrevia.Together.XMLExport.Schema.TemplateInstantiationParameter param)
        {
            addElement(param);
        }
        public Elrevia.Together.XMLExport.Schema.TemplateInstantiationParameter getParameterAt(System.Int32 idx)
        {
            return (Elrevia.Together.XMLExport.Schema.TemplateInstantiationParameter)getElementAt(typeof(Elrevia.Together.XMLExport.Schema.TemplateInstantiationParameter), null, "TemplateInstantiationParameter", idx);
        }
        public System.Int32 getParametersCount()
        {
            return getElementsCount(null, "TemplateInstantiationParameter");
        }
        public System.Int32 getMaxParametersCount()
        {
            return System.Int32.MaxValue;
        }
        public void removeParameterAt(System.Int32 idx)
        {
            removeElementAt(null, "TemplateInstantiationParameter", idx);
        }

        public void setInstantiatedTemplate(XSString refId)
        {
            // Uses the setAttribute overload with a null first argument, and
            // getInstantiatedTemplate reads through the matching getAttribute overload, so both
            // address the same idref attribute.
            setAttribute(null, "idref", refId.asString());
        }


        public XSString getInstantiatedTemplate()
        {
            return new XSString(getAttribute(null, "idref"));
        }


    }

}
