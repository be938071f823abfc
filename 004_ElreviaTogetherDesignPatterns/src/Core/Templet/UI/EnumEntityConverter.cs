/*
 * Maps a fixed set of entities to display names through two parallel arrays, where myName[i]
 * labels myData[i], and offers the entities as the only allowed choices in a property grid.
 * ConvertFrom turns a name back into its entity by position and ConvertTo does the reverse. Both
 * scan linearly and fall back to the base converter when nothing matches.
 */
using System;
using System.Collections;
using System.ComponentModel;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignPatterns.Core.Templet.UI
{
    public class EnumEntityConverter : TypeConverter
    {
        protected Entity[] myData;
        protected string[] myName;

        /// <summary>
        /// Both loops run to data.Length and index name at the same position, so name must have at
        /// least as many entries as data.
        /// </summary>
        public EnumEntityConverter(Entity[] data, string[] name)
        {
            myData = data;
            myName = name;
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
                for (int i = 0; i < myData.Length; i++)
                {
                    // The first matching name wins, so a duplicate name always resolves to the
                    // earlier entity.
                    if (myName[i].Equals(value))
                    {
                        return myData[i];
                    }
                }
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if(value is Entity)
            {
                for (int i = 0; i < myData.Length; i++)
                {
                    if (myData[i].Equals(value))
                    {
                        return myName[i];
                    }
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Exclusive standard values restrict the grid to the listed entities instead of free
            // text.
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // Reads the property descriptor from the context, so it needs a context that carries a
            // descriptor; only Entity-typed properties get the list.
            if (typeof(Entity) == context.PropertyDescriptor.PropertyType)
            {
                ArrayList standardValues = new ArrayList();
                for (int i = 0; i < myData.Length; i++)
                {
                    standardValues.Add(myData[i]);
                }
                return new TypeConverter.StandardValuesCollection(standardValues);
            }
            return base.GetStandardValues(context);
        }
    }
}
