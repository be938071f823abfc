/*
 * Turns an object set expression into an XMISendAction whose target is a new XMIExpression
 * labelled ObjectSetExpression.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIObjectSetExpressionHandler : XMIHandler
	{
		protected internal override void init(Entity parent, XMIElement xmiElement)
		{
			added = false;
			base.init(parent, xmiElement);
			myXMIElement = new XMISendAction();

			XMIExpression objectSetExpression = new XMIExpression("ObjectSetExpression");
			((XMISendAction)myXMIElement).setTargetExpression(objectSetExpression);
			XMITransition currentTransition = XMI11Import.getCurrentTransition();
			// The action joins the transition being parsed, if there is one; with none it stays
			// unattached.
			if (currentTransition != null)
				currentTransition.addAction(myXMIElement);
		}
	}
}
