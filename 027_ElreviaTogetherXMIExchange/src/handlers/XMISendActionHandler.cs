/*
 * Inherits all parsing from XMIHandler and adds no behaviour of its own.
 */
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.XMIExchange.elements;
using Elrevia.Together.XMIExchange.util;

namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMISendActionHandler : XMIHandler
	{
	}
}
