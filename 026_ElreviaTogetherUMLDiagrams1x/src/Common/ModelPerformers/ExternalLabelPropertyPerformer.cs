using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.BasicPerformers;

namespace Elrevia.Together.UMLDiagrams1x.Common.ModelPerformers
{
    /// <summary>
    /// Performs get/set/canset/add/canadd operations to show/edit special properties at the external label.
    /// </summary>
    public class ExternalLabelPropertyPerformer : BasicInplacePropertyPerformer
    {
        /// <summary>
        /// Gets the value of the property with the specified name of the specified element. The method 
        /// returns <tt>null</tt> if the specified element has no external label.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <returns>
        /// property value
        /// </returns>
        protected override string GetValue(Element element, string propName)
        {
            // Without an external label the getter returns null and skips the internal lookup.
            if (!hasExternalLabel(element))
            {
                return null;
            }
            // Subclasses change the read through InternalGetValue; the label check here stays in
            // place.
            return InternalGetValue(element, propName);
        }

        /// <summary>
        /// Internal getter of the property with the specified name of the specified element.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <returns>
        /// property value
        /// </returns>
        protected virtual string InternalGetValue(Element element, string propName)
        {
            // Reads straight from the entity found for the element.
            return ModelSearchHelper.GetEntity(element).getPropertyValue(propName);
        }

        /// <summary>
        /// Checks if it is possible to set the property with the specified name and value to the specified element.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <param name="template">template. <tt>null</tt> allowed</param>
        /// <returns>
        /// Returns <tt>true</tt> if the property can be set, otherwise <tt>false</tt>.
        /// </returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element template)
        {
            // Without an external label setting is refused before the entity is asked.
            if (!hasExternalLabel(element))
            {
                return false;
            }
            return InternalCanSetValue(element, propName, propValue, template);
        }

        /// <summary>
        /// Internal check on if it is possible to set the property with the specified name and value to the 
        /// specified element.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <param name="template">template. <tt>null</tt> allowed</param>
        /// <returns>
        /// Returns <tt>true</tt> if the property can be set, otherwise <tt>false</tt>.
        /// </returns>
        protected virtual bool InternalCanSetValue(Element element, string propName, string propValue, Element template)
        {
            // The entity itself decides whether the value is allowed.
            return ModelSearchHelper.GetEntity(element).canSetPropertyValue(propName, propValue, template);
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
            // Without an external label nothing is written and null is returned.
            if (!hasExternalLabel(element))
            {
                return null;
            }
            return InternalSetValue(element, propName, propValue, template);
        }

        /// <summary>
        /// Internal setter for the property with the specified name and value to the specified element.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <param name="template">template. <tt>null</tt> allowed</param>
        /// <returns>
        /// property
        /// </returns>
        protected virtual Property InternalSetValue(Element element, string propName, string propValue, Element template)
        {
            // Writes straight to the entity and returns its property.
            return ModelSearchHelper.GetEntity(element).setPropertyValue(propName, propValue, template);
        }

        /// <summary>
        /// Checks if it is possible to add the property with the specified name and value to the specified element.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <returns>
        /// Returns <tt>true</tt> if the property can be added, otherwise <tt>false</tt>.
        /// </returns>
        protected override bool CanAddProperty(Element element, string propName, string propValue)
        {
            // Adding the property is never allowed.
            return false;
        }

        /// <summary>
        /// Adds a new property with the specified name and value to the specified element. The method may fail
        /// returning <tt>null</tt> for example, if the specified element cannot be modified.
        /// </summary>
        /// <param name="element">element</param>
        /// <param name="propName">property name</param>
        /// <param name="propValue">property value</param>
        /// <returns>
        /// property
        /// </returns>
        protected override Property AddProperty(Element element, string propName, string propValue)
        {
            // Nothing is added, so the result is always null.
            return null;
        }

        /// <summary>
        /// Checks if the the specified element has an external label.
        /// </summary>
        /// <param name="element">element</param>
        /// <returns>
        /// Returns <tt>true</tt> if the property element has an external label, otherwise <tt>false</tt>.
        /// </returns>
        protected virtual bool hasExternalLabel(Element element)
        {
            // Returns false here, so in this class every get, check and set stops at the label
            // test; subclasses must override this for the internal methods to run.
            return false;
        }
    }
}
