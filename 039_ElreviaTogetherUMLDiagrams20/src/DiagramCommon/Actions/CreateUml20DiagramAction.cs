using Elrevia.Together.Diagram.Basics.Actions;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Utils;

namespace Elrevia.Together.UMLDiagrams20.DiagramCommon.Actions
{
    /// <summary>
    /// Fixes the diagram profile to "uml20" so callers pass only the metaclass. Like the UML 1.x
    /// kinds, every 2.0 kind is offered by the new-diagram dialog.
    /// </summary>
    public class CreateUml20DiagramAction : BaseCreateDiagramAction
    {
        public CreateUml20DiagramAction(AbstractAction.ActionInitializer initializer, string metaclass) : base(InNewDiagramDialog(initializer),
            metaclass, "uml20")
        {
        }

        private static AbstractAction.ActionInitializer InNewDiagramDialog(AbstractAction.ActionInitializer initializer)
        {
            if (!initializer.UseAreas.Contains(ActionUseArea.InNewDiagramDialog))
            {
                initializer.UseAreas.Add(ActionUseArea.InNewDiagramDialog);
            }
            return initializer;
        }
    }
}
