/*
 * Accepts an entity when its registration class or metatype is in a given list and, optionally,
 * when a named property holds a given value. A null list skips the type check, and a null property
 * name skips the property check. The unique flag switches the property check between "exactly this
 * single value, or absent when the value is null" and "any occurrence equals the value".
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/**
	 * This class serves as a filter for designEntities
	 */
	internal class EntityFilter : IEntityFilter
	{

		/** The possible values of the registration class or metatype attribute. */
		private String[] myRegistrationClassesOrMetatypes;

		/** property name for filtering */
		private String myPropertyName;

		/** property value for filtering */
		private String myPropertyValue;

		/** indicator of uniqueness of property with given name */
		private bool myUniqueProperty;

		/** constructor */
		public EntityFilter(String registrationClassOrMetatype) :
			this(registrationClassOrMetatype, null, null, false)
		{
			
		}

		/** constructor */
		public EntityFilter(String[] registrationClassesOrMetatypes) :
			this(registrationClassesOrMetatypes, null, null, false)
		{
		}

		/** constructor */
		public EntityFilter(String[] registrationClassesOrMetatypes,
				String propertyName, String propertyValue, bool uniqueProperty)
		{
			myRegistrationClassesOrMetatypes = registrationClassesOrMetatypes;
			myPropertyName = propertyName;
			myPropertyValue = propertyValue;
			myUniqueProperty = uniqueProperty;
		}

		/** constructor */
		public EntityFilter(String registrationClassOrMetatype,
				String propertyName, String propertyValue, bool uniqueProperty) :
			this(new String[] {registrationClassOrMetatype}, propertyName, propertyValue, uniqueProperty)
		{
		}

		/** return string representation of this */
		public override String ToString()
		{
			return "\tmyRegClassOrMt= " + ((myRegistrationClassesOrMetatypes != null) ?
					myRegistrationClassesOrMetatypes.ToString() : "null") +
					", myPropName=" + (myPropertyName != null ? myPropertyName : "null") +
					", myPropValue=" + (myPropertyValue != null ? myPropertyValue : "null") +
					", unique=" + myUniqueProperty;
		}

		/** if designEntity passes through this filter */
		public bool test(Entity entity)
		{
			// The entity is rejected only when neither its registration class nor its metatype
			// appears in the list; for example, {"mt:design:Class"} accepts an entity whose
			// metatype is mt:design:Class whatever its registration class.
			if (myRegistrationClassesOrMetatypes != null &&
					Array.IndexOf(myRegistrationClassesOrMetatypes,
							entity.getMetaInfo().TheRegistrationClass) == -1 &&
					Array.IndexOf(myRegistrationClassesOrMetatypes,
							entity.getMetaInfo().TheMetaType) == -1)
			{
				return false;
			}
			if (myPropertyName != null)
			{
				if (myUniqueProperty)
				{
					PropertyEnumeration propEnum = entity.properties(myPropertyName);
					// With uniqueness and no expected value, the property must be absent, so even
					// one occurrence fails.
					if (myPropertyValue == null)
					{
						if (propEnum.getCount() != 0)
						{
							return false;
						}
						// else (property empty) continue
					}
					else
					{
						// A non-null expected value must be the only occurrence, so two
						// @stereotype values fail even if one of them matches.
						if (propEnum.getCount() != 1 ||
						   !myPropertyValue.Equals(entity.getPropertyValue(myPropertyName)))
						{
							return false;
						}
					}
				}
				else
				{
					// Non-unique mode scans the occurrences and passes on the first equal value;
					// for example, @stereotype values {persistent, struct} match a filter for
					// struct.
					bool foundValue = false;
					PropertyEnumeration propEnum = entity.properties(myPropertyName);
					while (propEnum.hasMoreElements())
					{
						Property prop = propEnum.next();
						if (myPropertyValue.Equals(prop.getValue()))
						{
							foundValue = true;
							break;
						}
					}
					if (!foundValue)
					{
						return false;
					}
				}
			}

			return true;
		}
	}
}
