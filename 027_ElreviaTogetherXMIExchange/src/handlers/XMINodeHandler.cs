/*
 * Builds an XMINode for each node element; all other parsing comes from the base handler.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMINodeHandler : SimpleHandler
	{
		protected internal override XMIElement createXMIElement()
		{
			added = false;
			return new XMINode();
		}
	}
}
