/*
 * Builds its XMISignal in the constructor, so the element exists before any other method runs.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMISignalHandler : XMIHandler
	{
		public XMISignalHandler()
		{
			added = false;
			myXMIElement = new XMISignal();
		}
	}
}
