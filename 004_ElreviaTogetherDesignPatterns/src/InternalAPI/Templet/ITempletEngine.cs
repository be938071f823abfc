/*
 * Creates a context from a pattern id; Compile and Execute take a context and return success
 * flags.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
	internal interface ITempletEngine
	{
		ITempletContext CreateContext(string sUPID);
		
		bool Compile(ITempletContext objContext);
		
		bool Execute(ITempletContext objContext);
	}
}
