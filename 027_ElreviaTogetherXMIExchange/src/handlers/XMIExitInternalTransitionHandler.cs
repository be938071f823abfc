/*
 * Labels the internal transition's action expression "Exit" instead of the empty default.
 */
namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIExitInternalTransitionHandler : XMIRoseInternalTransitionHandler
	{
		protected internal override System.String getname()
		{
			return "Exit";
		}
	}
}
