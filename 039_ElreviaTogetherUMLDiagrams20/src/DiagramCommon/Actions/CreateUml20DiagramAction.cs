using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions
{
    /// <summary>
    /// Fixes the diagram profile to "uml20" so callers pass only the metaclass.
    /// </summary>
    public class CreateUml20DiagramAction : BaseCreateDiagramAction
    {
        public CreateUml20DiagramAction(AbstractAction.ActionInitializer initializer, string metaclass) : base(initializer,
            metaclass, "uml20")
        {
        }
    }
}
