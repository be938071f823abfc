using System.Drawing;
using Elrevia.Together.OpenAPI3.Actions.Utils;
using Elrevia.Together.UMLDiagrams1x.Common.Actions;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions
{
    /// <summary>
    /// Creates a fork or join bar (of an activity or a state machine) drawn solid black, like the
    /// UML 1.x synchronization bar.
    /// </summary>
    public class ForkJoinCreateAction : BaseCreateNodeActionWithSpecColors
    {
        public ForkJoinCreateAction(AbstractAction.ActionInitializer initializer, string metaclassToCreate, string linkActionId)
            : base(initializer, metaclassToCreate, null, linkActionId, Color.Black, Color.Empty)
        {
        }

        public ForkJoinCreateAction(AbstractAction.ActionInitializer initializer, string metaclassToCreate)
            : this(initializer, metaclassToCreate, null)
        {
        }
    }
}
