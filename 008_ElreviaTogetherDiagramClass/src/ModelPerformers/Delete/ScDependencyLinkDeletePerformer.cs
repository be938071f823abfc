/*
 * Deletes the code element behind a dependency link, if one can be found.
 */
using Elrevia.SCI;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.ModelPerformers.Delete;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DiagramClass.ModelPerformers.Delete
{
	internal class ScDependencyLinkDeletePerformer : SciDeletePerformer
	{
		protected override bool Delete(Entity entity)
		{
			SciElement celement = SciUtils.FindCodeElement((Element)entity);
			if (celement != null)
			{
				celement.Delete();
			}
			// Returns true whether or not a code element was found and deleted.
			return true;
		}
	}
}
