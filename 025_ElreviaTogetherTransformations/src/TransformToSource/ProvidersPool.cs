/*
 * Holds the single registry that maps filters, optionally tied to a target language, to entity
 * providers and property providers. Lookups return the provider of the first matching filter.
 * Registration goes through the add overloads, and lookup through getEntityProvider and
 * getPropertyProvider. Both tables are Hashtables keyed by FilterItem objects, so candidates are
 * tried in the table's enumeration order, not in registration order.
 */
using System;
using System.Collections;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;

namespace Elrevia.Together.Transformations.TransformToSource
{
	internal class ProvidersPool : IProvidersPool
	{
		private static ProvidersPool ourInstance = null;

		/// <summary>
		/// FilterItem keys use default reference equality, so every add inserts a new entry, and
		/// the same filter can be registered several times, for example once per language.
		/// </summary>
		private Hashtable myEntityProviders, myPropertyProviders;

		/** The pool is a singleton */
		private ProvidersPool()
		{
			myEntityProviders = new Hashtable();
			myPropertyProviders = new Hashtable();
		}

		/** Provides access to the singleton instance */
		public static ProvidersPool Instance
		{
			get
			{
				// Created lazily on first access; DoInitialize fills this one instance.
				if (ourInstance == null)
				{
					ourInstance = new ProvidersPool();
				}
				return ourInstance;
			}
		}

		/** returns string representation of this object */
		public override String ToString()
		{
			StringBuilder builder = new StringBuilder();
			builder.Append(base.ToString());
			builder.Append("\n\n--entity providers:--\n");

			foreach (FilterItem filterItem in myEntityProviders.Keys)
			{
				builder.Append("\t[" + (filterItem.myLanguage != null ? filterItem.myLanguage : "") + "] " +
						filterItem.myEntityFilter + "\n");
			}

			return builder.ToString();
		}

		public void add(String language, IEntityFilter filter, IEntityProvider provider)
		{
			myEntityProviders.Add(new FilterItem(language, filter), provider);
		}

		public void add(IEntityFilter filter, IEntityProvider provider)
		{
			add(null, filter, provider);
		}

		public void add(String language, IPropertyFilter filter, IPropertyProvider provider)
		{
			myPropertyProviders.Add(new FilterItem(language, filter), provider);
		}

		public void add(IPropertyFilter filter, IPropertyProvider provider)
		{
			add(null, filter, provider);
		}

		/** Implementation of the IProvidersPool interface */
		public IEntityProvider getEntityProvider(String language, Entity designEntity)
		{
			foreach (FilterItem filterItem in myEntityProviders.Keys)
			{
				// A null language on an entry means it applies to every language; otherwise the
				// requested language must match the stored string exactly, for example "csharp".
				if (filterItem.myLanguage == null || filterItem.myLanguage.Equals(language))
				{
					if (filterItem.myEntityFilter.test(designEntity))
					{
						return myEntityProviders[filterItem] as IEntityProvider;
					}
				}
			}

			return null;
		}

		public IPropertyProvider getPropertyProvider(String language, Entity designEntity, String propertyName)
		{
			foreach (FilterItem filterItem in myPropertyProviders.Keys)
			{
				if (filterItem.myLanguage == null || filterItem.myLanguage.Equals(language))
				{
					// For delphi entries only, a request for $abstract on an entity whose parent's
					// registration class is rc:design:Interface or rc:design:Interface20 skips the
					// entry, and the search goes on to the remaining entries.
					if ("delphi".Equals(filterItem.myLanguage) && "$abstract".Equals(propertyName) &&
							designEntity.getParent() != null &&
							designEntity.getParent().getMetaInfo() != null &&
							("rc:design:Interface".Equals(designEntity.getParent().getMetaInfo().TheRegistrationClass) ||
							"rc:design:Interface20".Equals(designEntity.getParent().getMetaInfo().TheRegistrationClass)))
					{
						continue;
					}

					// Property entries are tested with both the entity and the property name, and
					// the first match in enumeration order wins.
					if (filterItem.myPropertyFilter.test(designEntity, propertyName))
					{
						return myPropertyProviders[filterItem] as IPropertyProvider;
					}
				}
			}

			return null;
		}

		/** inner class represents set of filters as an item of which hashmap is composed */
		private class FilterItem
		{
			/// <summary>
			/// Only one filter field is set per item, depending on the constructor used: entity
			/// entries read myEntityFilter and property entries read myPropertyFilter.
			/// </summary>
			public IEntityFilter myEntityFilter;
			public IPropertyFilter myPropertyFilter;
			public String myLanguage;

			/** constructor */
			public FilterItem(String language, IEntityFilter entityFilter)
			{
				myLanguage = language;
				myEntityFilter = entityFilter;
			}

			/** constructor */
			public FilterItem(String language, IPropertyFilter propertyFilter)
			{
				myLanguage = language;
				myPropertyFilter = propertyFilter;
			}
		}
	}
}
