using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// An operand of a combined fragment; the fragment sets its X and width.
  /// </summary>
  class LMInteractionOperand : LMFrame
  {
    internal LMInteractionOperand(IDiagramNode diagramNode)
      : base(diagramNode)
    {
    }
  }
}
