/*
 * Builds an XMIOperation for each operation element; the base handler parses its content.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIOperationHandler : SimpleHandler
	{
		protected internal override XMIElement createXMIElement()
		{
			added = false;
			return new XMIOperation();
		}
	}
}
