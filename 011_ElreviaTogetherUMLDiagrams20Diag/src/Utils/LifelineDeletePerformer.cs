/*
 * Deletes each SD20_ExecutionSpecification child of a lifeline before passing the lifeline itself
 * to the base delete.
 */
using System.Collections.Generic;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.ModelPerformers;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils
{
	public class LifelineDeletePerformer : IMDeletePerformer
	{
        protected override bool Delete(Entity lifeline)
        {
			System.Collections.IList execs = ModelSearchHelper.FindChildEntitiesByMetaclass(lifeline, "SD20_ExecutionSpecification");
			foreach (Entity e in execs)
			{
				e.delete();
			}
            // The executions go first, so the base delete sees the lifeline without them.
            return base.Delete(lifeline);
        }
	}
}
