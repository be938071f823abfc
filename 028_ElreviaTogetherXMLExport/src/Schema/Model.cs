/*
 * Model is a Package whose default element name is "Model" and adds one string attribute,
 * language. All of its child handling (sub-packages, classifiers, design elements, diagrams,
 * instantiations) comes from the Package base.
 */
using Elrevia.Together.XMLExport.Schema.Dom;
using Elrevia.Together.XMLExport.Schema.BaseTypes;
namespace Elrevia.Together.XMLExport.Schema
{
    public class Model : Package
    {
        /// <summary>
        /// Chains to the one-argument constructor so the element is named "Model" rather than
        /// Package's default name.
        /// </summary>
        public Model() : this("Model")
        {
        }
        public Model(System.String elementName) : base(elementName)
        {
        }
        public Model(System.String ns, System.String elementName) : base(ns, elementName)
        {
        }
        /**
     * Gets the value of <code>language</code> attribute of Model
     */
        public XSString getLanguage()
        {
            return new Elrevia.Together.XMLExport.Schema.BaseTypes.XSString(getAttribute("language"));
        }

        /**
     * Setter for <code>language</code> attribute of Model
     */
        public void setLanguage(XSString value)
        {
            setAttribute("language", value.asString());
        }

    }

}
