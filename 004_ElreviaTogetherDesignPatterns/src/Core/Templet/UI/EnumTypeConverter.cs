/*
 * Converts between stored strings and display strings using a two-column table, where column 0
 * holds the stored value and column 1 its display text, and offers the display texts as the grid's
 * only choices. ConvertFrom maps a display text to its stored value and ConvertTo maps a stored
 * value to its display text. Text that matches no row passes through unchanged.
 */
using System;
using System.Collections;
using System.ComponentModel;

namespace Elrevia.Together.DesignPatterns.Core.Templet.UI
{
    public class EnumTypeConverter : TypeConverter
    {
        protected string[,] myData;

        public EnumTypeConverter(string[,] data)
        {
            myData = data;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return typeof(string) == sourceType;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return typeof(string) == destinationType;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value)
        {
            if (value is string)
            {
                for (int i = 0; i < myData.GetLength(0); i++)
                {
                    if (myData[i, 1].Equals(value))
                    {
                        return myData[i, 0];
                    }
                }
                // An unknown text is kept as it is rather than rejected; for example, with rows
                // (True, Yes) and (False, No), "Yes" gives "True" and "Maybe" gives "Maybe".
                return value;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (value != null && typeof(string) == value.GetType())
            {
                for (int i = 0; i < myData.GetLength(0); i++)
                {
                    if (myData[i, 0].Equals(value))
                    {
                        return myData[i, 1];
                    }
                }
            }
            // A string with no matching row comes back unchanged, and a non-string value, or null,
            // yields null.
            return value as string;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (typeof(string) == context.PropertyDescriptor.PropertyType)
            {
                ArrayList standardValues = new ArrayList();
                for (int i = 0; i < myData.GetLength(0); i++)
                {
                    // Lists the display texts in column 1, which ConvertFrom then maps back to
                    // stored values when one is picked.
                    standardValues.Add(myData[i, 1]);

                }
                return new TypeConverter.StandardValuesCollection(standardValues);
            }
            return base.GetStandardValues(context);
        }
    }
}
