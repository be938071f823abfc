/*
 * Helpers that walk a non-generic enumerable. One fetches the element at a zero-based index, or
 * null when the collection is null or too short, optionally cast to SciExpression. Another counts
 * elements, treating null as empty.
 */
using System.Collections;

using Elrevia.Delphi;
using Elrevia.Delphi.Parser.Internals;

namespace Elrevia.SCI.Impl.Delphi.DeepObjects
{
	internal class ImplUtils
	{
		public static object GetNthObject(IEnumerable collection, uint index)
		{
			if (collection == null)
			{
				return null;
			}
			foreach (object o in collection)
			{
				if (index == 0)
				{
					return o;
				}
				index--;
			}
			return null;
		}

		public static SciExpression GetNthExpression(IEnumerable collection, uint index)
		{
			return GetNthObject(collection, index) as SciExpression;
		}

		public static int CountEnumerable(IEnumerable collection)
		{
			if (collection == null)
			{
				return 0;
			}
			int ret = 0;
			foreach (object obj in collection)
			{
				ret++;
			}
			return ret;
		}
	}
}
