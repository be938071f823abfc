/*
 * Adds color handling on top of the reference-property performer. When a color is read but the
 * stored value is null or blank, a default is supplied. Writes and additions must first pass
 * ColorUtils.validateColorString. The string that validator returns is what gets stored.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model;
using Elrevia.Together.OpenAPI3.Utils;
using Elrevia.Together.DiagramInteraction.Util;

namespace Elrevia.Together.DiagramInteraction.ModelPerformers
{
    public class InteractionColorPropertyPerformer : InteractionRefPropertyPerformer
    {
        public InteractionColorPropertyPerformer(string propName)
            : base(propName)
        {
        }

        /// <summary>
        /// The base value is kept whenever it has non-whitespace text. Only a blank or missing
        /// value falls through to the defaults below.
        /// </summary>
        protected override string GetValue(OpenAPI3.Model.Elements.Element element, string propName)
        {
            string value = base.GetValue(element, propName);
            if (value == null || value.Trim().Length == 0)
            {
                // For background_color, a "Conditional Block" element defaults to mid grey
                // (127,127,127) and any other element defaults to white. For foreground_color the
                // default is black. Any other property name returns the blank value unchanged.
                if ("background_color" == propName)
                {
                    if ("Conditional Block".Equals(element.getUniqueName().getMetaclass()))
                        value = ColorUtils.getColorString(System.Drawing.Color.FromArgb(127, 127, 127));
                    else
                        value = ColorUtils.getColorString(System.Drawing.Color.White);
                }
                else if ("foreground_color" == propName)
                    value = ColorUtils.getColorString(System.Drawing.Color.Black);
            }
            return value;
        }

        protected override bool CanSetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
            // An empty result from validateColorString counts as rejection. The base check runs
            // only when the validator accepts the value.
            bool canSet = (ColorUtils.validateColorString(propValue).Length != 0);
            if (canSet)
                canSet = base.CanSetValue(element, propName, propValue, template);
            return canSet;
        }

        protected override OpenAPI3.Model.Elements.Property SetValue(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue, Elrevia.Together.OpenAPI3.Model.Elements.Element template)
        {
            // Stores the validator's returned string rather than propValue as given. The same
            // applies when adding a property.
            return base.SetValue(element, propName, ColorUtils.validateColorString(propValue), template);
        }

        protected override bool CanAddProperty(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue)
        {
            // Uses the same gate as CanSetValue: the validator must return a non-empty string
            // before the base rule is consulted.
            bool canAdd = (ColorUtils.validateColorString(propValue).Length != 0);
            if (canAdd)
                canAdd = base.CanAddProperty(element, propName, propValue);
            return canAdd;
        }

        protected override OpenAPI3.Model.Elements.Property AddProperty(Elrevia.Together.OpenAPI3.Model.Elements.Element element, string propName, string propValue)
        {
            return base.AddProperty(element, propName, ColorUtils.validateColorString(propValue));
        }
    }
}
