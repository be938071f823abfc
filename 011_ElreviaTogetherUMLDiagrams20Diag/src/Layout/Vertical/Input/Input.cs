/*
 * Defines the input that the vertical sequence-diagram layout reads: a set of lifelines, each
 * walked by an iterator that yields elements and clue values. Each element carries a size, a point
 * offset, a position, and its before and after ordering constraints. An ordering constraint links
 * a before element to an after element with a minimum slope and can be flagged invalid. A
 * horizontal constraint holds a list of elements and is told when each one is resolved or
 * violated. A position can be virtual, or marked as having first or last priority.
 */
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input
{
  #region Horizontal Constraint

  public interface HorizontalConstraint
  {
    IList getLifeLineElementsList();
    void elementIsResolved(LifeLineElement lifeLineElement);
    void elementIsViolated(LifeLineElement lifeLineElement);
  }

  #endregion Horizontal Constraint
  #region Life Line

  public interface LifeLine
  {
    LifeLineIterator iterator();
  }

  public interface LifeLineIterator
  {
    int nextClueValue();
    LifeLineElement nextElement();
    bool hasNext();
  }

  #endregion Life Line
  #region Life Line Element Position

  public interface LifeLineElement_Position
  {
    int getPositionValue();
    void setPositionValue(int pos);
    bool isVirtual();
    bool isFirstPrioritedPosition();
    bool isLastPrioritedPosition();
  }
  #endregion Life Line Element Position

  #region Life Line Element

  public interface LifeLineElement
  {
    int getPointOffset();
    int getSize();
    HorizontalConstraint getHorizontalConstraint();
    IEnumerator beforeConstraints();
    IEnumerator afterConstraints();
    LifeLine getLifeLine();
	  LifeLineElement_Position getPosition();
  }
  #endregion Life Line Element

  #region Ordering Constraint

  interface OrderingConstraint
  {
    LifeLineElement getBeforeElement();
    LifeLineElement getAfterElement();
    int getMinSlopeValue();
    void setInvalid(bool invalid);
  }
  #endregion Ordering Constraint

  public interface SDVerticalLayoutInput
  {
    IEnumerator lifeLines();
  }
}
