/*
 * Shows on a diagram the decomposition reached from the diagram subject through its decomposition
 * link.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Select
{
    class SelectLifelineDecompositionOnDiagramAction : SelectOnDiagramAction
    {
        public SelectLifelineDecompositionOnDiagramAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        { }

        protected override Entity GetElementToShowOnDiagram(Entity subj)
        {
            // A missing link yields null, so the base action reports itself inapplicable.
            Entity link = InteractionModelHelper.GetLinkToDecomposition(subj);
            if (link == null)
            {
                return null;
            }
            // The destination end of the link is the element to show.
            return (link as Link).Destination as Entity;
        }
    }
}
