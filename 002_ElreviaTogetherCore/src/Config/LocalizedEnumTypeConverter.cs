namespace Elrevia.Together.Core.Config
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using System.Reflection;
    using Elrevia.Together.OpenAPI3.Resources;

    /// <summary>
    /// Shows an enum option in the property grid by its resource text ("EnumName.Value", the value's
    /// own name where the resources hold none), and reads that text back. A value is named by the
    /// member declared first with it, not by an alias member of the same value, and is listed once.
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
                return GetText(value);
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
                    if (Text == GetText(Item))
                    {
                        return Item;
                    }
                }
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            ArrayList Values = new ArrayList();
            foreach (object Item in base.GetStandardValues(context))
            {
                if (!Values.Contains(Item))
                {
                    Values.Add(Item);
                }
            }
            return new StandardValuesCollection(Values);
        }

        private string GetText(object Value)
        {
            // Enum.ToString may give any of the names that share the value.
            string Name = Value.ToString();
            foreach (FieldInfo Field in EnumType.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (Field.GetValue(null).Equals(Value))
                {
                    Name = Field.Name;
                    break;
                }
            }
            return GetText(EnumType.Name + "." + Name, Name);
        }

        internal static string GetText(string Key, string DefaultText)
        {
            IResProvider Provider = ResourcesAccess.ResManager.CallerResourceProvider();
            string Text = Provider.GetString(Key);
            return Text.StartsWith(Provider.ErrorString) ? DefaultText : Text;
        }
    }
}
