/*
 * Selects, in the model view, the connectable element behind the subject, but only when the
 * subject's represents value has been set.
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
    class SelectLifelinePartInModelViewAction : SelectInModelViewAction
    {
        public SelectLifelinePartInModelViewAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }


        protected override Entity GetElementToShowOnDiagram(Entity subj)
        {
            // The check comes first, so a subject without a represents value gives null and the
            // action is not offered.
            if (InteractionModelHelper.RepresentsWasSet(subj))
            {
                return InteractionModelHelper.GetConnectableElement(subj);
            }
            return null;
        }


    }
}
