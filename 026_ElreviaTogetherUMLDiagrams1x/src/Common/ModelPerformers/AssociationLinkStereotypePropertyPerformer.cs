using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Diagram.Basics.Diagram.Shapes;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
    /// <summary>
    /// Performs get/set/canset/add/canadd operations to show/edit the stereotypes of an association link. 
    /// </summary>
    public class AssociationLinkStereotypePropertyPerformer : EntityStereotypePropertyPerformer
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AssociationLinkStereotypePropertyPerformer() : base()
        {
        }

        /// <summary>
        /// Gets the value of the property with the specified name of the specified element. The method 
        /// returns <tt>null</tt> if the specified element has no property with the specified name.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <returns>
        /// property value; for a communicate link without the special stereotype
        /// </returns>
        protected override string GetValue(Element element, string propName)
        {
            // On communicate links the special stereotype is hidden from the display.
            if (specialCase(element))
            {
                string[] stereotypeValues = InplaceUtils.GetMultiPropertyValues(ModelSearchHelper.GetEntity(element), propName);
                StringBuilder sb = new StringBuilder();
                foreach (string stereotypeValue in stereotypeValues)
                {
                    // Every copy of the special value is skipped, e.g. "communicate" and "x" shows
                    // as "x".
                    if (getSpecialStereotypeValue().Equals(stereotypeValue))
                    {
                        continue;
                    }
                    if (sb.Length > 0)
                    {
                        sb.Append(", ");
                    }
                    sb.Append(stereotypeValue);
                }
                // If the special stereotype is the only one, the text is empty.
                return sb.ToString();
            }
            // Other links use the base behaviour unchanged.
            return base.GetValue(element, propName);
        }

        /// <summary>
        /// Defines if the special case is valid. This case had to be handled always the stereotype
        /// is called over the model tree.
        /// </summary>
        /// <param name="element">Element</param>
        /// <returns>
        ///   <c>true</c> if [is communicate link] [the specified element]; otherwise, <c>false</c>.
        /// </returns>
        protected virtual bool specialCase(Element element)
        {
            // The special case applies only to communicate links.
            return ViewmapUtil.isCommunicateLink (ModelSearchHelper.GetEntity(element));
        }

        /// <summary>
        /// Returns the special stereotype value used for a communicate link.
        /// </summary>
        /// <returns>Special stereotype </returns>
        protected virtual string getSpecialStereotypeValue()
        {
            // Subclasses may override this to hide and re-add a different stereotype.
            return "communicate";
        }

        /// <summary>
        /// Transforms from display.
        /// </summary>
        /// <param name="element">Element</param>
        /// <param name="propValue">property value</param>
        /// <returns>The transformed string</returns>
        private string transformFromDisplay(Element element, string propValue)
        {
            // The reverse of GetValue: the hidden stereotype is added back before storing, so
            // edits cannot drop it.
            if (specialCase(element))
            {
                // transform the stereotype from multi to a single value string
                string[] stereotypeValues = InplaceUtils.SplitMultiValue(element, propValue, null);

                // check for the special stereotype
                if (System.Array.IndexOf(stereotypeValues, getSpecialStereotypeValue()) == -1)
                {
                    // since multi stereotypes are only assignable by possible interactions object, communicate is always replaced
                    return InplaceUtils.JoinMultiValue(new System.Collections.ArrayList(stereotypeValues){getSpecialStereotypeValue()}.ToArray(typeof(string)) as string[]);
                }
            }
            // Returned unchanged when it is not the special case or the special value is already
            // present.
            return propValue;
        }

        /// <summary>
        /// Checks if it is possible to set the property with the specified name and value to the specified element.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <param name="aTemplate">template. <tt>null</tt> allowed</param>
        /// <returns>
        /// Returns <tt>true</tt> if the property can be set, otherwise <tt>false</tt>.
        /// </returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element aTemplate)
        {
            // The check runs on the transformed value, the same one SetValue would store.
            return base.CanSetValue(element, propName, transformFromDisplay(element, propValue), aTemplate);
        }

        /// <summary>
        /// Sets the value for the property with the specified name of the specified element and returns the property.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <param name="template">template. <tt>null</tt> allowed</param>
        /// <returns>
        /// property
        /// </returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            // Stores the display value with the special stereotype added back.
            return base.SetValue(element, propName, transformFromDisplay(element, propValue), template);
        }
    }
}
