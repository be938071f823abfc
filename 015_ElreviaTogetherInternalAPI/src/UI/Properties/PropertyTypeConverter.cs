using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.UI.Properties
{
	/// <summary>
	/// Type converter of one inspector property in the .Net property grid: shows the value through
	/// the editor's value converter, offers the property's values as a list, and expands to the
	/// child properties.
	/// </summary>
	internal class PropertyTypeConverter : StringConverter
	{
		private IProperty myProperty;
		private Element myElement;

		public PropertyTypeConverter(IProperty property, Element element)
		{
			myProperty = property;
			myElement = element;
		}

		private IPropertyValueConverter ValueConverter
		{
			get { return myProperty.Editor != null ? myProperty.Editor.Converter : null; }
		}

		private string ToDisplay(string value)
		{
			IPropertyValueConverter converter = ValueConverter;
			return converter != null ? converter.ConvertToDisplayValue(value) : value;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && (value == null || value is string))
			{
				return ToDisplay((string)value);
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string displayValue = value as string;
			if (displayValue != null)
			{
				IPropertyValueConverter converter = ValueConverter;
				return converter != null ? converter.ConvertFromDisplayValue(displayValue) : displayValue;
			}
			return base.ConvertFrom(context, culture, value);
		}

		/// <summary>
		/// A list is offered for properties marked ValueList, or edited with a combo box.
		/// </summary>
		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return (myProperty.Attributes & PropertyAttributes.ValueList) != 0 ||
				(myProperty.Editor != null && myProperty.Editor.EditorType == PropertyEditorType.Combo);
		}

		/// <summary>
		/// Only the listed values may be entered when the property is marked ExclusiveValues.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			return (myProperty.Attributes & PropertyAttributes.ExclusiveValues) != 0;
		}

		public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			string[] values = myProperty.GetValues();
			ArrayList displayValues = new ArrayList();
			if (values != null)
			{
				foreach (string value in values)
				{
					displayValues.Add(ToDisplay(value));
				}
			}
			return new StandardValuesCollection(displayValues);
		}

		public override bool GetPropertiesSupported(ITypeDescriptorContext context)
		{
			IProperty[] children = myProperty.GetChildProperties();
			return children != null && children.Length > 0;
		}

		public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
		{
			IProperty[] children = myProperty.GetChildProperties();
			if (children == null)
			{
				children = new IProperty[0];
			}
			PropertyDescriptor[] descriptors = new PropertyDescriptor[children.Length];
			for (int i = 0; i < children.Length; i++)
			{
				descriptors[i] = ElementTypeConverter.CreateElementDescriptor(myElement, children[i]);
			}
			return new PropertyDescriptorCollection(descriptors);
		}
	}
}
