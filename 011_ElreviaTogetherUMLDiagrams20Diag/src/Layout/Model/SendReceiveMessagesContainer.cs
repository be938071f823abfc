/*
 * Keeps one endpoint's messages in two lists: call messages (sent from send to receive) and return
 * messages. It pairs a call with its return through a shared receive end, and collects every
 * message leaving a given send end.
 */
using System.Collections;

namespace Elrevia.Together.UMLDiagrams20.DiagramInteraction.Layout.Model
{

	internal class SendReceiveMessagesContainer
	{
		/// <summary>
		/// Filled and emptied only by addMessage and removeMessage, using isFromSendToReceive to
		/// choose this list or myReturnMessages.
		/// </summary>
		private readonly IList myCallMessages = new ArrayList(1);
		private readonly IList myReturnMessages = new ArrayList(1);

		internal void addMessage(LMMessage lmMessage)
		{
			if (lmMessage.isFromSendToReceive()) {
				this.myCallMessages.Add(lmMessage);
			} else {
				this.myReturnMessages.Add(lmMessage);
			}
		}

		internal void removeMessage(LMMessage lmMessage)
		{
			if (lmMessage.isFromSendToReceive()) {
				this.myCallMessages.Remove(lmMessage);
			} else {
				this.myReturnMessages.Remove(lmMessage);
			}
		}

		/// <summary>
		/// Returns the live list rather than a copy, so callers see later additions and removals.
		/// </summary>
		internal IList getCallMessages()
		{
			return this.myCallMessages;
		}

		internal IList getReturnMessages()
		{
			return this.myReturnMessages;
		}

		/// <summary>
		/// Returns the first return message whose receive end is the very same object as the call's
		/// receive end. Returns null when the call has no receive end or nothing matches.
		/// </summary>
		internal LMReturnMessage findReturnMessage(LMCallMessage lmCallMessage)
		{
			LMReceiveMessageEnd receiveEnd = lmCallMessage.getReceiveMessageEnd();
			if (receiveEnd == null) {
				return null;
			} else {
				IEnumerator iterator = this.myReturnMessages.GetEnumerator();

				while (iterator.MoveNext()) {
					LMReturnMessage returnMessage = (LMReturnMessage)iterator.Current;
					if ((object)returnMessage.getReceiveMessageEnd() == (object)receiveEnd) {
						return returnMessage;
					}
				}

				return null;
			}
		}

		/// <summary>
		/// Builds a new list on each call, with matching call messages first and then matching
		/// return messages. Ends are matched by reference, and the list is empty when nothing
		/// matches.
		/// </summary>
		internal ICollection getOutgoingLMMessages(LMSendMessageEnd sendMessageEnd)
		{
			IList result = new ArrayList(1);
			IEnumerator iterator = this.getCallMessages().GetEnumerator();

			LMMessage message;
			while (iterator.MoveNext()) {
				message = (LMMessage)iterator.Current;
				if ((object)message.getSendMessageEnd() == (object)sendMessageEnd) {
					result.Add(message);
				}
			}

			iterator = this.getReturnMessages().GetEnumerator();

			while (iterator.MoveNext()) {
				message = (LMMessage)iterator.Current;
				if ((object)message.getSendMessageEnd() == (object)sendMessageEnd) {
					result.Add(message);
				}
			}

			return result;
		}
	}
}
