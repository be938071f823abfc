/*
 * Exposes one IProperty from the inspector model as a PropertyDescriptor, so a standard property
 * grid can show and edit it. Reads go through GetValue, which picks a representation from
 * PropertyUtil's checks: a nested TypeAdapter for expandable properties, the raw object for
 * externally editable, colour and drop-down ones, and otherwise a wrapped object or text. Writes
 * go through SetValue, which synchronises the model around the update and re-enables
 * property-manager refresh. Editors and converters come from PropertyCustomizerFactory and are
 * cached per descriptor.
 */
using System;
using System.ComponentModel;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Inspector;
using System.Drawing.Design;

namespace Elrevia.Studio.Together.Property.Adapter
{
	public class PropertyDescriptorAdapter : PropertyDescriptor
	{
		private IProperty _property;
		private AttributeCollection _attributes = null;

		private TypeConverter _typeConverter = null;
		private UITypeEditor _typeEditor = null;

		/// <summary>
		/// A null category becomes an empty category name rather than a null string.
		/// </summary>
		public PropertyDescriptorAdapter(IProperty p)
			: base(p.DisplayName, new Attribute[]{ new CategoryAttribute( 
					p.Category == null ? string.Empty : p.Category.DisplayNameForProperty(p) )} )
		{
			_property = p;
		}

		public override AttributeCollection Attributes
		{
			get
			{
				// Built on first access and reused afterwards; RefreshProperties.All asks the grid
				// to re-query every property after this one changes.
				if ( _attributes==null )
				{
					_attributes = new AttributeCollection( new Attribute[]{new CategoryAttribute( 
						_property.Category == null ? string.Empty : _property.Category.DisplayNameForProperty(_property) ),
						new RefreshPropertiesAttribute( RefreshProperties.All )} );
				}

				return _attributes;
			}
		}

		public override bool CanResetValue(Object component)
		{
			return false;
		}

		public override Type ComponentType
		{
			get
			{
				if (_property is IPropertyEx)
					return ((IPropertyEx)_property).PropertyType;
				return typeof(System.String);
			}
		}

		public override string DisplayName
		{
			get 
			{
				return _property.DisplayName;
			}
		}

		public override string Description
		{
			get
			{
				return _property.Description;
			}
		}

		public override Object GetValue(Object component)
		{
			// The checks run in order, so a property that is both expandable and a colour or
			// drop-down gets the TypeAdapter.
			if (PropertyUtil.IsPropertyExpandable(_property))
				return TypeAdapter.GetSampleObject(_property);
			else if (PropertyUtil.IsPropertyExternalyEditable(_property))
				return ((IPropertyEx)_property).ObjectValue;
			else
			{
				if (PropertyUtil.IsPropertyColor(_property))
					return ((IPropertyEx)_property).ObjectValue;
				if (PropertyUtil.IsPropertyDropDown(_property))
					return ((IPropertyEx)_property).ObjectValue;


				// Any exception while reading Value ends in the empty string returned below.
				try
				{
					if (_property.Value == null)
						return null;

					if (_property is IPropertyEx)
					{
						// UniqueObject.Equals always returns false, so this value never compares
						// equal to an earlier one, while its text still shows the wrapped value.
						return new UniqueObject(((IPropertyEx)_property).ObjectValue);
					}
					string result = _property.Value.ToString();

					return string.Empty.Equals(result) ? string.Empty : result;
				}
				catch (Exception)
				{
				}
				return string.Empty;
			}
		}

		public override bool IsReadOnly
		{
			get
			{
				return PropertyUtil.IsPropertyReadOnly(_property);
			}
		}

		public override string Name
		{
			get 
			{
				return _property.DisplayName;
			}
		}

		public override Type PropertyType
		{
			get
			{
				if ( _property is IPropertyEx )
					return ((IPropertyEx)_property).PropertyType;
				return typeof(System.String);
			}
		}

		public override void ResetValue(Object component)
		{ }

		public override bool ShouldSerializeValue(Object component)
		{
			return true;
		}

		public override void SetValue(Object component, Object value)
		{
			try
			{
				// try to syncronize the model before we 
				// get then property value
				//
				ModelAccess.getInstance().synchronizeExternalChanges();
			
				//if the provided value doesn't match the real property type, then don't do
				//the set. This can occur when strings are made on the origional type.
				if (value != null && _property is IPropertyEx && value.GetType() != ((IPropertyEx)_property).PropertyType)
				{ return; }
			
				// Returning here still runs the finally block, so refresh is re-enabled even when
				// nothing is written.
				if (IsReadOnly)
				{ return; }


				object tempValue = value;

				if (_property is IPropertyEx)
				{
					((IPropertyEx)_property).ObjectValue = value;
				}
				else
				{
					// For a plain property, a null value is written as the empty string.
					if (value==null)
						tempValue = string.Empty;
				
					_property.Value=tempValue.ToString();
				}

				ModelAccess.getInstance().synchronizeExternalChanges();
			}
			catch (Exception ex)
			{
				// Failures are traced and swallowed, so the grid receives no exception.
				DebugMonitor.TraceException(this, ex);

			}
			finally
			{
				IPropertyManager manager = PropertyManagerAccess.PropertyManager;
				if (manager is IPropertyManagerEx)
					((IPropertyManagerEx)manager).IsRefreshEnabled = true;
			}
		}

		public override object GetEditor(Type editorBaseType)
		{
			// Only a non-null editor is cached, so a missing editor is looked up again on the next
			// call; once cached, it is returned for any editorBaseType.
			if (_typeEditor != null)
				return _typeEditor;

			if ( editorBaseType == typeof( System.Drawing.Design.UITypeEditor ))
				_typeEditor = Elrevia.Studio.Together.Property.Cusomizer.PropertyCustomizerFactory.Instance.GetEditor( _property );
			if (_typeEditor != null)
				return _typeEditor;

			return base.GetEditor(editorBaseType);

		}


		public override System.ComponentModel.TypeConverter Converter
		{
			get
			{
				if (_typeConverter != null)
					return _typeConverter;
				// Follows the same cache rule as GetEditor: a null from the factory is not stored,
				// so the factory is asked again until it returns a converter.
				_typeConverter = Elrevia.Studio.Together.Property.Cusomizer.PropertyCustomizerFactory.Instance.GetTypeConverter( _property ) ;
				if (_typeConverter != null )
					return _typeConverter;


				// base.Converter is good when 
				// the TypeConverter is not attched to the property
				// the TypeConverter is attach to the property in the attribute TypeConverterAttribute 

				return base.Converter;
			}
		}


		#region Private nested types

		/// <summary>
		/// GetHashCode uses the default object hash, so two wrappers of one value also hash
		/// differently.
		/// </summary>
		private class UniqueObject
		{
			object o;

			public UniqueObject(object o)
			{
				this.o = o;
			}

			public override int GetHashCode()
			{
				return base.GetHashCode();
			}

			public override bool Equals(object obj)
			{
				return false;
			}
			public override string ToString()
			{
				return o.ToString();
			}
		}
		#endregion
	}
}
