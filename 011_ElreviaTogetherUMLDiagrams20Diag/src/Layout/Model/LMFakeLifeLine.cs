/*
 * Builds a fixed three-element lifeline for the vertical layout input: a first element, a pseudo
 * object element carrying the given height, and a last element. All three share a position that
 * reads 0 and ignores writes. The layout reaches them through getVerticalLayoutLifeLine, whose
 * iterator walks first, pseudo object and last in that order.
 */
using System;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model {
  internal class LMFakeLifeLine:SDVerticalLayoutInputImpl.LifeLineSupply {

    readonly SDVerticalLayoutInputImpl.LifeLineElementGen myPseudoObjectElement;
    readonly SDVerticalLayoutInputImpl.LifeLineElementGen myFirstLifeLineElement;
    readonly SDVerticalLayoutInputImpl.LifeLineElementGen myLastLifeLineElement;
    /// <summary>
    /// A single instance shared by all three elements. Any position the layout assigns is discarded
    /// and reads back as 0.
    /// </summary>
    readonly LifeLineElement_Position DUMB_POSITION = new DumbPosition();

    readonly LifeLine myVerticalLayoutLifeLine;

    internal LMFakeLifeLine(int height) {
      // The first and last elements get 0 for both numeric arguments; only the pseudo object
      // element receives the height.
      myFirstLifeLineElement = new SDVerticalLayoutInputImpl.LifeLineElementGenAdapter(0, 0, DUMB_POSITION, this);
      myLastLifeLineElement = new SDVerticalLayoutInputImpl.LifeLineElementGenAdapter(0, 0, DUMB_POSITION, this);
      myPseudoObjectElement = new SDVerticalLayoutInputImpl.LifeLineElementGenAdapter(0, height, DUMB_POSITION, this);

      myVerticalLayoutLifeLine = new VerticalLayoutLifeline(this);
    }

    /// <summary>
    /// Returns a fresh iterator on each call, so concurrent walks do not share a cursor.
    /// </summary>
    SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements() {
      return new VerticalLayoutElements(this);
    }

    public LifeLine getVerticalLayoutLifeLine() {
      return myVerticalLayoutLifeLine;
    }

    internal SDVerticalLayoutInputImpl.LifeLineElementGen getFirstLifeLineElement() {
      return myFirstLifeLineElement;
    }

    internal SDVerticalLayoutInputImpl.LifeLineElementGen getLastLifeLineElement() {
      return myLastLifeLineElement;
    }


    class VerticalLayoutElements:SDVerticalLayoutInputImpl.NullFreeIteratorForArray {

      readonly LMFakeLifeLine myFakeLifeline;

      /// <summary>
      /// The count 3 must match the cases of the indexer below; a change to one needs the same
      /// change to the other.
      /// </summary>
      internal VerticalLayoutElements(LMFakeLifeLine fakeLifeline):base(3) {
        myFakeLifeline = fakeLifeline;
      }

      protected override Object this[int pos] {
        get {
          switch(pos) {
            case 0:
              return myFakeLifeline.myFirstLifeLineElement;
            case 1:
              return myFakeLifeline.myPseudoObjectElement;
            case 2:
              return myFakeLifeline.myLastLifeLineElement;
            default:
              throw new System.IndexOutOfRangeException();
          }
        }
      }
    }

    class VerticalLayoutLifeline:LifeLine {

      readonly LMFakeLifeLine myFakeLifeline;

      internal VerticalLayoutLifeline(LMFakeLifeLine fakeLifeline) {
        myFakeLifeline = fakeLifeline;
      }

      /// <summary>
      /// Wraps a new element iterator on each call.
      /// </summary>
      public LifeLineIterator iterator() {
        return new SDVerticalLayoutInputImpl.LifeLineIteratorImpl(myFakeLifeline.verticalLayoutElements());
      }

      public string toString() {
        return "LL:" + myFakeLifeline;
      }
    }

    class DumbPosition:LifeLineElement_Position {

      #region LifeLineElement_Position Members

      public int getPositionValue() {
        return 0;
      }

      public void setPositionValue(int pos) {
      }

      /// <summary>
      /// These positions report themselves as virtual and as neither first- nor last-prioritized.
      /// </summary>
      public bool isVirtual() {
        return true;
      }

      public bool isFirstPrioritedPosition() {
        return false;
      }

      public bool isLastPrioritedPosition() {
        return false;
      }

      #endregion

    }
  }
}
