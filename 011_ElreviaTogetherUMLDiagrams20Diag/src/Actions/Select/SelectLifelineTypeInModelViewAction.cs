/*
 * Selects, in the model view, the type that InteractionModelHelper.GetType reports for the diagram
 * subject.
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
    class SelectLifelineTypeInModelViewAction : SelectInModelViewAction
    {
        public SelectLifelineTypeInModelViewAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }


        protected override Entity GetElementToShowOnDiagram(Entity subj)
        {
            // A null type makes the inherited IsApplicable return false.
            return InteractionModelHelper.GetType(subj); 
        }

       
    }
}
