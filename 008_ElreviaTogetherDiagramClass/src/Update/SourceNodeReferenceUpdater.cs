using Elrevia.Together.ModelBasics;
using Elrevia.Together.ModelBasics.BasicUpdaters;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.Update
{
	/// <summary>
	///   Update of references for grouping boundaries.
	/// </summary>
	/// <remarks>
	///   The references will be updated according to the following:
	///   There are some initial outlines:
	///   fields:
	///   (*) references - the set of references
	///   methods:
	///   (*) getUpdateableReferenceCollections - the set of reference kinds within the set of references, that are affected when
	///   the entity is updated
	///   (*) update methods - creates references
	/// </remarks>
	public class SourceNodeReferenceUpdater : BilevelNodeReferenceUpdater
	{
		/// <summary>
		/// Returns the parent of the origin element as the parent reference entity. The cast to
		/// Element throws if origin is not an Element.
		/// </summary>
		public override Entity getParentReferenceEntity(Entity origin, ReferenceCollection refColl)
		{
			//  two association ends always have the same parent
			Entity ret = ((Element) origin).getParent();

			return ret;
		}
	}
}
