/*
 * Execution-occurrence bracket on a lifeline that also serves as a receiving message end. It
 * reuses the call-occurrence base for its boundaries and message bookkeeping. It overrides which
 * messages attach at the top, the top spacing when a self-message arrives first, and the fallback
 * used for the top position. A nested positioning object gives receive-point x coordinates
 * measured from the diagram node.
 */
using System.Collections;
using Elrevia.Together.Diagram.Basics.Diagram;
using Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Vertical.Input;
using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model {
  #region LMExecutionOccurence class

  internal class LMExecutionOccurence:LMGenCallOccurence, LMReceiveMessageEnd {

    #region fields
    readonly PositioningImpl myPositioningImpl = null;
    #endregion

    internal LMExecutionOccurence(IDiagramNode diagramBracketNode, BracketMetaObject bracketMetaObject, LmOwner lmOwner)
      : base(diagramBracketNode, bracketMetaObject, lmOwner) {
      // Created once per instance and returned by every getPositioning call.
      myPositioningImpl = new PositioningImpl(this);
    }

    #region Positioning
    public override LMMessageEnd_Positioning getPositioning() {
      return myPositioningImpl;
    }

    /// <summary>
    /// For a message going from send to receive this end reports destination, and for the reverse
    /// direction it reports source.
    /// </summary>
    protected override bool getLMMessageEndSourceNotDestination(LMMessage lmMessage) {
      return !lmMessage.isFromSendToReceive();
    }
    #endregion

    protected override int getTopOutSpace() {
      IList toMessagesList = getToplMessagesList();
      // When the first top message is a self-message, the out space is a fixed 3 instead of the
      // meta object's value. The top boundary reads this hook each time it computes its size.
      if (toMessagesList.Count != 0 && toMessagesList[0] is LMSelfMessage) {
        return 3;
      }
      return base.getTopOutSpace();
    }

    protected override bool isMessageTopNotBottom(LMMessage lmMessage) {
      // Asynchronous return messages attach to the top boundary; all other messages follow the
      // base rule.
      if (lmMessage is LMReturnMessage) {
        LMReturnMessage lmReturnMessage = (LMReturnMessage)lmMessage;
        if (lmReturnMessage.isAsynchronous())
          return true;
      }
      return base.isMessageTopNotBottom(lmMessage);
    }

    internal override int getBracketTopPos() {
      int pos = base.getBracketTopPos();
      // A top position of 0 is treated as unset. In that case the first nonzero top position among
      // nested call-occurrence brackets is used, and each of those can fall back further in the
      // same way.
      if (pos == 0) {
        foreach (LMLifeLineBracket lmBracket in getChildBracketsList()) {
          if (lmBracket is LMGenCallOccurence) {
            LMGenCallOccurence execution = (LMGenCallOccurence)lmBracket;
            pos = execution.getBracketTopPos();
            if (pos != 0)
              break;
          }
        }
      }
      return pos;
    }

    #region PositioningImpl
    class PositioningImpl:LMGenCallOccurence.PositioningGen,  LMReceiveMessageEnd_HorizontalPositioning {
      readonly LMExecutionOccurence myExecution;

      internal PositioningImpl(LMExecutionOccurence execution)
        : base(execution) {
        myExecution = execution;
      }

      #region LMReceiveMessageEnd_HorizontalPositioning Members
      public int getReceiveMiddleXPos() {
        // Fixed offset of 20 from the node's left edge; for example, a node at X=100 gives 120.
        return myExecution.getDiagramNode().X + 20;
      }

      public int getReceiveEndXPos(bool toRightNotLeft) {
        int nodeX = myExecution.getDiagramNode().X;
        // Messages coming in from the right end at x+20 and those from the left at x itself; for
        // X=100 that is 120 or 100.
        if (toRightNotLeft) {
          return nodeX + 20;
        } else {
          return nodeX;
        }
      }
      #endregion
    }
    #endregion
  }
  #endregion
}
