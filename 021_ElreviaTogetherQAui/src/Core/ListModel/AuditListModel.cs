/*
 * Keeps the column layout and a two-way map between audit rows and the ListViewItems that show
 * them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Elrevia.Together.QAui.Core.ListModel
{
    internal class AuditListModel
	{
		private ColumnModel columnModel;
		private Hashtable audut2list = new Hashtable();
		private Hashtable list2audit = new Hashtable();

		internal AuditListModel (AuditListModel old)
		{
			// The new ColumnModel takes over the widths the old model's column headers had.
			columnModel = new ColumnModel (old != null ? old.ColumnModel : null);
		}

		public ColumnModel ColumnModel
		{
			get
			{
				return columnModel;
			}
		}

		public void Clear ()
		{
			audut2list.Clear ();
			list2audit.Clear ();
		}

		/// <summary>
		/// Re-adding a row replaces its ListViewItem and removes the old one from the reverse map,
		/// so each row maps to one ListViewItem and back.
		/// </summary>
		public void Add (AuditListItem item, ListViewItem lvi)
		{
			ListViewItem old = (ListViewItem)audut2list[item];
			audut2list[item] = lvi;
			if (old != null)
			{
				list2audit.Remove (old);
			}
			list2audit[lvi] = item;
		}

		public AuditListItem GetAuditItem (ListViewItem lvi)
		{
			return (AuditListItem)list2audit[lvi];
		}

		public ListViewItem GetListItem (AuditListItem item)
		{
			return (ListViewItem)audut2list[item];
		}
	}
}
