using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// A frame over lifelines. Mounting links tie it to a mounting region on each lifeline it
  /// covers; the regions' tops (and bottoms) share one horizontal constraint, so the vertical
  /// layout puts them at one height, and the frame follows them.
  /// </summary>
  public abstract class LMFrame : LMFrameContainer, LmReshapable
  {
    readonly IDiagramNode myDiagramNode;
    readonly IList myMountingLinks = new ArrayList();
    readonly HorizontalConstraint myTopConstraint;
    readonly HorizontalConstraint myBottomConstraint;
    LMFrameContainer myContainer;

    internal LMFrame(IDiagramNode diagramNode)
    {
      myDiagramNode = diagramNode;
      myTopConstraint = new FrameConstraint(this, true);
      myBottomConstraint = new FrameConstraint(this, false);
    }

    public IDiagramNode getDiagramNode()
    {
      return myDiagramNode;
    }

    internal LMFrameContainer getContainer()
    {
      return myContainer;
    }

    internal void setContainer(LMFrameContainer container)
    {
      myContainer = container;
    }

    /// <summary>
    /// Takes the frame out of its container; its mounting links must be removed before.
    /// </summary>
    internal void delete()
    {
      if (myContainer != null)
        myContainer.removeChildFrame(this);
    }

    internal void addMountingLink(LMMountingLink mountingLink)
    {
      myMountingLinks.Add(mountingLink);
    }

    internal void removeMountingLink(LMMountingLink mountingLink)
    {
      myMountingLinks.Remove(mountingLink);
    }

    internal IEnumerator mountingLinks()
    {
      return myMountingLinks.GetEnumerator();
    }

    internal IList getMountingLinksList()
    {
      return ArrayList.ReadOnly(myMountingLinks);
    }

    internal bool hasAnyMountingLinks()
    {
      return myMountingLinks.Count != 0;
    }

    internal HorizontalConstraint getTopConstraint()
    {
      return myTopConstraint;
    }

    internal HorizontalConstraint getBottomConstraint()
    {
      return myBottomConstraint;
    }

    /// <summary>
    /// A reshaped frame hands its new extent to every mounted region.
    /// </summary>
    public void setJustReshaped(JustReshapedState justReshapedState)
    {
      foreach (LMMountingLink link in myMountingLinks)
      {
        LMMountingRegion region = link.getMountingRegion();
        if (region != null)
          region.setYAndHeightFromFrame(myDiagramNode.Y, myDiagramNode.Height, justReshapedState);
      }
    }

    public virtual void checkConsistancy()
    {
    }

    public virtual int getInnerHorizontalPadding()
    {
      return 10;
    }

    public virtual int getOuterHorizontalPadding()
    {
      return 10;
    }

    internal virtual void setX(int x)
    {
      myDiagramNode.X = x;
    }

    internal virtual void setWidth(int width)
    {
      myDiagramNode.Width = width;
    }

    /// <summary>
    /// Moves the left border and keeps the right one where it is.
    /// </summary>
    internal void setLeftBorderPosByLayout(int x)
    {
      int right = myDiagramNode.X + myDiagramNode.Width;
      setX(x);
      setWidth(right - x);
    }

    internal void setRightBorderPosByLayout(int x)
    {
      setWidth(x - myDiagramNode.X);
    }

    internal void setTopByLayout(int y)
    {
      int bottom = myDiagramNode.Y + myDiagramNode.Height;
      myDiagramNode.Y = y;
      if (bottom > y)
        myDiagramNode.Height = bottom - y;
    }

    internal void setBottomByLayout(int y)
    {
      if (y > myDiagramNode.Y)
        myDiagramNode.Height = y - myDiagramNode.Y;
    }

    /// <summary>
    /// The top or bottom elements of all regions mounted to the frame.
    /// </summary>
    class FrameConstraint : HorizontalConstraint
    {
      readonly LMFrame myFrame;
      readonly bool myTopNotBottom;

      internal FrameConstraint(LMFrame frame, bool topNotBottom)
      {
        myFrame = frame;
        myTopNotBottom = topNotBottom;
      }

      public IList getLifeLineElementsList()
      {
        IList elements = new ArrayList();
        foreach (LMMountingLink link in myFrame.myMountingLinks)
        {
          LMMountingRegion region = link.getMountingRegion();
          if (region == null)
            continue;
          elements.Add(myTopNotBottom ? region.getTopLifeLineElementForConstraint() : region.getBottomLifeLineElementForConstraint());
        }
        return ArrayList.ReadOnly(elements);
      }

      public void elementIsResolved(LifeLineElement lifeLineElement)
      {
      }

      public void elementIsViolated(LifeLineElement lifeLineElement)
      {
      }
    }
  }
}
