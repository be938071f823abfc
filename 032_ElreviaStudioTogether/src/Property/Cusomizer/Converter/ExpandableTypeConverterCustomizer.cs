/*
 * Returns true with an ExpandableTypeConverter tied to the property when PropertyUtil reports the
 * property as expandable, and false with a null converter otherwise.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using System.ComponentModel;
using Elrevia.Studio.Together.Property.Converter;

namespace Elrevia.Studio.Together.Property.Cusomizer.Converter
{
    public class ExpandableTypeConverterCustomizer:ITypeConverterCustomizer
    {
        public bool GetTypeConverter(IProperty property, out TypeConverter typeConverter)
        {
            if (PropertyUtil.IsPropertyExpandable(property))
            {
                typeConverter = new ExpandableTypeConverter(property);
                return true;
            }
            typeConverter = null;
            return false;
        }
    }
}
