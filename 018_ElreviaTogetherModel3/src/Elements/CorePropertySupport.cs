/*
 * Tells whether a property name belongs to the set of core property names, and computes the values
 * of some of them from the element itself rather than from its stored properties. The name set is
 * seeded statically and can be extended or shrunk at runtime.
 */
using System.Collections;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Model3.Elements
{
	internal class CorePropertySupport
	{
		private const string CACHED_REG_CLASS = "$cached_regclass";
		#region support of 'core' properties $metaclass, $ReadOnly, $language, $rootNamespace, $registrationClass

		static CorePropertySupport()
		{
			// Only the keys matter, because IsCoreProperty tests membership and this class never
			// reads the stored values.
			m_htNames = new Hashtable();
			m_htNames.Add("$metaclass", "$metaclass");
			m_htNames.Add("$ReadOnly", "$ReadOnly");
			m_htNames.Add("$language", "$language");
			m_htNames.Add("$rootNamespace", "$rootNamespace");
			m_htNames.Add("$registrationClass",	"$registrationClass" );
		}

		public static bool IsCoreProperty(string sName)
		{
			return m_htNames.ContainsKey(sName);
		}

		public static string GetPropertyValue(string propName, ElementImpl element)
		{
			string value = null;

			switch(propName)
			{
				case "$metaclass":
					value = element.getUniqueName().getMetaclass();
					break;
				case "$language":
					// Takes the language of the registry item's first descriptor and falls back to
					// the parent's $language when that is null.
					value = element.RegistryItem.getDescriptors()[0].getLanguage();
					if (value == null && element.getParent() != null)
						value = ((PropertyMap)element.getParent()).getPropertyValue("$language");
					break;
				case "$registrationClass":
					//1. if the property is set, return the property value
					//2. if the element is created in the editorstate with different registration class name
					//      return the value cached by updateStaticHashtable (called becuase of getCachedNamePrefix method)
					//3. else getMetaclass
					value = element.InternalGetProperty(propName);
					if (value == null)
					{
						value = element.CachedRegClass;
						if (value == null)
							value = element.getUniqueName().getMetaclass();
					}
					else
						element.CachedRegClass = value;
					break;
				default:
					// Clears the cached value first, so every other property is read fresh on each
					// call.
					element.ClearPropertyCache(propName);
					value = element.InternalGetProperty(propName);
					break;
			}

			return value;
		}

		internal static void AddCoreProperty(string propertyName)
		{
			m_htNames[propertyName] = m_htNames;
		}

		internal static void RemoveCoreProperty(string propertyName)
		{
			m_htNames.Remove(propertyName);
		}

		private static Hashtable m_htNames;
		#endregion
	}
}
