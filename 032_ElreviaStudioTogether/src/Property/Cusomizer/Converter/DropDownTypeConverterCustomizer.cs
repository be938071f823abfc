/*
 * Hands out a DropDownTypeConverter bound to the property only when PropertyUtil reports the
 * property as a drop-down; otherwise it returns false and sets the converter to null.
 */
using System;
using Elrevia.Together.OpenAPI3.Inspector;
using System.ComponentModel;
using Elrevia.Studio.Together.Property.Converter;

namespace Elrevia.Studio.Together.Property.Cusomizer.Converter
{
    class DropDownTypeConverterCustomizer :ITypeConverterCustomizer
    {
        public bool GetTypeConverter(IProperty property, out TypeConverter typeConverter)
        {
            if (PropertyUtil.IsPropertyDropDown(property))
            {
                typeConverter = new DropDownTypeConverter(property);
                return true;
            }
            typeConverter = null;
            return false;
        }
    }
}
