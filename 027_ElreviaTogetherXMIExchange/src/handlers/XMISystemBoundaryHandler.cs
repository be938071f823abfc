/*
 * Builds an XMISystemBoundary for each system boundary element; all other parsing is inherited.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMISystemBoundaryHandler : SimpleHandler
	{
		protected internal override XMIElement createXMIElement()
		{
			added = false;
			return new XMISystemBoundary();
		}
	}
}
