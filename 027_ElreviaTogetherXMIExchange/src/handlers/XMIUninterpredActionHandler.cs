/*
 * On init, replaces the element with a new XMIAction. If XMI11Import reports a current transition,
 * the action is added to it; otherwise the action stays unattached.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.handlers {
  using Elrevia.Together.XMIExchange.elements;
  using Elrevia.Together.XMIExchange.util;
  using Elrevia.Together.OpenAPI3.Model.Elements;
  public class XMIUninterpredActionHandler:XMIHandler
  {
    override protected internal void  init(Entity parent, XMIElement xmiElement)
    {
		added = false;
      base.init(parent, xmiElement);
      myXMIElement = new XMIAction();
      
	XMITransition curTransition = XMI11Import.getCurrentTransition();
	
	if (curTransition != null)
	{
	  curTransition.addAction((XMIAction) myXMIElement);
	}
    }
  }
}
