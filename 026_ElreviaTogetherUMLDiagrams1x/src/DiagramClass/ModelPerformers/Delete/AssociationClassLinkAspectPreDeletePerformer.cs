/*
 * Before a link aspect is deleted, deletes its association class unless it is already deleted. The
 * isExecuting flag stops re-entry on this instance during that cascade and is reset in finally
 * even when the delete throws.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Delete
{
	internal class AssociationClassLinkAspectPreDeletePerformer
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
                Entity clazz = ClassUtils.CollectAssociationClass(entity).Class;
                if (clazz != null && !clazz.isDeleted())
                    clazz.delete();
			}
			finally
			{
				isExecuting = false;
			}
		}
	}
}
