/*
 * Before an association class is deleted, deletes its link aspect unless it is already deleted.
 * The isExecuting flag stops re-entry on this instance during that cascade and is reset in finally
 * even when the delete throws.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Delete
{
	internal class AssociationClassPreDeletePerformer
		: BasicPreDeletePerformer
	{
		private bool isExecuting;

		protected override void PreDelete (Entity entity)
		{
			if (isExecuting)
				return;
			try
			{
				isExecuting = true;
                Entity linkAspect = ClassUtils.CollectAssociationClass(entity).LinkAspect;
                if (linkAspect != null && !linkAspect.isDeleted())
                    linkAspect.delete();
			}
			finally
			{
				isExecuting = false;
			}
		}
	}
}
