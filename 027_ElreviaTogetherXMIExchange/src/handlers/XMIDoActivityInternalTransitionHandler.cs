/*
 * Marks each internal transition built by the base handler as "Activity".
 */
namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIDoActivityInternalTransitionHandler : XMIRoseInternalTransitionHandler
	{
		protected internal override System.String getname()
		{
			return "Activity";
		}
	}
}
