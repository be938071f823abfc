/*
 * Adapts a single-box lifeline bracket to the vertical layout engine as one lifeline element,
 * whose position is the diagram node's Y and whose size is the node height plus the bracket's top
 * and bottom out-spaces. The bracket owns one position adapter and one element adapter, created in
 * the constructor, and both read and write the same diagram node. The layout iterator hands out
 * that element once and then null. Heights are kept at no less than MIN_HEIGHT both when a
 * position is written and when a size is reported. Horizontal placement is ignored, and the child
 * bracket list is a plain simple list.
 */
using System;using System.Collections;using Elrevia.Together.DrawingSurface;using Elrevia.Together.DrawingSurface.Shapes;using Elrevia.Together.DrawingSurface.Shapes.Node;using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical;using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model {
  internal class LMSimpleLifeLineBracket : LMLifeLineBracket {
    /// <summary>
    /// Lower bound, in diagram units, for both the node height written by setPositionValue and the
    /// element size reported by getSize.
    /// </summary>
    private const int MIN_HEIGHT = 15; 
    private readonly LifeLineElement_Position myLifeLineElementPosition;
    private readonly LifeLineElement myLifelineElement;
    private readonly LmBracketsList myChildBracketsList = new LmBracketsListSimple();
    internal LMSimpleLifeLineBracket(Elrevia.Together.Diagram.Basics.Diagram.IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
      : base(diagramBracketNode, bracketMetaObject, lmOwner) {
      // Both adapters keep a back reference to this bracket, so the element's getPosition always
      // returns this same position instance.
      myLifeLineElementPosition = new SBLifelineElementPosition(this);
      myLifelineElement = new SBLifelineElement(this);
    }
    public override SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements() {
      // A fresh iterator is made on each call, so every layout pass sees the single element again.
      return new SimpleBracketVerticalLayoutElements(this);
    }
    /// <summary>
    /// Left empty: this bracket takes no horizontal position from layout, which fits
    /// isLimitedHorizontally returning false.
    /// </summary>
    public override void setHorizontalPosition(int newPos) {
    }
    public int getPreferedWidth() {
      // The node is cast through object to INodeShape, so a node that does not implement it throws
      // InvalidCastException here.
      return ((INodeShape)(object)(getDiagramNode())).PreferredSize.Width;
    }
    public override bool isLimitedHorizontally() {
      return false;
    }
    public override LmBracketsList getChildBracketsList() {
      return myChildBracketsList;
    }
    private class SimpleBracketVerticalLayoutElements : SDVerticalLayoutInputImpl.NullFreeIterator {
      internal SimpleBracketVerticalLayoutElements(LMSimpleLifeLineBracket simpleLifelineBracket) {
        mySimpleLifelineBracket = simpleLifelineBracket;
      }
      public object next() {
        // The first call returns the lifeline element and clears the flag; every later call
        // returns null, which ends the iteration.
        if (!myHasNext) {
          return null;
        }
        myHasNext = false;
        return mySimpleLifelineBracket.myLifelineElement;
      }
      private readonly LMSimpleLifeLineBracket mySimpleLifelineBracket;
      private bool myHasNext = true;
    }
    private class SBLifelineElementPosition : Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input.LifeLineElement_Position {
      internal SBLifelineElementPosition(LMSimpleLifeLineBracket simpleLifelineBracket) {
        mySimpleLifelineBracket = simpleLifelineBracket;
      }
      public int getPositionValue() {
        return (mySimpleLifelineBracket.getDiagramNode()).Y;
      }
      public void setPositionValue(int pos) {
        // Only Y is moved; the height is kept unless it is under MIN_HEIGHT, for example a height
        // of 8 is raised to 15.
        mySimpleLifelineBracket.getDiagramNode().Y = pos;
        if (mySimpleLifelineBracket.getDiagramNode().Height <
            MIN_HEIGHT) {
          mySimpleLifelineBracket.getDiagramNode().Height = MIN_HEIGHT;
        }
      }
      public bool isVirtual() {
        return false;
      }
      public bool isFirstPrioritedPosition() {
        // Both the first and the last priority follow the bracket's just-reshaped flag, so a
        // freshly reshaped bracket is prioritized at either end.
        return mySimpleLifelineBracket.isJustReshaped();
      }
      public bool isLastPrioritedPosition() {
        return mySimpleLifelineBracket.isJustReshaped();
      }
      private readonly LMSimpleLifeLineBracket mySimpleLifelineBracket;
    }
    private class SBLifelineElement :
      Vertical.Input.LifeLineElement {
      internal SBLifelineElement(LMSimpleLifeLineBracket simpleLifelineBracket) {
        mySimpleLifelineBracket = simpleLifelineBracket;
      }
      public int getPointOffset() {
        return mySimpleLifelineBracket.getBracketMetaObject().getTopOutSpace();
      }
      public int getSize() {
        // Example: height 10 with top out-space 3 and bottom out-space 2 gives 15; height 5 with 2
        // and 2 gives 9, which is raised to MIN_HEIGHT 15.
        int result = mySimpleLifelineBracket.getDiagramNode().Height + mySimpleLifelineBracket.getBracketMetaObject().getTopOutSpace() + mySimpleLifelineBracket.getBracketMetaObject().getBottomOutSpace();
        if (result < MIN_HEIGHT) {
          return MIN_HEIGHT;
        }
        return result;
      }
      public HorizontalConstraint getHorizontalConstraint() {
        // No horizontal constraint and empty before and after constraint enumerators: this element
        // does not link to other elements.
        return null;
      }
      public IEnumerator beforeConstraints() {
        return new ArrayList().GetEnumerator();
      }
      public IEnumerator afterConstraints() {
        return new ArrayList().GetEnumerator();
      }
      public LifeLine getLifeLine() {
        // Goes through the model lifeline to its vertical layout counterpart, which is the type
        // the layout engine expects.
        LMLifeLine lmLifeLine = mySimpleLifelineBracket.getLifeLine();
        return lmLifeLine.getVerticalLayoutLifeLine();
      }
      public LifeLineElement_Position getPosition() {
        return mySimpleLifelineBracket.myLifeLineElementPosition;
      }
      private readonly LMSimpleLifeLineBracket mySimpleLifelineBracket;
    }
  }
}
