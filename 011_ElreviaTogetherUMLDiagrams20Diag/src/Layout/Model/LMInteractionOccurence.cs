using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// An interaction use: a "ref" frame over the lifelines it covers.
  /// </summary>
  class LMInteractionOccurence : LMVisibleFrameWithPentagon
  {
    internal LMInteractionOccurence(IDiagramNode diagramNode)
      : base(diagramNode)
    {
    }

    protected override int getPentagonOffset()
    {
      return 0;
    }
  }
}
