using System;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMI11Import=Elrevia.Together.XMIExchange.util.XMI11Import;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Creates an invoke action on the messages in an interaction.
	public class MessagesCreator:XMIElementUpdaterBase
	{
		
		public override System.String getPriority()
		{
			// Runs with priority "10"; the work covers all messages at once and ignores the
			// element passed in.
			return "10";
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			XMI11Import.createMessagesEx();
		}
	}
}
