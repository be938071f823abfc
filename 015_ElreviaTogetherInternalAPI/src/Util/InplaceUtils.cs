/*
 * Parses and builds the text of in-place label edits for model elements: stereotype markers, UML
 * visibility signs, names or aliases, and comma-separated multi-valued properties. Values are read
 * and written through PropertyMap and Element, and error messages are formatted from core string
 * resources. The split and join helpers define the ", " list format shared by the multi-value
 * readers and writers.
 */
using System;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Utils;

namespace Elrevia.Together.InternalAPI.Util
{
	public sealed class InplaceUtils
	{
		private InplaceUtils()
		{
		}

		private const string START_STEREOTYPE_CHAR = "<<";
		private const string END_STEREOTYPE_CHAR = ">>";

		/// <summary>
		/// Returns the text between a leading "&lt;&lt;" and the first "&gt;&gt;". It returns null
		/// when the string is null, lacks the prefix or has no "&gt;&gt;". Example:
		/// "&lt;&lt;entity&gt;&gt; Foo" finds "&gt;&gt;" at 8 and returns Substring(2, 6),
		/// "entity"; "&lt;&lt;&gt;&gt;" returns "".
		/// </summary>
		public static string GetStereotype(string str)
		{
			string strStereotype = null;
			if (str != null && str.StartsWith(START_STEREOTYPE_CHAR))
			{
				int nIndex = str.IndexOf(END_STEREOTYPE_CHAR);
				if (nIndex > 0)
				{
					strStereotype = str.Substring(2, nIndex - 2);
				}
			}
			return strStereotype;
		}

		public static string CreateStereotype(string str)
		{
			return START_STEREOTYPE_CHAR + str + END_STEREOTYPE_CHAR + " ";
		}

		/// <summary>
		/// Keeps the text after the first "&gt;&gt;", trimmed, so "&lt;&lt;x&gt;&gt; Foo" gives
		/// "Foo" and the trailing space from CreateStereotype disappears.
		/// </summary>
		public static string CutStereotype(string str)
		{
			int nIndex = str.IndexOf(END_STEREOTYPE_CHAR);
			return str.Substring(nIndex + 2).Trim();
		}

		/// <summary>
		/// Maps a visibility name to its sign followed by a space. "internal", "protected internal"
		/// and unknown names give "", so GetVisibility cannot map them back.
		/// </summary>
		public static string GetVisibilitySign(string visibility)
		{
            string strVisibilityChar = "";

		    switch (visibility)
				{
					case "public":
						strVisibilityChar = "+ ";
						break;
					case "internal":
						strVisibilityChar = "";
						break;
					case "protected":
						strVisibilityChar = "# ";
						break;
					case "protected internal":
						strVisibilityChar = "";
						break;
					case "private":
						strVisibilityChar = "- ";
						break;
					case "package":
						strVisibilityChar = "~ ";
						break;
					default:
						break;
				}

			return strVisibilityChar;
		}
		public static string GetVisibility(string str)
		{
			string strVisibility = null;
			if (str != null)
			{
				// Only the first character counts, and an empty string reads as '\0'. Null or an
				// unlisted first character returns null; "+foo" gives "public" and "foo" gives
				// null.
				char ch = str.Length > 0 ? str[0] : '\0';
				switch (ch)
				{
					case '+':
						strVisibility = "public";
						break;
					case '#':
						strVisibility = "protected";
						break;
					case '-':
						strVisibility = "private";
						break;
					case '~':
						strVisibility = "package";
						break;
					default:
						break;
				}
			}
			return strVisibility;
		}

		private static string GetLocalizedProperty(string property, Element element)
		{
			// Looks up the display name of a property under "PropertyName" for the element's
			// registration class and its "$language" value.
			return ResourcesAccess.ResManager.GetStringResource("PropertyName", property, element.getMetaInfo().TheRegistrationClass, ((PropertyMap) element).getPropertyValue("$language"));
		}

		public static string GetCannotSetVisibilityMessage(string visibility, Element element)
		{
			string strKeyFormat = ResourcesAccess.ResManager.CoreResourceProvider().GetString("cannot_set_visibility_format");
			return System.String.Format(strKeyFormat, GetLocalizedProperty(visibility, element));
		}

		public static string GetCannotSetReturnTypeMessage(string type)
		{
			string strKeyFormat = ResourcesAccess.ResManager.CoreResourceProvider().GetString("cannot_set_returntype_format");
			return System.String.Format(strKeyFormat, type);
		}

		public static string GetCannotSetTypeMessage(string type)
		{
			string strKeyFormat = ResourcesAccess.ResManager.CoreResourceProvider().GetString("cannot_set_type_format");
			return System.String.Format(strKeyFormat, type);
		}

		public static string GetCannotSetPropertyMessage(string propName, string val, Element element)
		{
			string propertyValue = GetLocalizedProperty(propName, element);
			string strKeyFormat = ResourcesAccess.ResManager.CoreResourceProvider().GetString("cannot_set_property_format");
			return System.String.Format(strKeyFormat, propertyValue, val);
		}

		/// <summary>
		/// Pairs with GetVisibility: drops the sign and trims, so "+ foo" gives "foo". The string
		/// needs at least one character for Substring(1).
		/// </summary>
		public static string CutVisibility(string str)
		{
			// remove only 1 char
			return str.Substring(1).Trim();
		}

