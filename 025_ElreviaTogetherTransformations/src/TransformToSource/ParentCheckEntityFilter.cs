using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Transformations.TransformToSource
{
	/**
	 * This class checks whether parent of element is other type
	 */
	internal class ParentCheckEntityFilter : IEntityFilter
	{
		/// <summary>
		/// A null filter means no check for that side.
		/// </summary>
		private IEntityFilter myEntityFilter;
		private IEntityFilter myParentEntityFilter;

		/** constructor */
		public ParentCheckEntityFilter(IEntityFilter entityFilter, IEntityFilter parentEntityFilter)
		{
			myEntityFilter = entityFilter;
			myParentEntityFilter = parentEntityFilter;
		}

		/** if designEntity passes through this filter */
		public bool test(Entity entity)
		{
			if (myEntityFilter != null && !myEntityFilter.test(entity))
			{
				return false;
			}
			// The parent filter is tested against entity.getParent(), not against the entity
			// itself.
			if (myParentEntityFilter != null && !myParentEntityFilter.test(entity.getParent()))
			{
				return false;
			}

			return true;
		}
	}
}
