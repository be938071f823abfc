using System;

using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/**
	 * This class serves as a filter for properties of DesignEntities combined with DesignEntityFilter
	 */
	internal class PropertyFilter : IPropertyFilter
	{
		/// <summary>
		/// A null entity filter accepts every entity, and a null name accepts every property.
		/// </summary>
		private IEntityFilter myEntityFilter;
		private String myPropertyName;

		/** constructor */
		public PropertyFilter(IEntityFilter entityFilter, String propertyName)
		{
			myEntityFilter = entityFilter;
			myPropertyName = propertyName;
		}

		/** if property passes through this filter */
		public bool test(Entity entity, String propertyName)
		{
			// The entity check runs before the property name comparison.
			if (myEntityFilter != null && !myEntityFilter.test(entity))
			{
				return false;
			}
			// Names are compared with an ordinal, case-sensitive String.Equals.
			if (myPropertyName != null && !myPropertyName.Equals(propertyName))
			{
				return false;
			}

			return true;
		}
	}
}
