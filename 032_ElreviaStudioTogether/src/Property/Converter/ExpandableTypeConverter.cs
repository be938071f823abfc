/*
 * Converts to string by returning the property's own Value and ignoring the value passed in; other
 * target types and child expansion go through ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Studio.Together.Property.Converter
{
	public class ExpandableTypeConverter : ExpandableObjectConverter
	{
		public ExpandableTypeConverter(IProperty property)
		{
			_property = property;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, 
											object value, Type destType) 
		{
			if (destType == typeof(string))
				return _property.Value;

			return base.ConvertTo(context, culture, value, destType);
		}
		
		private IProperty _property;
	}
}
