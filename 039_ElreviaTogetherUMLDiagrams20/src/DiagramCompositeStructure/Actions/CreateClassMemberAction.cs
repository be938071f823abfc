using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCompositeStructure.Actions
{
    /// <summary>
    /// Creates a member of a structured classifier (a part or a collaboration occurrence) inside
    /// the selected class or collaboration.
    /// </summary>
    internal class CreateClassMemberAction : BaseCreateNodeAction
    {
        public CreateClassMemberAction(AbstractAction.ActionInitializer initializer, string metaclassToCreate, string linkActionId)
            : base(initializer, metaclassToCreate, null, linkActionId)
        {
        }

        public CreateClassMemberAction(AbstractAction.ActionInitializer initializer, string metaclassToCreate)
            : this(initializer, metaclassToCreate, null)
        {
        }
    }

    /// <summary>A part its owner holds by reference ("@isAggregatedByReference"), drawn dashed.</summary>
    internal class CreateReferencedPartAction : CreateClassMemberAction
    {
        public CreateReferencedPartAction(AbstractAction.ActionInitializer initializer, string linkActionId)
            : base(initializer, "Part20", linkActionId)
        {
        }

        public CreateReferencedPartAction(AbstractAction.ActionInitializer initializer)
            : this(initializer, null)
        {
        }

        public override bool Apply(IActionContext context)
        {
            AddElementPropertyToContext(context, "@isAggregatedByReference", "true");
            return base.Apply(context);
        }
    }
}
