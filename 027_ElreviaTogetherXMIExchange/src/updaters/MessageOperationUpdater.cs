/*
 * Lets each imported message pick its operation, but only elements of class xmi:message that
 * already have a model entity; anything else is ignored.
 */
using System;
using XMIElement=Elrevia.Together.XMIExchange.elements.XMIElement;
using XMIMessage=Elrevia.Together.XMIExchange.elements.XMIMessage;
using PropertyMap=Elrevia.Together.OpenAPI3.Model.Elements.PropertyMap;
namespace Elrevia.Together.XMIExchange.updaters
{
	// Sets the appropriate operation for the messages in an interaction.
	public class MessageOperationUpdater:XMIElementUpdaterBase
	{
		
		public override System.String getPriority()
		{
			return "1";
		}
		public override void  update(XMIElement element, XMIElement parent)
		{
			if ("xmi:message".Equals(element.getRegClass()))
			{
				XMIMessage message = (XMIMessage) element;
				// A message whose entity was never created is skipped rather than failing.
				if (message.getRwiElement() != null)
				{
					message.setMessageOperation();
				}
			}
		}
	}
}
