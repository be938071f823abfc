/*
 * Return message between two lifelines whose send and receive ends are attached later, each stored
 * with the horizontal positioning used for that end. It reports isFromSendToReceive as false, so a
 * no-time bracket's messageIsJustReshaped ignores it. Each reset clears an end together with its
 * positioning.
 */
using Elrevia.Together.Diagram.Basics.Diagram;


namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{
	internal class LMReturnMessage:LMInterLifeLineMessage
	{
		private LMReceiveMessageEnd myReceiveMessageEnd;
		private LMSendMessageEnd mySendMessageEnd;

		private LMSendMessageEnd_HorizontalPositioning mySendPositioning;
		private LMReceiveMessageEnd_HorizontalPositioning myReceivePositioning;
		
		private readonly bool myIsAsynchronous;
		
		internal LMReturnMessage(IDiagramLink diagramLink,bool isAsynchronous):base(diagramLink)
		{
			this.myIsAsynchronous = isAsynchronous;
		}
		
		internal override bool isFromSendToReceive()
		{
			return false;
		}

		internal override LMReceiveMessageEnd getReceiveMessageEnd()
		{
			return myReceiveMessageEnd;
		}
		
		/// <summary>
		/// The end and its positioning are always set as a pair, and resetReceiveMessageEnd clears
		/// both.
		/// </summary>
		internal void  setReceiveMessageEnd(LMReceiveMessageEnd receiveMessageEnd, LMReceiveMessageEnd_HorizontalPositioning receiveEndPositioning)
		{
			myReceiveMessageEnd = receiveMessageEnd;
			myReceivePositioning = receiveEndPositioning;
		}
		
		internal override LMSendMessageEnd getSendMessageEnd()
		{
			return mySendMessageEnd;
		}
		
		/// <summary>
		/// Same pairing rule as the receive side: the send end is stored together with the
		/// positioning used by getSendMessageHorizontalPositioning.
		/// </summary>
		internal void  setSendMessageEnd(LMSendMessageEnd sendMessageEnd, LMSendMessageEnd_HorizontalPositioning sendEndPositioning)
		{
			mySendMessageEnd = sendMessageEnd;
			mySendPositioning = sendEndPositioning;
		}

		protected override LMSendMessageEnd_HorizontalPositioning getSendMessageHorizontalPositioning()
		{
			return mySendPositioning;
		}

		protected override LMReceiveMessageEnd_HorizontalPositioning getReceiveMessageHorizontalPositioning()
		{
			return myReceivePositioning;
		}

		internal override void  resetSendMessageEnd()
		{
			mySendMessageEnd = null;
            mySendPositioning = null;
		}
		
		internal override void  resetReceiveMessageEnd()
		{
			myReceiveMessageEnd = null;
            myReceivePositioning = null;
		}

        internal bool isAsynchronous()
		{
			return myIsAsynchronous;
		}
	}
}
