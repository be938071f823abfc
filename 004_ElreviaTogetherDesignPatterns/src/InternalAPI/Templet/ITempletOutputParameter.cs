namespace Elrevia.Together.DesignPatterns.InternalAPI.Templet
{
	/// <summary>
	/// A templet's output slot: a variable the called templet hands back to its caller.
	/// </summary>
	public interface ITempletOutputParameter : ITempletVariable
	{
	}
}
