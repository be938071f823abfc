using System;
using System.ComponentModel;
using System.Collections.Specialized;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;

namespace Elrevia.Studio.Together.Property.Converter
{
	/// <summary>
	/// Offers a property's allowed values as a drop-down list in the grid.
	/// </summary>
	public class DropDownTypeConverter : StringConverter
	{
		public DropDownTypeConverter(IProperty property)
		{
			_property = property;
		}

		public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		/// <summary>
		/// A ComboBoxEditor decides whether typed values outside the list are allowed; otherwise
		/// the StringConverter default applies.
		/// </summary>
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
		{
			if (_property.Editor != null && _property.Editor is ComboBoxEditor)
				return ((ComboBoxEditor)_property.Editor).ExclusiveValues;
			return base.GetStandardValuesExclusive(context);
		}

		/// <summary>
		/// This workaround is needed because JBuilder uses 
		/// this method to show the availabe properties in a drop down list.
		/// Between the property value and the available values can be
		/// done a convertion using a convertor. The convertor may give 
		/// other values the the the available one for the value
		/// which bypass the .Equals() check used to. Which may cause misbehaviour of
		/// the sistem at least in case of PropertyEditorFile
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
		{
			// Values are copied as plain strings so list entries compare against the value by
			// string content.
			StringCollection stringCollection = new StringCollection();
			stringCollection.AddRange(_property.GetValues());
			return new TypeConverter.StandardValuesCollection(stringCollection);
		}

		private IProperty _property;
	}
}
