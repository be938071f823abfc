using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.ModelBasics.DesignPerformers;
using Elrevia.Together.OpenAPI3.Utils;
using System.Drawing;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers
{
    /// <summary>
    /// Given property performer for SD20_CombinedFragment UML concept when the background color
    /// property for referenced combined fragment is set.
    /// </summary>
    internal class CombinedFragmentRefBGColorPropertyPerformer : PropertyPerformer
    {
        /// <summary>
        /// Random generator.
        ///</summary>
        private static Random rnd = new Random();

        /// <summary>
        /// Initializes a new instance of the <see cref="CombinedFragmentRefBGColorPropertyPerformer"/> class.
        /// </summary>
        public CombinedFragmentRefBGColorPropertyPerformer()
            : base("background_color")
        {
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="propName">The property name.</param>
        /// <returns></returns>
        protected override string GetValue(Element element, string propName)
        {
            string value = base.GetValue(element, propName);
            // A missing or whitespace-only colour gets a generated one, which is then written back
            // to the design element so later reads return the same colour and not a new random
            // one.
            if (value == null || value.Trim().Length == 0)
            {
                value = ColorUtils.getColorString(createColor());
                IDSElement dsElement = DMPerformerUtil.FindDSElement(element);
                dsElement.setProperty("background_color", value);
            }

            return value;
        }

        /// <summary>
        /// Creates the color.
        /// </summary>
        /// <returns></returns>
        private Color createColor()
        {
            // Random.Next excludes its upper bound, so red and green fall in 240..249 and blue in
            // 220..249. This keeps every generated colour a light pastel; for example, 245, 243,
            // 230 is a pale cream.
            int red = rnd.Next(240, 250);
            int green = rnd.Next(240, 250);
            int blue = rnd.Next(220, 250);

            return Color.FromArgb(red, green, blue);
        }

        /// <summary>
        /// When the background color is set by the user,
        /// the proerty must be set only if the color string is valid.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="propName">The property name.</param>
        /// <param name="propValue">The property value.</param>
        /// <param name="templates">The template.</param>
        /// <returns></returns>
        protected override bool CanSetValue(Element element, string propName, string propValue, Element templates)
        {
            // An empty result from validateColorString means the text is not a colour, and the
            // setter then refuses it without consulting the base check.
            bool canSet = ColorUtils.validateColorString(propValue).Length != 0;

            if (canSet)
            {
                // The base check is passed PropertyName, the name given in the constructor, and
                // not the propName argument.
                canSet = base.CanSetValue(element, PropertyName, propValue, templates);
            }

            return canSet;
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="propName">The property name.</param>
        /// <param name="propValue">The property value.</param>
        /// <param name="template">The template.</param>
        /// <returns></returns>
        protected override Property SetValue(Element element, string propName, string propValue, Element template)
        {
            // The validated form of the string is stored rather than the raw user input, so the
            // stored value always has the form that validateColorString returns.
            return base.SetValue(element, propName, ColorUtils.validateColorString(propValue), template);
        }
    }
}
