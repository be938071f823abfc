using System.Drawing;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Utils;

namespace Elrevia.Together.ModelBasics.DesignPerformers
{
    /// <summary>
    /// The class encapsulates certain aspects of the handling of
    /// color-properties.
    /// <p>
    /// The performer can be used to set a certain color as the
    /// default color of a model element.
    /// </p>
    /// </summary>
    public class ColorPropertyPerformer : PropertyPerformer
    {
        private Color myDefaultColor;

        /// <summary>
        /// Renders the color property performer usable. After the class
        /// was instantiated <see cref="Elrevia.Together.OpenAPI3.Model.Extension.Performers.IPerformer.Register"/>
        /// should be invoked. Without
        /// registration the performer remains inactive.
        /// </summary>
        /// <param name="propName">the property name</param>
        /// <param name="defaultColor">the color which should
        /// be used as the default color if no
        /// value of the property is set.</param>
        public ColorPropertyPerformer(string propName, Color defaultColor) : base(propName)
        {
            myDefaultColor = defaultColor;
        }

        /// <summary>
        /// The method returns a valid color, even if no color is
        /// assigned to the property. In this case the default
        /// color is used.
        /// </summary>
        /// <param name="element">the element whose color is requested</param>
        /// <param name="propName">the property name</param>
        protected override string GetValue(Element element, string propName)
        {
            string retval = null;
            Element sourceElement = getSourceElement(element);
            // For an element that delegates to a source element, the source value is returned
            // unchanged, without the default color fallback.
            if(sourceElement != element)
            {
                retval = ((PropertyMap) sourceElement).getPropertyValue(propName);
            }
            else
            {
                retval = base.GetValue(sourceElement, propName);
                // A null or whitespace-only value counts as unset and the default color string is
                // returned, so callers never get an empty color here.
                if(retval == null || retval.Trim().Length == 0)
                {
                    retval = ColorUtils.getColorString(myDefaultColor);
                }    
            }
            
            return retval;
        }

        /// <summary>
        /// The function validates the provided color string.
        /// </summary>
        /// <param name="element">the element whose color is modified.</param>
        /// <param name="propName">the property name</param>
        /// <param name="propValue">the property value</param>
        /// <param name="templates">usually NullExtension.THE_INSTANCE</param>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element templates)
        {
            bool retval = false;
            string res = ColorUtils.validateColorString(propValue);
            // An empty result from validation rejects the value before the source element is
            // consulted.
            retval = !(res.Length == 0);

            if (retval)
            {
                Element sourceElement = getSourceElement(element);
                if (sourceElement != element)
                {
                    // The check uses PropertyName, not the propName argument, so this performer
                    // always tests its registered property.
                    retval = sourceElement.canSetPropertyValue(PropertyName, propValue, templates);
                }
                else
                {
                    retval = base.CanSetValue(sourceElement, PropertyName, propValue, templates);
                }

            }

            return retval;
        }

        /// <summary>
        /// Sets the provided value <code>propValue</code> on the property named <code>propName</code>
        /// of the element <code>element</code>.
        /// </summary>
        /// <param name="element">the element on which the property is set</param>
        /// <param name="propName">the name of the property to be assigned</param>
        /// <param name="propValue">the value of the property to be assigned</param>
        /// <param name="template">the property to overwrite or NullExtension.THE_INSTANCE if a new
        /// property should be set.</param>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            Property retval = null;
            Element sourceElement = getSourceElement(element);
            if (sourceElement != element)
            {
                // Values forwarded to a source element are not normalised; only the local branch
                // stores the validated color string.
                retval = sourceElement.setPropertyValue(propName, propValue, template);
            }
            else
            {
                retval = base.SetValue(sourceElement, propName, ColorUtils.validateColorString(propValue), template);
            }

            return retval;
        }

    }
}
