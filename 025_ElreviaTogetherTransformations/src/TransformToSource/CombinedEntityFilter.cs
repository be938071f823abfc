/*
 * Combines other entity filters into one: an entity passes when at least one include filter
 * accepts it and no exclude filter does. Provider registration uses it to cut special cases, such
 * as structs or enum values, out of a broader filter, so those cases do not also match the broad
 * filter's providers.
 */
using System;
using System.Text;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/**
	 * This class represents combination of EntityFilters
	 */
	internal class CombinedEntityFilter : IEntityFilter
	{
		private IEntityFilter[] myFiltersToInclude;
		private IEntityFilter[] myFiltersToExclude;

		/** constructor */
		public CombinedEntityFilter(IEntityFilter filterToInclude,
				IEntityFilter[] filtersToExclude) :
			this(new IEntityFilter[] { filterToInclude }, filtersToExclude)
		{
		}

		/** constructor */
		public CombinedEntityFilter(IEntityFilter[] filtersToInclude,
				IEntityFilter[] filtersToExclude)
		{
			// Null arrays become empty ones so the loops in test and ToString never dereference
			// null; an empty include list makes test reject every entity.
			myFiltersToInclude = (filtersToInclude != null) ? filtersToInclude : new IEntityFilter[0];
			myFiltersToExclude = (filtersToExclude != null) ? filtersToExclude : new IEntityFilter[0];
		}

		/** return string representation of this */
		public override String ToString()
		{
			StringBuilder builder = new StringBuilder();

			builder.Append("\t--include\n");
			for (int i = 0; i < myFiltersToInclude.Length; i++)
			{
				builder.Append("\t\t" + myFiltersToInclude[i] + "\n");
			}

			builder.Append("\t--exclude\n");
			for (int i = 0; i < myFiltersToExclude.Length; i++)
			{
				builder.Append("\t\t" + myFiltersToExclude[i] + "\n");
			}

			return builder.ToString();
		}

		/** if designEntity passes through this filter */
		public bool test(Entity entity)
		{
			bool passedToInclusion = false;
			for (int i = 0; i < myFiltersToInclude.Length; i++)
			{
				if (myFiltersToInclude[i].test(entity))
				{
					passedToInclusion = true;
					break;
				}
			}

			// Exclusions are checked only after inclusion succeeds; for example, a class
			// stereotyped struct passes the mt:design:Class include filter of the class filter but
			// is rejected below by the struct filter.
			if (!passedToInclusion)
			{
				return false;
			}

			for (int i = 0; i < myFiltersToExclude.Length; i++)
			{
				if (myFiltersToExclude[i].test(entity))
				{
					return false;
				}
			}

			return true;
		}
	}
}
