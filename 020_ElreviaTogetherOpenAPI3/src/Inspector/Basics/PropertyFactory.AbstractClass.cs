/*
 * Describes one inspector property: its model name, editor, category, attributes, display name,
 * description, default and fixed values. CreateProperty builds InspectorProperty instances that
 * use this factory as their descriptor. Display name and description are resolved on first read,
 * through the resource provider from keys or as literal text when there is no provider. The editor
 * is looked up once by ID and cached, while the category is fetched from the property manager on
 * every read. The shorter constructors chain to the full one, passing null and
 * PropertyAttributes.DEFAULT for what they omit.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Resources;

namespace Elrevia.Together.OpenAPI3.Inspector.Basics
{
	public class PropertyFactory : IPropertyFactory, IPropertyDescriptor
	{
		private string myId;

		private string myDisplayNameKey;

		private string myDisplayName;

		private string myDefaultValue;

		private string myPropertyName;

		private string myDescriptionKey;

		private string myDescription;

		private IResProvider myResProvider;

		private string myEditorId;

		private string myCategoryId;

		private PropertyAttributes myAttributes;

		private string[] myValues;

		private IPropertyEditor myEditor;

		public string Id
		{
			get
			{
				return this.myId;
			}
		}

		/// <summary>
		/// The result is cached only when non-null; a null from the provider means the lookup runs
		/// again on the next read.
		/// </summary>
		public virtual string DisplayName
		{
			get
			{
				if (this.myDisplayName == null)
				{
					if (this.myResProvider != null)
					{
						this.myDisplayName = this.myResProvider.GetString(this.myDisplayNameKey);
					}
					else
					{
						this.myDisplayName = this.myDisplayNameKey;
					}
				}
				return this.myDisplayName;
			}
		}

		public string PropertyName
		{
			get
			{
				return this.myPropertyName;
			}
		}

		public string Description
		{
			get
			{
				if (this.myDescription == null)
				{
					if (this.myResProvider != null)
					{
						this.myDescription = this.myResProvider.GetString(this.myDescriptionKey);
					}
					else
					{
						this.myDescription = this.myDescriptionKey;
					}
				}
				return this.myDescription;
			}
		}

		public string DefaultValue
		{
			get
			{
				return this.myDefaultValue;
			}
		}

		/// <summary>
		/// A null editor ID gives no editor. A null result from GetEditor is not cached, so the
		/// lookup is retried later.
		/// </summary>
		public IPropertyEditor Editor
		{
			get
			{
				if (this.myEditor == null && this.myEditorId != null)
				{
					this.myEditor = PropertyManagerAccess.PropertyManager.GetEditor(this.myEditorId);
				}
				return this.myEditor;
			}
		}

		public IPropertyCategory Category
		{
			get
			{
				return PropertyManagerAccess.PropertyManager.GetCategory(this.myCategoryId);
			}
		}

		public PropertyAttributes Attributes
		{
			get
			{
				return this.myAttributes;
			}
		}

		/// <summary>
		/// Leaves every field unset, so the names, values and editor all read as null.
		/// </summary>
		public PropertyFactory()
		{
		}

		public PropertyFactory(string id, string propertyName, string editorId, PropertyAttributes attributes, string categoryId, string displayNameKey, string descriptionKey, IResProvider resProvider, string defaultValue, string[] values)
		{
			this.myId = id;
			this.myAttributes = attributes;
			this.myCategoryId = categoryId;
			this.myPropertyName = propertyName;
			this.myDisplayNameKey = displayNameKey;
			this.myDescriptionKey = descriptionKey;
			this.myResProvider = resProvider;
			this.myDefaultValue = defaultValue;
			this.myEditorId = editorId;
			this.myValues = values;
		}

		/// <summary>
		/// The displayName and description arguments are stored as resource keys, and are resolved
		/// through resProvider when it is non-null.
		/// </summary>
		public PropertyFactory(string id, string propertyName, string editorId, PropertyAttributes attributes, string categoryId, string displayName, string description, IResProvider resProvider, string defaultValue) : this(id, propertyName, editorId, attributes, categoryId, displayName, description, resProvider, defaultValue, null)
		{
		}

		public PropertyFactory(string id, string propertyName, string editorId, PropertyAttributes attributes, string categoryId, string displayName, string description, IResProvider resProvider) : this(id, propertyName, editorId, attributes, categoryId, displayName, description, resProvider, null, null)
		{
		}

		public PropertyFactory(string id, string propertyName, string editorId, string categoryId, string displayName, string description, IResProvider resProvider) : this(id, propertyName, editorId, PropertyAttributes.DEFAULT, categoryId, displayName, description, resProvider, null, null)
		{
		}

		public PropertyFactory(string id, string propertyName, string categoryId, string displayName, string description, IResProvider resProvider) : this(id, propertyName, null, PropertyAttributes.DEFAULT, categoryId, displayName, description, resProvider, null, null)
		{
		}

		public virtual string[] GetValues()
		{
			return this.myValues;
		}

		/// <summary>
		/// The new property is bound to the entity found for element, not necessarily to element
		/// itself.
		/// </summary>
		public virtual IProperty CreateProperty(Element element)
		{
			return new InspectorProperty(this, ModelSearchHelper.GetEntity(element), this.myPropertyName);
		}
	}
}
