namespace Elrevia.SCI.Impl.Common
{
	/// <summary>
	/// A syntax tree node of a language parser; the language helper reads it, the common model only passes it on.
	/// </summary>
	public interface INode
	{
	}
}
