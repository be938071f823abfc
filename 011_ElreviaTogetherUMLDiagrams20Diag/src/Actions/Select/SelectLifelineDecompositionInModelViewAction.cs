/*
 * Selects, in the model view, the decomposition reached from the diagram subject through its
 * decomposition link.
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
    class SelectLifelineDecompositionInModelViewAction : SelectInModelViewAction
    {

        public SelectLifelineDecompositionInModelViewAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }


        protected override Entity GetElementToShowOnDiagram(Entity subj)
        {
            // With no decomposition link the method returns null, which makes the base action
            // inapplicable.
            Entity link = InteractionModelHelper.GetLinkToDecomposition(subj);
            if (link == null)
            {
                return null;
            }
            // The selected element is the link's destination, not the link itself.
            return (link as Link).Destination as Entity;
        }
    }
}
