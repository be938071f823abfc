/*
 * Shows every non-model property of an element as a read-only text entry in the custom category.
 * CreateProperties keeps each name in the element's property map that PropertyUtils does not
 * report as a model property and wraps it in a CustomProperty. That property's descriptor uses the
 * raw name as its label. CreateProperty returns null.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Inspector.Basics;
using static Elrevia.Together.OpenAPI3.Inspector.PropertyManagerAccess;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.UMLDiagrams1x.Common.Properties.Factories
{
	/// <summary>
	/// The CustomPropertyFactory.
	/// </summary>
	internal class CustomPropertyFactory : IMultiPropertyFactory
	{
		public string Id
		{
			get
			{			
				return "$property.common.custom_property";
			}
		}

		public IProperty CreateProperty(Element element)
		{
			return null;
		}

		public IProperty[] CreateProperties(Element element)
		{
			ArrayList retVal=new ArrayList();
			Entity entity=ModelSearchHelper.GetEntity(element);

			// An element with no custom names yields an empty array, not null.
			foreach (string propName in ((PropertyMap)entity).propertyNames())
			{
				if (!PropertyUtils.IsModelProperty(propName))
				{
					retVal.Add(new CustomProperty(propName, entity));
				}
			}
			return (IProperty[])retVal.ToArray(typeof(IProperty));
		}

		/// <summary>
		/// The CustomPropertyFactory.CustomProperty helper class.
		/// </summary>
		private class CustomProperty : InspectorProperty
		{
			/// <summary>
			/// The CustomPropertyFactory.CustomProperty.CustomDescriptor helper class.
			/// </summary>
			private class CustomDescriptor : IPropertyDescriptor
			{
				private string myDisplayName;

				public CustomDescriptor (string displayName)
				{
					myDisplayName = displayName;
				}

				public string DisplayName
				{
					get
					{
						return myDisplayName;
					}
				}

				public string[] GetValues()
				{
					return null;
				}

				public IPropertyEditor Editor
				{
					get 
					{
						return PropertyManager.GetEditor("$editor.textarea");
					}
				}

				public string Description
				{
					get 
					{
						return null;
					}
				}

				public PropertyAttributes Attributes
				{
					get 
					{
						// READ_ONLY pairs with the empty SetValue below, so this property never
						// writes to the model.
						return PropertyAttributes.READ_ONLY;
					}
				}

				public string DefaultValue
				{
					get 
					{
						return null;
					}
				}

				public IPropertyCategory Category
				{
					get
					{
						return PropertyManager.GetCategory("$property.category.custom");
					}
				}
			}

			/// <summary>
			/// The property name serves both as the key read from the element and as the displayed
			/// label.
			/// </summary>
			public CustomProperty (string propName, Element element):
					base(new CustomDescriptor (propName),
						 element, propName)
			{
			}

			/// <summary>
			/// Joins all values stored under the name, one per line, passing each through the
			/// editor's converter when it has one. The trailing newline is then dropped. Values a
			/// and b give "a\nb", and no values give an empty string.
			/// </summary>
			override protected string GetValue()
			{
				StringBuilder valueBuffer=new StringBuilder ();

				PropertyEnumeration props=((PropertyMap)ModelElement).properties(PropertyName);
				
				while (props.hasMoreElements())
				{
					string propValue=props.next().getValue();
					if (Editor!=null && Editor.Converter!=null)
					{
						propValue=Editor.Converter.ConvertToDisplayValue(propValue);
					}
					valueBuffer.Append(propValue);
					valueBuffer.Append("\n");
				}

				if (valueBuffer.Length>0)
				{
					valueBuffer.Remove(valueBuffer.Length-1, 1);
				}


				return valueBuffer.ToString();
			}

			override protected void SetValue(string val)
			{
				//no way! Read only
			}
		}

	}
}
