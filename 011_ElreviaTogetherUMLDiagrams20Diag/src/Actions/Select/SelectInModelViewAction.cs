/*
 * Base action that selects a model element derived from the diagram subject in the model view tree
 * and then shows the model explorer. Subclasses supply that element by overriding
 * GetElementToShowOnDiagram. IsApplicable and PostApply both call it, so the action is offered
 * only when it returns non-null. The base version returns null, which leaves the action
 * inapplicable unless a subclass overrides it.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

using Elrevia.Together.Diagram.Basics.Actions;

using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Utils;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Select
{
    class SelectInModelViewAction : BaseDiagramAction
    {

        public SelectInModelViewAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }



        /// <summary>
        /// Always true; whether the action is offered is decided by IsApplicable.
        /// </summary>
        public override bool CanApply(IActionContext objContext)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        { 
            Entity subject = ModelSearchHelper.GetEntity(context.Subject);
            
            Entity subjectToShowInMV = GetElementToShowOnDiagram(subject);
            if (subjectToShowInMV != null)
            {
                // The tree selection is keyed by the integer ID taken from the element's unique
                // name.
                int id = subjectToShowInMV.getUniqueName().getID();
                ModelViewAccess.GetInstance().ModelViewTree.Selection.SetSelection(id);
                IIdeService ideService = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
                ideService.ShowModelExplorer(true); 
            }
        }

        public override bool IsApplicable(IActionContext context)
        {
            Entity subject = ModelSearchHelper.GetEntity(context.Subject);
            Entity elementToShowOnDiagram = GetElementToShowOnDiagram(subject);
            return (elementToShowOnDiagram != null);
        }

        protected virtual Entity GetElementToShowOnDiagram(Entity subj)
        {
            return null;
        }

    }
}
