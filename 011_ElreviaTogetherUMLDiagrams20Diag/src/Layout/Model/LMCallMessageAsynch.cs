using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// An asynchronous call: drawn sloping down to its receive end.
  /// </summary>
  internal class LMCallMessageAsynch : LMCallMessage
  {
    internal LMCallMessageAsynch(IDiagramLink diagramLink)
      : base(diagramLink)
    {
    }

    protected override int getMinSlopeValue()
    {
      return GeometryConstants.Message.MIN_ASYNCHRONOUS_SLOPE_VALUE;
    }
  }
}
