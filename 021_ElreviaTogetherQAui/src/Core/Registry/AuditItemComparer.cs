using System;
using System.Collections;

namespace Elrevia.Together.QAui.Core.Registry
{
	/// <summary>
	/// This compare will sort by the type and name of  audit item
	/// </summary>
	public class AuditItemComparer : IComparer
	{
		/// <summary>
		/// Orders items by name with culture-sensitive string comparison; anything not an AuditItem
		/// compares as equal.
		/// </summary>
		public int Compare ( Object x , Object y )
		{
			AuditItem item1 = x as AuditItem;
			AuditItem item2 = y as AuditItem;
			if ( item1 != null && item2 != null )
			{
				String item1_name = item1.Name;

				String item2_name = item2.Name;

				return item1_name.CompareTo(item2_name);
			}
			return 0;
		}
	}
}
