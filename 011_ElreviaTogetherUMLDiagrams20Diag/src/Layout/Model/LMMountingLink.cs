using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// Ties a mounting region on a lifeline to the frame it mounts; the region's top and bottom are
  /// passed on to the frame through it.
  /// </summary>
  public class LMMountingLink
  {
    readonly IDiagramLink myDiagramLink;
    LMFrame myFrame;
    LMMountingRegion myMountingRegion;

    internal LMMountingLink(IDiagramLink diagramLink)
    {
      myDiagramLink = diagramLink;
    }

    internal IDiagramLink getDiagramLink()
    {
      return myDiagramLink;
    }

    internal LMFrame getFrame()
    {
      return myFrame;
    }

    internal void setFrame(LMFrame frame)
    {
      myFrame = frame;
    }

    internal LMMountingRegion getMountingRegion()
    {
      return myMountingRegion;
    }

    internal void setMountingRegion(LMMountingRegion mountingRegion)
    {
      myMountingRegion = mountingRegion;
    }

    /// <summary>
    /// The link runs straight down at x.
    /// </summary>
    internal void setXPosition(int x)
    {
      Point[] points = myDiagramLink.LinkShape.getPointArray();
      if (points == null || points.Length == 0)
        return;
      for (int i = 0; i < points.Length; i++)
        points[i].X = x;
      myDiagramLink.LinkShape.setPoints(points);
    }

    internal void setFrameTopPosition(int pos)
    {
      if (myFrame != null)
        myFrame.setTopByLayout(pos);
    }

    internal void setFrameBottomPosition(int pos)
    {
      if (myFrame != null)
        myFrame.setBottomByLayout(pos);
    }
  }
}
