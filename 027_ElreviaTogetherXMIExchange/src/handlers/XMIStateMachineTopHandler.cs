/*
 * Adds nothing to StubHandler; all its behaviour is inherited.
 */
namespace Elrevia.Together.XMIExchange.handlers
{
	public class XMIStateMachineTopHandler : StubHandler
	{
	}
}
