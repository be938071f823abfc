/*
 * Delegate type for a comparison that decides whether two name strings match.
 */
namespace Elrevia.SCI.Impl.Common.Util
{
	public delegate bool NameEqual(string s1, string s2);
}
