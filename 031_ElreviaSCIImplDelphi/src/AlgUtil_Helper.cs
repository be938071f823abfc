using System.Collections;
using Elrevia.SCI.Impl.Common;

namespace Elrevia.SCI.Impl.Delphi
{
	/// <summary>
	/// AlgUtil's walks over node lists, called on the list.
	/// </summary>
	static class AlgUtil_Helper
	{
		internal static object Nth(this IEnumerable e, int n)
		{
			return AlgUtil.Nth(e, n);
		}

		internal static void FindSibling<T>(this IEnumerable en, T anchor, out T pred, out T succ)
		{
			AlgUtil.FindSibling<T>(en, anchor, out pred, out succ);
		}
	}
}
