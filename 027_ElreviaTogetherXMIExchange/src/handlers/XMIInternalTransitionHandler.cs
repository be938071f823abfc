/*
 * A transition handler whose new XMITransition takes the current myXMIElement as its first
 * argument and the label "Internal Transition". The role starts at 0 and added at false.
 */
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.XMIExchange.handlers {
  using Elrevia.Together.XMIExchange.elements;
  using Elrevia.Together.XMIExchange.util;
  using Elrevia.Together.OpenAPI3.Model.Elements;
  public class XMIInternalTransitionHandler:XMITransitionHandler
  {
    override protected internal XMIElement createXMIElement()
    {
		added = false;
      myRole = 0;         // No role by default
		return new XMITransition(myXMIElement, "Internal Transition");
    }
 
  }
}
