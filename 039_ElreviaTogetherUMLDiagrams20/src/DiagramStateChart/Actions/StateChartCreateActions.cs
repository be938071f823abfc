using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.UMLDiagrams20.DiagramStateChart.Actions
{
    /// <summary>
    /// Creates an element of the state machine that holds its vertices in a region, and gives the
    /// new element its first region, as a state machine (and a composite state) always has one.
    /// </summary>
    internal abstract class CreateWithRegionAction : BaseCreateNodeAction
    {
        protected CreateWithRegionAction(AbstractAction.ActionInitializer initializer, string metaclassToCreate, string linkActionId)
            : base(initializer, metaclassToCreate, null, linkActionId)
        {
        }

        protected override Entity CreateEntity(Entity parent, string metaclass, Entity template, IActionContext context)
        {
            Entity created = base.CreateEntity(parent, metaclass, template, context);
            if (created != null && NeedsRegion)
            {
                created.createChildEntity("Region20", null);
            }
            return created;
        }

        /// <summary>Whether the new element gets a region.</summary>
        protected abstract bool NeedsRegion { get; }
    }

    /// <summary>Creates a state machine with its first region.</summary>
    internal class StateMachineCreateAction : CreateWithRegionAction
    {
        public StateMachineCreateAction(AbstractAction.ActionInitializer initializer, string linkActionId)
            : base(initializer, "StateMachine", linkActionId)
        {
        }

        public StateMachineCreateAction(AbstractAction.ActionInitializer initializer)
            : this(initializer, null)
        {
        }

        protected override bool NeedsRegion
        {
            get { return true; }
        }
    }

    /// <summary>Creates a simple state in a region; it becomes composite when a region is added.</summary>
    internal class StateCreateAction : CreateWithRegionAction
    {
        public StateCreateAction(AbstractAction.ActionInitializer initializer, string linkActionId)
            : base(initializer, "State20", linkActionId)
        {
        }

        public StateCreateAction(AbstractAction.ActionInitializer initializer)
            : this(initializer, null)
        {
        }

        protected override bool NeedsRegion
        {
            get { return false; }
        }
    }
}
