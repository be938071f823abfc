using System.Collections;

namespace com.elrevia.refactoring.plugins.util
{
	/// <summary>
	/// Collection helpers of the workers: a list or set takes all of another collection's
	/// elements, or loses them.
	/// </summary>
	public class Util
	{
		public static void addAll(IList target, IEnumerable source)
		{
			foreach (object o in source)
				target.Add(o);
		}

		public static void addAll(SupportClass.SetSupport target, IEnumerable source)
		{
			foreach (object o in source)
				target.Add(o);
		}

		public static void removeAll(SupportClass.SetSupport target, IEnumerable source)
		{
			foreach (object o in new ArrayList((ICollection)source))
				target.Remove(o);
		}
	}
}
