/*
 * Turns an internal transition into an XMITransition labelled "Internal Transition" under the
 * parent element. The transition holds a new XMIAction whose expression comes from getname. The
 * action, not the transition, becomes this handler's element.
 */
using System;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIRoseInternalTransitionHandler : SimpleHandler
	{
		protected internal override XMIElement createXMIElement()
		{
			added = false;

			XMITransition xTransition = new XMITransition(myXMIElement, "Internal Transition");
			XMIImportUtils.addXMIElement(xTransition, parentXMIElement);
			XMIAction xAction = new XMIAction();
			xTransition.addAction(xAction);
			xTransition.setActionExpression(getname());

			return xAction;
		}

		protected internal virtual System.String getname()
		{
			return "";
		}
	}
}
