using System;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Shapes;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// The lifeline: root container of its brackets. Vertically it offers its head (first element),
  /// its brackets in order, and its tail (last element); horizontally it is placed by its centre
  /// line.
  /// </summary>
  public class LMLifeLine : LMBracketContainer, SDVerticalLayoutInputImpl.LifeLineSupply
  {
    readonly BracketMetaObject myBracketMetaObject;
    readonly LmBracketsList myChildBracketsList = new LmBracketsListSimple();
    readonly SDVerticalLayoutInputImpl.LifeLineElementGen myFirstLifeLineElement;
    readonly SDVerticalLayoutInputImpl.LifeLineElementGen myLastLifeLineElement;
    readonly LifeLine myVerticalLayoutLifeLine;

    internal LMLifeLine(IDiagramNode lifeLineNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
      : base(lifeLineNode, lmOwner)
    {
      myBracketMetaObject = bracketMetaObject;
      // The head takes the lifeline's top and its height plus the space under it; the tail is the
      // lifeline's bottom.
      myFirstLifeLineElement = new SDVerticalLayoutInputImpl.LifeLineElementGenAdapter(0,
        GeometryConstants.LifeLine.HEIGHT + GeometryConstants.LifeLine.UNDER_HEAD_SPACE, new BracketTopPosition(this), this);
      myLastLifeLineElement = new SDVerticalLayoutInputImpl.LifeLineElementGenAdapter(0, 0, new BracketBottomPosition(this), this);
      myVerticalLayoutLifeLine = new VerticalLayoutLifeLine(this);
    }

    public override LmBracketsList getChildBracketsList()
    {
      return myChildBracketsList;
    }

    internal override LMLifeLine getLifeLine()
    {
      return this;
    }

    internal override LMLifeLineBracket createChildBracketInstance(IDiagramNode diagramNode, Entity entity)
    {
      BracketMetaObject bracketMetaObject = myBracketMetaObject.getChildBracketMetaObject(entity);
      if (bracketMetaObject == null)
        return null;
      return bracketMetaObject.createChildBracket(diagramNode, getLmOwner());
    }

    /// <summary>
    /// Brackets directly on the lifeline take the top of the bracket band.
    /// </summary>
    internal override int getClueValue()
    {
      return VerticalClue.BRACKET_MAX_CLUE;
    }

    public LifeLine getVerticalLayoutLifeLine()
    {
      return myVerticalLayoutLifeLine;
    }

    internal SDVerticalLayoutInputImpl.LifeLineElementGen getFirstLifeLineElement()
    {
      return myFirstLifeLineElement;
    }

    internal SDVerticalLayoutInputImpl.LifeLineElementGen getLastLifeLineElement()
    {
      return myLastLifeLineElement;
    }

    /// <summary>
    /// Width the head needs for its name, never less than the minimum head width.
    /// </summary>
    internal int getHeadNameWidth()
    {
      int width = GeometryConstants.LifeLine.MINIMUM_HEAD_WIDTH;
      LifelineShape lifelineShape = getDiagramNode() as LifelineShape;
      if (lifelineShape != null && lifelineShape.getHeadElement() != null)
      {
        int headWidth = lifelineShape.getHeadElement().PreferredSize.Width;
        if (headWidth > width)
          width = headWidth;
      }
      return width;
    }

    /// <summary>
    /// Places the lifeline so its centre line is at centerLinePos: the node spans the wider of the
    /// bracket halves and the head half on each side.
    /// </summary>
    internal void setHorizontalPos(int centerLinePos, int leftHalfWidth, int rightHalfWidth, int headHalfWidth)
    {
      int left = Math.Max(leftHalfWidth, headHalfWidth);
      int right = Math.Max(rightHalfWidth, headHalfWidth);
      getDiagramNode().X = centerLinePos - left;
      getDiagramNode().Width = left + right;
    }

    SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements()
    {
      return new LifeLineVerticalLayoutElements(this);
    }

    class LifeLineVerticalLayoutElements : SDVerticalLayoutInputImpl.NullFreeIteratorForArray
    {
      readonly LMLifeLine myLifeLine;

      internal LifeLineVerticalLayoutElements(LMLifeLine lifeLine) : base(5)
      {
        myLifeLine = lifeLine;
      }

      protected override object this[int pos]
      {
        get
        {
          switch (pos)
          {
            case 0:
              return myLifeLine.myFirstLifeLineElement;
            case 1:
              return myLifeLine.getClueValue();
            case 2:
              return new ChildBracketsNFIterator(myLifeLine);
            case 3:
              return VerticalClue.LIFE_LINE_TAIL_CLUE;
            case 4:
              return myLifeLine.myLastLifeLineElement;
            default:
              throw new IndexOutOfRangeException();
          }
        }
      }
    }

    class VerticalLayoutLifeLine : LifeLine
    {
      readonly LMLifeLine myLifeLine;

      internal VerticalLayoutLifeLine(LMLifeLine lifeLine)
      {
        myLifeLine = lifeLine;
      }

      public LifeLineIterator iterator()
      {
        return new SDVerticalLayoutInputImpl.LifeLineIteratorImpl(myLifeLine.verticalLayoutElements());
      }
    }
  }
}
