using System;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.OpenAPI3.Model.Elements
{
	/// <summary>A model element: an entity or a reference to one.</summary>
	public interface Element : PropertyMap
	{
		UniqueName getUniqueName();

		Entity getParent();

		Model getModel();

		MetaInfo getMetaInfo();

		bool canDelete();

		void delete();

		bool isDeleted();

		bool IsCut();

		Object getObjectPropertyValue(String propertyName);

		Enumeration objectPropertyValues(String propertyName);

		bool canSetObjectPropertyValue(String propertyName, Object propertyValue);

		void setObjectPropertyValue(String propertyName, Object propertyValue);

		bool canSetPropertyValue(String propertyName, String propertyValue, Element template);

		Property setPropertyValue(String propertyName, String propertyValue, Element template);
	}
}
