using System.Drawing;
using Elrevia.Together.Diagram.Basics.Diagram;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
  internal abstract class LMMessage : LmReshapable
  {
    private readonly IDiagramLink myDiagramLink; // link, also holds visible properties

    internal LMMessage(IDiagramLink diagramLink)
    {
      myDiagramLink = diagramLink;
    }

    internal IDiagramLink getDiagramLink()
    {
      return myDiagramLink;
    }

    public void setJustReshaped(JustReshapedState justReshapedState)
    {
      // Both ends are told, send end first, so each end sees the same reshape state for this
      // message.
      getSendMessageEnd().messageIsJustReshaped(this, justReshapedState);
      getReceiveMessageEnd().messageIsJustReshaped(this, justReshapedState);
    }

    internal abstract LMReceiveMessageEnd getReceiveMessageEnd();

    internal abstract LMSendMessageEnd getSendMessageEnd();

    internal abstract void resetReceiveMessageEnd();

    internal abstract void resetSendMessageEnd();

    /*
    * Returns true if this message is from send end to receive end
    * (that is if message was created by drawing from send end to receive end)
    */
    internal abstract bool isFromSendToReceive();

    public abstract void layoutHorizontally();

    ///<summary>
    /// @param sourceNotDestination true - source end
    ///                             false - destination end
    /// @param siblingNumber number of sibling, starting from 1
    ///</summary>    
    internal abstract void setLMMessageEndVerticalPosition(
      int pos, bool sourceNotDestination, int siblingNumber);

    /// <summary>
    /// Reads the height straight from the link shape: the first point is the source end, the last
    /// point the destination end.
    /// </summary>
    internal int getLMMessageEndVerticalPosition(bool sourceNotDestination)
    {
      Point[] mySpecialPoints = this.getDiagramLink().LinkShape.getPointArray();
      // An empty point array has no ends to read, so it fails here rather than with an index error
      // below.
      if (mySpecialPoints.Length < 1)
        throw new System.Exception("Bad link positions");

      if (sourceNotDestination)
      {
        return mySpecialPoints[0].Y;
      }
      else
      {
        // With a single point, source and destination both read that same point.
        return mySpecialPoints[mySpecialPoints.Length - 1].Y;
      }
    }
  }
}
