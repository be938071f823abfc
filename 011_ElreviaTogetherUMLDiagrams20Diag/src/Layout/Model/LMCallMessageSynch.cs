using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  /// <summary>
  /// A synchronous call. Where both ends are free, it ties the invocation's and the execution's
  /// tops to one height and their bottoms to another, so the call is drawn level and the
  /// activations span it; otherwise it only orders the tops as any call.
  /// </summary>
  internal class LMCallMessageSynch : LMCallMessage
  {
    readonly HorizontalConstraint myTopHorizontalConstraint;
    readonly HorizontalConstraint myBottomHorizontalConstraint;
    bool myIsHorizontalConstraint;

    internal LMCallMessageSynch(IDiagramLink diagramLink)
      : base(diagramLink)
    {
      myTopHorizontalConstraint = new EndsConstraint(this, true);
      myBottomHorizontalConstraint = new EndsConstraint(this, false);
    }

    internal HorizontalConstraint getTopHorizontalConstraint()
    {
      return myTopHorizontalConstraint;
    }

    internal HorizontalConstraint getBottomHorizontalConstraint()
    {
      return myBottomHorizontalConstraint;
    }

    protected override int getMinSlopeValue()
    {
      return 0;
    }

    internal override bool isLayoutConstraint()
    {
      return myIsHorizontalConstraint || base.isLayoutConstraint();
    }

    internal override void becomeLayoutConstraint(bool isConstraint)
    {
      if (isConstraint)
      {
        if (getSendVerticalPositioning().canSetMessageAsHorizontalConstraint(this)
            && getReceiveVerticalPositioning().canSetMessageAsHorizontalConstraint(this))
        {
          getSendVerticalPositioning().setMessageAsHorizontalConstraint(this, true);
          getReceiveVerticalPositioning().setMessageAsHorizontalConstraint(this, true);
          myIsHorizontalConstraint = true;
        }
        else
        {
          base.becomeLayoutConstraint(true);
        }
      }
      else if (myIsHorizontalConstraint)
      {
        getSendVerticalPositioning().setMessageAsHorizontalConstraint(this, false);
        getReceiveVerticalPositioning().setMessageAsHorizontalConstraint(this, false);
        myIsHorizontalConstraint = false;
      }
      else
      {
        base.becomeLayoutConstraint(false);
      }
    }

    /// <summary>
    /// The top (or bottom) elements of both ends.
    /// </summary>
    class EndsConstraint : HorizontalConstraint
    {
      readonly LMCallMessageSynch myMessage;
      readonly bool myTopNotBottom;

      internal EndsConstraint(LMCallMessageSynch message, bool topNotBottom)
      {
        myMessage = message;
        myTopNotBottom = topNotBottom;
      }

      public IList getLifeLineElementsList()
      {
        IList elements = new ArrayList(2);
        LMMessageEnd_VerticalConstraintedPositioning send = myMessage.getSendVerticalPositioning();
        LMMessageEnd_VerticalConstraintedPositioning receive = myMessage.getReceiveVerticalPositioning();
        if (send != null)
          elements.Add(myTopNotBottom ? send.getTopLifeLineElement() : send.getBottomLifeLineElement());
        if (receive != null)
          elements.Add(myTopNotBottom ? receive.getTopLifeLineElement() : receive.getBottomLifeLineElement());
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
