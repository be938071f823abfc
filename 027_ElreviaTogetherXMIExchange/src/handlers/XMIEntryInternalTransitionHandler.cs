/*
 * Labels the internal transition's action expression "Entry" instead of the empty default.
 */
namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIEntryInternalTransitionHandler : XMIRoseInternalTransitionHandler
	{
		protected internal override System.String getname()
		{
			return "Entry";
		}
	}
}
