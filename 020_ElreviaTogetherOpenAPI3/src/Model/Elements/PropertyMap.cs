using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>A set of named string properties.</summary>
	public interface PropertyMap
	{
		String getPropertyValue(String propertyName);

		Property getProperty(String propertyName);

		bool hasProperty(String propertyName);

		bool hasPropertyValue(String propertyName, String propertyValue);

		PropertyEnumeration properties();

		PropertyEnumeration properties(String propertyName);

		ICollection propertyNames();

		bool canSetPropertyValue(String propertyName, String propertyValue);

		Property setPropertyValue(String propertyName, String propertyValue);

		bool canAddProperty(String propertyName, String propertyValue);

		Property addProperty(String propertyName, String propertyValue);
	}
}
