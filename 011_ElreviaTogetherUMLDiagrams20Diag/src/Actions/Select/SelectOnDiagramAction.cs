/*
 * Base action that shows on a diagram an element derived from the current subject. Subclasses
 * supply that element by overriding GetElementToShowOnDiagram, which returns null here.
 * IsApplicable and PostApply both call it, so the action is offered only for subjects that map to
 * an element.
 */
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Diagram;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Actions.Select
{
    class SelectOnDiagramAction : AbstractAction
    {
        public SelectOnDiagramAction(AbstractAction.ActionInitializer initializer) : base(initializer)
        {
        }



        public override bool IsApplicable(IActionContext context)
        {
            Entity subject = ModelSearchHelper.GetEntity(context.Subject);
            Entity elementToShowOnDiagram = GetElementToShowOnDiagram(subject);
            return (elementToShowOnDiagram != null);
        }



        /// <summary>
        /// Does no work and reports success; showing the element happens in PostApply.
        /// </summary>
        public override bool Apply(IActionContext context)
        {
            return true;
        }

        public override void PostApply(IActionContext context)
        {

            // The element is looked up again here rather than kept from IsApplicable.
            Entity subject = ModelSearchHelper.GetEntity(context.Subject);

            Entity subjectToShowInDiagram = GetElementToShowOnDiagram(subject);

            if (subjectToShowInDiagram != null)
            {
                DiagramManagerAccess.Manager.showElementOnDiagram(subjectToShowInDiagram, true);
            }
        }


        protected virtual Entity GetElementToShowOnDiagram(Entity subj)
        {
            return null;
        }
    }
}
