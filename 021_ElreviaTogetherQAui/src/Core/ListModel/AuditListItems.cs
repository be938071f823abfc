/*
 * Holds the top-level audit rows and listens for log messages: each audit message not marked
 * SUPPRESSED becomes an AuditListItem tree registered in the shared model and appended here.
 * GetListViewItems flattens the rows into the ListViewItems to show, descending only into expanded
 * rows, and MaxPath gives the common folder of their files.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using com.elrevia.sapient.core;

namespace Elrevia.Together.QAui.Core.ListModel
{
	internal class AuditListItems : ILogListener
	{
		private ArrayList m_arrChildren = new ArrayList ();

		private AuditListModel m_objModel;

		/// <summary>
		/// Formats non-audit messages for the warning trace.
		/// </summary>
		private ITemplateFormatter templateManager = new com.elrevia.sapient.core.misc.template.SimpleTemplateFormatter ();

		internal AuditListItems (AuditListModel model)
		{
			this.m_objModel = model;
		}

		public AuditListModel Model
		{
			get
			{
				return this.m_objModel;
			}
		}

		public int Count
		{
			get
			{
				return this.m_arrChildren.Count;
			}
		}

		public void Clear ()
		{
			this.m_arrChildren.Clear ();
		}

		/// <summary>
		/// Common path prefix of all top-level rows, cut back to the last separator so it ends on a
		/// folder: "C:/a/b.cs" and "C:/a/bc.cs" share "C:/a/b" and yield "C:/a/".
		/// </summary>
		public string MaxPath
		{
			get
			{
				if (Count > 0)
				{
					string path = "";
					int base_index = 0;
					for (int i = 0; i < Count; i++)
					{
						string sPath = this[i].MaxPath;
						if (sPath != null && sPath.Length >= 0)
						{
							path = sPath;
							base_index = i + 1;
							break;
						}
					}
					if (path.Length == 0)
						return "";
					for (int i = base_index; i < Count; i++)
					{
						string sPath = this[i].MaxPath;
						if (sPath != null && sPath.Length > 0)
						{
							for (int j = 0; j < path.Length; j++)
							{
								if (j < sPath.Length)
								{
									if (path[j] == sPath[j])
										continue;
									path = path.Substring (0, j);
									break;
								}
								else
								{
									path = path.Substring (0, j);
									break;
								}
							}
						}
					}
					// Backslashes count as separators only for finding the cut; the result keeps
					// the original characters. No separator, or one only at index 0, gives "".
					int pre = path.Replace ("\\", "/").LastIndexOf ("/");
					if (pre > 0)
						return path.Substring (0, pre + 1);
				}

				return "";
			}
		}

		public AuditListItem this[int nIndex]
		{
			get
			{
				return this.m_arrChildren[nIndex] as AuditListItem;
			}
		}

		public void Add (AuditListItem objChild)
		{
			this.m_arrChildren.Add (objChild);
		}

		public ArrayList GetListViewItems ()
		{
			ArrayList list = new ArrayList ();

			for (int i = 0; i < Count; i++)
			{
				ProcessItem (list, this[i]);
			}
			return list;
		}

		public void Sort (int col, int direction)
		{
			for (int i = 0; i < this.Count; i++)
			{
				AuditListItem item = this[i];
				item.Sort (col, direction);
			}
			this.m_arrChildren.Sort (new AuditItemComparer (col, direction));
		}

		/// <summary>
		/// Pre-order walk: a row is listed before its children, and a row not in EXPANDED state
		/// hides its whole subtree.
		/// </summary>
		private void ProcessItem (ArrayList list, AuditListItem item)
		{
			list.Add (this.m_objModel.GetListItem (item));
			if (item.Count > 0 && item.State == ItemState.EXPANDED)
			{
				for (int i = 0; i < item.Count; i++)
				{
					ProcessItem (list, item[i]);
				}
			}
		}

		#region ILogListener Members

		/// <summary>
		/// Audit messages carrying a SUPPRESSED property are dropped; other messages are only
		/// traced as warnings, with their exception, when debug tracing allows.
		/// </summary>
		public void receive (IMessage message)
		{
			if (message is com.elrevia.sapient.core.plugin.audit.IAuditMessage)
			{
				if (message.getProperty ("SUPPRESSED") != null)
				{
					return;
				}
				com.elrevia.sapient.core.plugin.audit.IAuditMessage msg = message as com.elrevia.sapient.core.plugin.audit.IAuditMessage;
				AuditListItem item = new AuditListItem (msg, m_objModel);
				this.m_arrChildren.Add (item);
				if (Tracer.Debug)
				{
					return;
				}
			}
			else
			{
				if (Tracer.Debug && message != null && Tracer.MIN_LEVEL >= Tracer.WARNING)
				{
					Tracer.Trace (Tracer.WARNING, message.getMessage (templateManager));
					if (message.Exception != null)
					{
						Tracer.Trace (Tracer.WARNING, message.Exception);
					}
				}
			}
		}

		#endregion // ILogListener Members

	}
}
