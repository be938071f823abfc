namespace Elrevia.Together.Core.Config
{
    using System;
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// Shows a boolean option in the property grid by its resource text ("Boolean.True",
    /// "Boolean.False"), and reads that text back.
    /// </summary>
    internal class LocalizedBoolTypeConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool)
            {
                return LocalizedEnumTypeConverter.GetText("Boolean." + value, value.ToString());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string Text = value as string;
            if (Text != null)
            {
                foreach (bool Item in new bool[] { true, false })
                {
                    if (Text == LocalizedEnumTypeConverter.GetText("Boolean." + Item, Item.ToString()))
                    {
                        return Item;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }
    }
}