		/// <summary>
		/// Writes to "Alias" when the entity has a non-blank alias, otherwise to "$name", which is
		/// the same choice CanSetNameOrAlias makes. Returns true without writing when the value is
		/// already equal; otherwise returns true only if setPropertyValue returned non-null.
		/// </summary>
		public static bool SetNameOrAlias(Entity entity, string name, Element template)
		{
			bool retValue = true;

			string alias = ((PropertyMap) entity).getPropertyValue( "Alias");
			string oldName = ((PropertyMap) entity).getPropertyValue("$name");

			if ( alias == null || alias.Trim().Length == 0)
			{
				if (oldName != name)
				{
					retValue = (((Element) entity).setPropertyValue( "$name", name, template) != null);
				}
			}
			else
			{
				if (alias != name)
				{
					retValue = (((Element) entity).setPropertyValue( "Alias", name, template) != null);
				}
			}
			return retValue;
		}

		public static bool CanSetNameOrAlias( Entity entity, string name, Element template)
		{
			bool retValue = false;

			string alias = ((PropertyMap) entity).getPropertyValue( "Alias");

			if ( alias == null || alias.Trim().Length == 0)
			{				
				retValue = ((Element) entity).canSetPropertyValue( "$name", name, template);				
			}
			else
			{
				retValue = ((Element) entity).canSetPropertyValue( "Alias", name, template);				
			}
			return retValue;
		}

		/// <summary>
		/// Joins the displayed values with ", ", skipping values that are null or empty after
		/// conversion; a null enumeration yields "". Example: "a", "", "b" give "a, b".
		/// </summary>
		public static string GetMultiPropertyValue(Element element, string propertyName, IPropertyValueConverter converter)
		{
			System.Text.StringBuilder multiValue = new System.Text.StringBuilder("");
			Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration propEnum = ((PropertyMap) element).properties( propertyName);

			while (propEnum != null && propEnum.hasMoreElements())
			{
				string val = ((Elrevia.Together.OpenAPI3.Model.Elements.Property) propEnum.next()).getValue();
				if (converter != null)
				{
					val = converter.ConvertToDisplayValue(val);
				}

				if (val != null && val.Length != 0)
				{
					if (multiValue.Length > 0)
					{
						multiValue.Append(", ");
					}
					multiValue.Append(val);
				}
			}
			return multiValue.ToString();
		}

		/// <summary>
		/// Unlike GetMultiPropertyValue, keeps raw values as read, empty ones included, and applies
		/// no converter.
		/// </summary>
		public static string[] GetMultiPropertyValues(Element element, string propertyName)
		{
			System.Collections.ArrayList values = new System.Collections.ArrayList();

			Elrevia.Together.OpenAPI3.Model.Enums.PropertyEnumeration propEnum = ((PropertyMap) element).properties(propertyName);
			while (propEnum.hasMoreElements())
			{
				values.Add(((Elrevia.Together.OpenAPI3.Model.Elements.Property) propEnum.next()).getValue());
			}

			return (string[]) values.ToArray( typeof(string));
		}

		/// <summary>
		/// Splits and converts the text, replaces the property's values through PropertyUtils, and
		/// returns the property as read back afterwards.
		/// </summary>
		public static Property SetMultiPropertyValue(Element element, string propertyName, string propertyValue, IPropertyValueConverter converter)
		{
			string[] values = SplitMultiValue(element, propertyValue, converter);
			PropertyUtils.ChangeMultiProperty( element, propertyName, values);		
			return ((PropertyMap) element).getProperty( propertyName);
		}
		
		/// <summary>
		/// Checks each split value on its own. An empty list passes, so blank text is accepted.
		/// </summary>
		public static bool CanSetMultiPropertyValue( Element element, string propertyName, string propertyValue, IPropertyValueConverter converter)
		{
			System.Collections.ICollection values = SplitMultiValue(element, propertyValue, converter);
			foreach (string val in values)
			{
				if (!((PropertyMap) element).canSetPropertyValue(propertyName, val))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Joins with ", " without skipping anything, so {"a", "", "b"} gives "a, , b".
		/// </summary>
		public static string JoinMultiValue(string[] vals)
		{
			System.Text.StringBuilder multiValue = new System.Text.StringBuilder();

			foreach (string val in vals)
			{
				if (multiValue.Length > 0)
				{
					multiValue.Append(", ");
				}
				multiValue.Append(val);
			}

			return multiValue.ToString();
		}

		/// <summary>
		/// Splits on commas, trims, and drops empty values both before and after conversion, so "
		/// a, ,b " gives {"a", "b"}. A value containing a comma cannot survive a join and a split.
		/// </summary>
		public static string[] SplitMultiValue(Element element, string multiValue, IPropertyValueConverter converter)
		{
			System.Collections.ArrayList values = new System.Collections.ArrayList();

			if (multiValue != null)
			{
				foreach (string s in multiValue.Split(','))
				{					
					string val = s.Trim();
					if (val.Length != 0)
					{						
						if (converter != null)
						{
							val = converter.ConvertFromDisplayValue(val);
						}

						if (val != null && val.Length != 0)
						{
							values.Add(val);
						}
					}
				}
			}

			return (string[]) values.ToArray(typeof(string));
		}
	}
}
