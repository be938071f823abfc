using System;
using System.Collections;
using Elrevia.SCI;

namespace com.elrevia.refactoring.plugins.rename
{
	/// <summary>
	/// Name checks shared by the rename workers.
	/// </summary>
	internal class RenameUtil
	{
		/// <summary>
		/// Whether an element of elements other than self is named name.
		/// </summary>
		internal static bool isNameTaken(IEnumerable elements, SciElement self, string name, bool caseSensitive)
		{
			if (elements == null)
				return false;
			foreach (SciElement element in elements)
			{
				if (element != self && string.Equals(element.Name, name, caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase))
					return true;
			}
			return false;
		}
	}
}
