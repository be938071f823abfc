namespace Elrevia.Together.Core.Config
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using Elrevia.Together.OpenAPI3.Resources;

    /// <summary>
    /// Shows an enum option in the property grid by its resource text ("EnumName.Value", the value's
    /// own name where the resources hold none), and reads that text back.
    /// </summary>
    internal class LocalizedEnumTypeConverter : EnumConverter
    {
        public LocalizedEnumTypeConverter(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && EnumType.IsInstanceOfType(value))
            {
                return GetText(EnumType.Name + "." + value, value.ToString());
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string Text = value as string;
            if (Text != null)
            {
                foreach (object Item in Enum.GetValues(EnumType))
                {
                    if (Text == GetText(EnumType.Name + "." + Item, Item.ToString()))
                    {
                        return Item;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        internal static string GetText(string Key, string DefaultText)
        {
            IResProvider Provider = ResourcesAccess.ResManager.CallerResourceProvider();
            string Text = Provider.GetString(Key);
            return Text.StartsWith(Provider.ErrorString) ? DefaultText : Text;
        }
    }
}
