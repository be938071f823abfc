/*
 * Presents an IProperty's child properties to a property grid as a nested object. Each child gets
 * a PropertyDescriptorAdapter, so children that are themselves expandable nest again through
 * GetValue. Most ICustomTypeDescriptor members here return null; only the attribute overload of
 * GetProperties, GetPropertyOwner, GetAttributes and GetClassName return data.
 */
using System;
using System.ComponentModel;
using Elrevia.Together.OpenAPI3.Inspector;

namespace Elrevia.Studio.Together.Property.Adapter
{
	public class TypeAdapter : ICustomTypeDescriptor
	{
		static public Object GetSampleObject(IProperty property)
		{
			return new TypeAdapter(property);
		}

		static public Object GetSampleObject(IProperty property, IProperty[] properties)
		{
			return new TypeAdapter(property, properties);
		}

		/// <summary>
		/// Uses the property's own children; the public two-argument factory lets a caller supply a
		/// different child list.
		/// </summary>
		private TypeAdapter(IProperty property) : this(property, property.GetChildProperties()) { }

		private TypeAdapter(IProperty property, IProperty[] properties)
		{
			_property = property;
			// Descriptors are built once, in array order; an empty array gives an empty
			// collection.
			PropertyDescriptor[] propertyDescriptors = new PropertyDescriptor[properties.Length];

			for (int i = 0; i < properties.Length; i++)
			{
				IProperty p  = properties[i];
				propertyDescriptors[i] = new PropertyDescriptorAdapter(p);
			}
			_propertyDescriptorCollection = new PropertyDescriptorCollection(propertyDescriptors);
		}

		public TypeConverter GetConverter()
		{
			return null;
		}

		public EventDescriptorCollection GetEvents(Attribute[] attributes)
		{
			return null;
		}

		public EventDescriptorCollection GetEvents()
		{
			return null;
		}

		public string GetComponentName()
		{
			return null;
		}

		public Object GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		public AttributeCollection GetAttributes()
		{
			return new AttributeCollection((Attribute[])null);
		}

		public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
		{
			// The attributes filter is ignored, and the same collection is returned every time.
			return _propertyDescriptorCollection;
		}

		public PropertyDescriptorCollection GetProperties() 
		{
			return null;
		}

		public object GetEditor(Type editorBaseType)
		{
			return null;
		}

		public PropertyDescriptor GetDefaultProperty()
		{
			return null;
		}

		public EventDescriptor GetDefaultEvent()
		{
			return null;
		}

		public string GetClassName()
		{
			return "PropertyClass";
		}

		public override string ToString()
		{
			// The collapsed row shows the parent property's Value as text.
			if (_property != null)
				return _property.Value.ToString();

			return base.ToString();
		}

		#region Private types

		private PropertyDescriptorCollection _propertyDescriptorCollection;
		private IProperty _property;

		#endregion

	}
}
