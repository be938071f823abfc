/*
 * Wraps an existing property descriptor so a property grid shows resource-based text instead of
 * the raw display name, description and "General" category. Value access, type information and
 * read-only state all pass straight through to the wrapped descriptor. The display name and
 * description are recomputed on each read by building a resource key from the prefix and a key
 * found on the property's attributes, then calling DPResources.GetString.
 */
using System;
using System.ComponentModel;

namespace Elrevia.Together.DesignPatterns.Core.Globalization
{
	public class GlobalizedPropertyDescriptor : PropertyDescriptor
	{
		System.ComponentModel.PropertyDescriptor basePropertyDescriptor;
		string localizedName = "";
		string localizedDescription = "";
		string resourcePrefix = "";
		/// <summary>
		/// The prefix is prepended to every name and description key; the base constructor call
		/// also supplies what base.Category reads in Category.
		/// </summary>
		public GlobalizedPropertyDescriptor(string prefix,System.ComponentModel.PropertyDescriptor basePropertyDescriptor) : 
				base(basePropertyDescriptor)
		{
			resourcePrefix = prefix;
			this.basePropertyDescriptor = basePropertyDescriptor;
		}

		public override bool CanResetValue(object component)
		{
			return basePropertyDescriptor.CanResetValue(component);
		}

		public override Type ComponentType
		{
			get{return basePropertyDescriptor.ComponentType;}
		}

		public override string DisplayName
		{
			get{
				string table="";
				string key="";
				// Only an exact GlobalizedPropertyAttribute type matches, so subclasses are
				// ignored, and when several match the last one wins.
				foreach (Attribute attr in basePropertyDescriptor.Attributes)
					if (attr.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
					{
						key = ((GlobalizedPropertyAttribute)attr).Name;
						table = ((GlobalizedPropertyAttribute)attr).Table;
					}

				if (table.Length == 0)
					table = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
				// With no attribute key, an unattributed property "Width" under prefix "Shape_" is
				// looked up as "Shape_Width".
				if (key.Length == 0)
					key = basePropertyDescriptor.DisplayName;

				localizedName = GetLocalizedName(key);
				// A null lookup falls back to the unlocalized display name, so the grid never
				// shows an empty label.
				if (localizedName == null)
					localizedName = basePropertyDescriptor.DisplayName;

				return localizedName;
			}
		}

		protected virtual string GetLocalizedName(string key)
		{
				return DPResources.GetString(resourcePrefix + key);
		}

		public override string Description
		{
			get
			{
				string table="";
				string key="";
				foreach (Attribute attr in basePropertyDescriptor.Attributes)
					if (attr.GetType().Equals(typeof(GlobalizedPropertyAttribute)))
					{
						key = ((GlobalizedPropertyAttribute)attr).Description;
						table = ((GlobalizedPropertyAttribute)attr).Table;
					}

				if (table.Length == 0)
					table = basePropertyDescriptor.ComponentType.Namespace + "." + basePropertyDescriptor.ComponentType.Name;
				if (key.Length == 0)
					key = basePropertyDescriptor.DisplayName;

				localizedDescription = GetLocalizedDescription(key);
				// A missing description becomes an empty string rather than null.
				if (localizedDescription == null)
					localizedDescription = "";

				return localizedDescription;
			}
		}

		protected virtual string GetLocalizedDescription(string key)
		{
			// For prefix "Shape_" and key "Width" this looks up "Shape_Width_description".
			return DPResources.GetString(resourcePrefix + key + "_description");
		}

		/// <summary>
		/// Reading, resetting, serializing and setting values all defer to the wrapped descriptor.
		/// </summary>
		public override object GetValue(object component)
		{
			return basePropertyDescriptor.GetValue(component);
		}

		public override bool IsReadOnly
		{
			get{return basePropertyDescriptor.IsReadOnly;}
		}

		public override string Name
		{
			get{ return basePropertyDescriptor.Name;}
		}

		public override string Category
		{
			get{
				string category=base.Category;
				// Only the exact category text "General" is translated; any other category passes
				// through unchanged.
				if("General".Equals(category))
				{
					return DPResources.GetString("$category_general");
				}
				return category;
			}
		}

		public override Type PropertyType
		{
			get{return basePropertyDescriptor.PropertyType;}
		}

		public override void ResetValue(object component)
		{
			basePropertyDescriptor.ResetValue(component);
		}

		public override bool ShouldSerializeValue(object component)
		{
			return basePropertyDescriptor.ShouldSerializeValue(component);
		}

		public override void SetValue(object component, object value)
		{
			basePropertyDescriptor.SetValue(component, value);
		}
	}
}
