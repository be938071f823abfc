/*
 * Base for call-occurrence brackets on a lifeline. Each bracket owns a top and a bottom boundary
 * element that the vertical layout positions, and each boundary keeps the messages attached to it.
 * When a boundary's position is set, it pushes that position to the end of every attached message.
 * Messages are routed to the top or bottom boundary by the overridable isMessageTopNotBottom. At
 * most one synchronous call message can be registered as the horizontal constraint, and the
 * boundaries expose that constraint to the layout.
 */
using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model {
  internal abstract class LMGenCallOccurence:LMLifeLineBracket, LMMessageEnd {

    readonly BoundaryLifeLineElement myTopLifeLineElement;
    readonly BoundaryLifeLineElement myBottomLifeLineElement;
    /// <summary>
    /// Set and cleared only through PositioningGen. While it is set, the same message cannot be
    /// removed from the top list.
    /// </summary>
    LMCallMessageSynch myHorizontalConstraintCallMessage = null;
    readonly LmBracketsList myChildBracketsList = new LmBracketsListSimple();

    internal LMGenCallOccurence(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
      : base(diagramBracketNode, bracketMetaObject, lmOwner) {
      // The offset is the out space and the size is out plus in. For example, out 5 and in 3 give
      // offset 5 and size 8. The top boundary later recomputes both from the virtual hooks, so
      // subclass overrides take effect.
      myTopLifeLineElement = new TopBoundaryLifelineElement(this,
                                                         new BracketTopPosition(this),
                                                         bracketMetaObject.getTopOutSpace(),
                                                         bracketMetaObject.getTopOutSpace() + bracketMetaObject.getTopInSpace());
      // Mirrored for the bottom: the offset is the in space and the size is in plus out, taken
      // from the meta object at construction.
      myBottomLifeLineElement = new BottomBoundaryLifelineElement(this,
                                                                 new BracketBottomPosition(this),
                                                                 bracketMetaObject.getBottomInSpace(),
                                                                 bracketMetaObject.getBottomInSpace() + bracketMetaObject.getBottomOutSpace());
    }

    protected virtual int getTopOutSpace() {
      return getBracketMetaObject().getTopOutSpace();
    }

    protected virtual int getTopInSpace() {
      return getBracketMetaObject().getTopInSpace();
    }

    /// <summary>
    /// A new iterator on each call, in the order top, clue, children, clue, bottom.
    /// </summary>
    public override SDVerticalLayoutInputImpl.NullFreeIterator verticalLayoutElements() {
      return new GenCallOccurenceVerticalLayoutElements(this);
    }

    public override bool isLimitedHorizontally() {
      return true;
    }

    /// <summary>
    /// Removal uses the same predicate. If its answer changes between add and remove, the message
    /// is looked for in the other boundary's list.
    /// </summary>
    public void addMessage(LMMessage lmMessage) {
      if (isMessageTopNotBottom(lmMessage)) {
        addTopMessage(lmMessage);
      } else {
        addBottomMessage(lmMessage);
      }
    }

    public void removeMessage(LMMessage lmMessage) {
      if (isMessageTopNotBottom(lmMessage)) {
        removeTopMessage(lmMessage);
      } else {
        removeBottomMessage(lmMessage);
      }
    }

    /// <summary>
    /// Reads the message's end y and writes it to the matching boundary with reshaping turned off,
    /// so the value is not pushed back into the messages. The XOR rule works as follows: as the
    /// send end of a top message, isMessageEndSource = false ^ true = true.
    /// </summary>
    public void messageIsJustReshaped(LMMessage lmMessage, JustReshapedState justReshapedState) {
      bool messageOwnerSource = (lmMessage.getSendMessageEnd() == this);
      bool messageBoundTop = isMessageTopNotBottom(lmMessage);
      bool isMessageEndSource = ((!messageOwnerSource) ^ messageBoundTop);
      BoundaryLifeLineElement boundary;
      if (messageBoundTop) {
        boundary = getTopBoundaryLifeLineElement();
      } else {
        boundary = getBottomBoundaryLifeLineElement();
      }
      int linkLabelY = lmMessage.getLMMessageEndVerticalPosition(isMessageEndSource);
      boundary.setPositionValue(linkLabelY, true);
      setJustReshaped(justReshapedState);
    }

    public override LmBracketsList getChildBracketsList() {
      return myChildBracketsList;
    }

    /// <summary>
    /// By default, messages that go from send to receive attach at the top and all others attach at
    /// the bottom.
    /// </summary>
    protected virtual bool isMessageTopNotBottom(LMMessage lmMessage) {
      return lmMessage.isFromSendToReceive();
    }

    void addTopMessage(LMMessage lmCallMessage) {
      getTopBoundaryLifeLineElement().getLMMessagesList().Add(lmCallMessage);
    }

    void addBottomMessage(LMMessage lmReturnMessage) {
      getBottomBoundaryLifeLineElement().getLMMessagesList().Add(lmReturnMessage);
    }

    void removeTopMessage(LMMessage lmCallMessage) {
      // The constraint must be cleared first through setMessageAsHorizontalConstraint(message,
      // false).
      if (myHorizontalConstraintCallMessage == lmCallMessage)
        throw new System.Exception("Cannot remove lmCallMessage, before it removed from constraints");

      getTopBoundaryLifeLineElement().getLMMessagesList().Remove(lmCallMessage);
    }

    void removeBottomMessage(LMMessage lmReturnMessage) {
      getBottomBoundaryLifeLineElement().getLMMessagesList().Remove(lmReturnMessage);
    }

    internal System.Collections.IList getToplMessagesList() {
      return getTopBoundaryLifeLineElement().getLMMessagesList();
    }

    public BoundaryLifeLineElement getBottomBoundaryLifeLineElement() {
      return myBottomLifeLineElement;
    }

    public BoundaryLifeLineElement getTopBoundaryLifeLineElement() {
      return myTopLifeLineElement;
    }

    /// <summary>
    /// If the base position is 0, it uses the y of the first top message whose endpoint on this
    /// side is nonzero. That is the first link point when this end is the source, and the last
    /// point otherwise. For example, points (10,40) and (200,40) give 40.
    /// </summary>
    internal override int getBracketTopPos() {
      int pos = base.getBracketTopPos();
      if (pos == 0) {
        foreach (LMMessage lmMessage in myTopLifeLineElement.getLMMessagesList()) {
          // For an execution occurrence, sourceNotDestination is the negation of
          // isFromSendToReceive, so this evaluates to f ^ f = false. The end is then always the
          // destination and the last point is used.
          bool messageIsSource = ((!getLMMessageEndSourceNotDestination(lmMessage)) ^ lmMessage.isFromSendToReceive());
          System.Drawing.Point[] points = lmMessage.getDiagramLink().LinkShape.getPointArray();
          if (points != null && points.Length > 0) {
            int posValue;
            if (messageIsSource) {
              posValue = points[0].Y;
            } else {
              posValue = points[points.Length - 1].Y;
            }
            if (posValue != 0) {
              pos = posValue;
              break;
            }
          }
        }
      }
      return pos;
    }

    /// <summary>
    /// siblingNumber is the message's index in its boundary list, so messages sharing one boundary
    /// can be told apart.
    /// </summary>
    protected void setLMMessageEndVerticalPosition(LMMessage lmMessage, int pos, int siblingNumber) {
      bool messageIsSource = ((!getLMMessageEndSourceNotDestination(lmMessage)) ^ lmMessage.isFromSendToReceive());
      lmMessage.setLMMessageEndVerticalPosition(pos, messageIsSource, siblingNumber);
    }

    /// <summary>
    /// Left empty: these brackets take no horizontal position from the layout.
    /// </summary>
    public override void setHorizontalPosition(int newPos) {
    }

    protected abstract bool getLMMessageEndSourceNotDestination(LMMessage lmMessage);
    public abstract LMMessageEnd_Positioning getPositioning();
    #region nested classes

    #region BoundaryLifeLineElement
    /// <summary>
    /// A layout element that is also its own position. Reads go to the wrapped diagram position,
    /// and writes go there too but also reshape the attached messages.
    /// </summary>
    internal abstract class BoundaryLifeLineElement :SDVerticalLayoutInputImpl.LifeLineElementSizeAdapter, LifeLineElement_Position, LMMessageEnd_ConnectableLifeLineElement {

      readonly LMGenCallOccurence myGenCallOccurence;
      readonly LifeLineElement_Position myDiagramElementPosition;
      /// <summary>
      /// Order matters here, because a message's index in this list is the siblingNumber it
      /// receives.
      /// </summary>
      IList myLMMessages = new System.Collections.ArrayList(1);

      readonly SDVerticalLayoutInputImpl.OrderingConstraintHolder myOrderingConstraintHolder = new SDVerticalLayoutInputImpl.OrderingConstraintHolder();

      public BoundaryLifeLineElement(LMGenCallOccurence genCallOccurence, LifeLineElement_Position diagramElementPosition, int offset, int size)
        : base(offset, size) {
        myGenCallOccurence = genCallOccurence;
        myDiagramElementPosition = diagramElementPosition;
      }

      public int getPositionValue() {
        return myDiagramElementPosition.getPositionValue();
      }

      /// <summary>
      /// The layout's setter reshapes messages. The internal overload with true skips that step,
      /// which is used when a message itself was just reshaped.
      /// </summary>
      public void setPositionValue(int pos) {
        setPositionValue(pos, false);
      }

      internal void setPositionValue(int pos, bool doNotReshapeMessages) {
        myDiagramElementPosition.setPositionValue(pos);
        if (!doNotReshapeMessages) {
          // Each message gets the same y and its own index.
          for (int i = 0; i < myLMMessages.Count; i++) {
            LMMessage lmMessage = (LMMessage)myLMMessages[i];
            myGenCallOccurence.setLMMessageEndVerticalPosition(lmMessage, pos, i);
          }
        }
      }

      public bool isVirtual() {
        return false;
      }

      public bool isFirstPrioritedPosition() {
        return myDiagramElementPosition.isFirstPrioritedPosition();
      }

      public bool isLastPrioritedPosition() {
        return myDiagramElementPosition.isLastPrioritedPosition();
      }

      /// <summary>
      /// Goes through the bracket's container chain, which throws while the bracket has no
      /// container.
      /// </summary>
      public override LifeLine getLifeLine() {
        LMLifeLine lmLifeLine = myGenCallOccurence.getLifeLine();
        return (lmLifeLine).getVerticalLayoutLifeLine();
      }

      /// <summary>
      /// Returns itself, so the layout's position writes pass through the reshaping setter.
      /// </summary>
      public override LifeLineElement_Position getPosition() {
        return this;
      }

      internal IList getLMMessagesList() {
        return myLMMessages;
      }

      public override IEnumerator afterConstraints() {
        return myOrderingConstraintHolder.afterConstraints();
      }

      public override IEnumerator beforeConstraints() {
        return myOrderingConstraintHolder.beforeConstraints();
      }

      public void addAfterConstraint(OrderingConstraint orderingConstraint) {
        myOrderingConstraintHolder.addAfterConstraint(orderingConstraint);
      }

      public void addBeforeConstraint(OrderingConstraint orderingConstraint) {
        myOrderingConstraintHolder.addBeforeConstraint(orderingConstraint);
      }

      public void removeAfterConstraint(OrderingConstraint orderingConstraint) {
        myOrderingConstraintHolder.removeAfterConstraint(orderingConstraint);
      }

      public void removeBeforeConstraint(OrderingConstraint orderingConstraint) {
        myOrderingConstraintHolder.removeBeforeConstraint(orderingConstraint);
      }
    }
    #endregion

    /// <summary>
    /// The top boundary takes its horizontal constraint from the call message's top constraint. It
    /// computes size and point offset on each call from the virtual hooks, so subclass overrides
    /// such as a fixed out space apply.
    /// </summary>
    class TopBoundaryLifelineElement:BoundaryLifeLineElement {

      readonly LMGenCallOccurence myGenCallOccurence;

      internal TopBoundaryLifelineElement(LMGenCallOccurence genCallOccurence, LifeLineElement_Position diagramElementPosition, int offset, int size)
        : base(genCallOccurence, diagramElementPosition, offset, size) {
        myGenCallOccurence = genCallOccurence;
      }

      public override HorizontalConstraint getHorizontalConstraint() {
        if (myGenCallOccurence.myHorizontalConstraintCallMessage == null)
          return null;
        HorizontalConstraint horizontalConstraint = myGenCallOccurence.myHorizontalConstraintCallMessage.getTopHorizontalConstraint();
        return horizontalConstraint;
      }

      public override int getSize() {
        return myGenCallOccurence.getTopOutSpace() + myGenCallOccurence.getTopInSpace();
      }

      public override int getPointOffset() {
        return myGenCallOccurence.getTopOutSpace();
      }
    }

    class BottomBoundaryLifelineElement:BoundaryLifeLineElement {

      readonly LMGenCallOccurence myGenCallOccurence;

      internal BottomBoundaryLifelineElement(LMGenCallOccurence genCallOccurence, LifeLineElement_Position diagramElementPosition, int offset, int size)
        : base(genCallOccurence, diagramElementPosition, offset, size) {
        myGenCallOccurence = genCallOccurence;
      }

      /// <summary>
      /// Returns null when no call message is registered; otherwise uses that message's bottom
      /// constraint.
      /// </summary>
      public override HorizontalConstraint getHorizontalConstraint() {
        if (myGenCallOccurence.myHorizontalConstraintCallMessage == null)
          return null;
        HorizontalConstraint horizontalConstraint = myGenCallOccurence.myHorizontalConstraintCallMessage.getBottomHorizontalConstraint();
        return horizontalConstraint;
      }
    }

    class GenCallOccurenceVerticalLayoutElements:SDVerticalLayoutInputImpl.NullFreeIteratorForArray {

      readonly LMGenCallOccurence myGenCallOccurence;

      internal GenCallOccurenceVerticalLayoutElements(LMGenCallOccurence genCallOccurence)
        : base(5) {
        myGenCallOccurence = genCallOccurence;
      }

      protected override object this[int pos] {
        get {
          switch(pos) {
            case 0:
              return myGenCallOccurence.myTopLifeLineElement;
            case 1:
              // The bracket's clue value appears both before and after the child brackets, which
              // sit between the two boundaries.
              return myGenCallOccurence.getClueValue();
            case 2:
              // A new child iterator is built on each access to this index.
              return new ChildBracketsNFIterator(myGenCallOccurence);
            case 3:
              return myGenCallOccurence.getClueValue();
            case 4:
              return myGenCallOccurence.myBottomLifeLineElement;
            default:
              throw new System.IndexOutOfRangeException();
          }
        }
      }
    }

    /// <summary>
    /// Guards the single horizontal-constraint slot of the bracket.
    /// </summary>
    protected class PositioningGen:LMMessageEnd_VerticalConstraintedPositioning {

      readonly LMGenCallOccurence myGenCallOccurence;

      internal PositioningGen(LMGenCallOccurence genCallOccurence) {
        myGenCallOccurence = genCallOccurence;
      }

      #region LMMessageEnd_VerticalConstraintedPositioning Members

      public bool canSetMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSynch) {
        // The candidate message is not looked at; the answer depends only on whether the slot is
        // free.
        return myGenCallOccurence.myHorizontalConstraintCallMessage == null;
      }

      public void setMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSync, bool isConstraint) {
        // Setting fails if a message is already registered, and clearing fails unless the given
        // message is the registered one.
        if (isConstraint) {
          if (myGenCallOccurence.myHorizontalConstraintCallMessage != null)
            throw new System.Exception("Horizontal constraint is already set");
          myGenCallOccurence.myHorizontalConstraintCallMessage = lmCallMessageSync;
        } else {
          if (myGenCallOccurence.myHorizontalConstraintCallMessage != lmCallMessageSync)
            throw new System.Exception("Cannot reset ANOTHER horizontal constraint");
          myGenCallOccurence.myHorizontalConstraintCallMessage = null;
        }
      }

      public bool hasMessageAsHorizontalConstraint(LMCallMessageSynch lmCallMessageSynch) {
        return myGenCallOccurence.myHorizontalConstraintCallMessage == lmCallMessageSynch;
      }

      #endregion

      #region LMMessageEnd_OnLifeLinePositioning Members

      public LMMessageEnd_ConnectableLifeLineElement getTopLifeLineElement() {
        return myGenCallOccurence.getTopBoundaryLifeLineElement();
      }

      public LifeLineElement getBottomLifeLineElement() {
        return myGenCallOccurence.getBottomBoundaryLifeLineElement();
      }

      #endregion

      #region LMMessageEnd_Positioning Members

      public LMLifeLine getLifeLine() {
        return myGenCallOccurence.getLifeLine();
      }

      #endregion
    }
    #endregion
  }
}
