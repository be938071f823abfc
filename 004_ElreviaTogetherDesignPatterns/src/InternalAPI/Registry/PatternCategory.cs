/*
 * None is an alias of Unused, so both equal zero.
 */
namespace Elrevia.Together.DesignPatterns.InternalAPI.Registry
{
	public enum PatternCategory
	{
		Unused,
		Class,
		Link,
		Member,
		None = Unused
	}
}
