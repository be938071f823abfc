/*
 * Before a connector is deleted, also deletes the link aspect and the class of the same
 * association class, skipping parts already deleted. The isExecuting flag makes re-entrant calls
 * on this instance return at once, and finally resets it even when a delete throws.
 */
using Elrevia.Together.ModelBasics.BasicPerformers;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams1x.DiagramClass.ModelPerformers.Delete
{
	internal class AssociationClassConnectorLinkPreDeletePerformer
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
				AssociationClass assClass = ClassUtils.CollectAssociationClass(entity);
                if (assClass.LinkAspect != null && !assClass.LinkAspect.isDeleted())
				    assClass.LinkAspect.delete();
                if (assClass.Class != null && !assClass.Class.isDeleted())
                    assClass.Class.delete();
			}
			finally
			{
				isExecuting = false;
			}
		}
	}
}
