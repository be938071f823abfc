/*
 * Shows model-element property values as text: an entity displays its "$name" property, a
 * reference displays the name of the entity it points to, and null displays as an empty string.
 * CanConvertFrom is false for every source type, so typed text is never turned back into an
 * element.
 */
using System;
using System.ComponentModel;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Templet.UI
{
    public class EntityTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return false;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return typeof(string) == destinationType;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if(value is Entity)
            {
                return ((Entity)value).getPropertyValue("$name");
            }

            if(value is Reference)
            {
                return ((Reference)value).getEntity().getPropertyValue("$name");
            }

            if(value == null)
            {
                // Null becomes an empty string so an unset parameter shows a blank cell.
                return "";
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
