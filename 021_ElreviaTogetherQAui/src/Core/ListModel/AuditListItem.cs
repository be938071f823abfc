/*
 * Builds the tree of audit rows behind a list view. Each row holds its column strings, its audit
 * message if any, and its child rows, and registers a ListViewItem for itself in the shared
 * AuditListModel as soon as it is constructed. Child rows come recursively from a message's
 * sub-messages. Add, State and Sort keep each row's image index in step with the tree, and AddNode
 * writes a subtree to XML with file URLs made relative to a common prefix.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util.XmlUtil;
using com.elrevia.sapient.core;
using QAOpener = Elrevia.Together.QAui.AuditView.Opener;

namespace Elrevia.Together.QAui.Core.ListModel
{
    internal class AuditListItem
	{
		/// <summary>
		/// Image indices: EMPTY for a top-level leaf, PLUS or MINUS for collapsed or expanded
		/// parents, SUBITEM for a child with later siblings and LAST for the final child.
		/// </summary>
		private static int EMPTY = 0;
		private static int PLUS = 1;
		private static int MINUS = 2;
		private static int SUBITEM = 3;
		private static int LAST = 4;

		/// <summary>
		/// Locale lookups keyed by audit id; static, so one cache serves every item in every model,
		/// and an empty string records a failed lookup so it is not repeated.
		/// </summary>
		private static Hashtable m_Locals = new Hashtable();

		private ArrayList m_arrChildren = new ArrayList ();
		private string[] m_arrSubItem;
		private ItemState state;
		private AuditListItem m_objParent;
		private AuditListModel m_objModel;

		private com.elrevia.sapient.core.plugin.audit.IAuditMessage m_objMessage;

		internal AuditListItem (string[] subItem, AuditListModel model)
		{
			this.m_arrSubItem = CopyStringArray (subItem);
			this.m_objModel = model;
			// Registering here lets GetListItem find this row from the moment it exists; Add
			// depends on that when it sets images.
			this.m_objModel.Add (this, new System.Windows.Forms.ListViewItem (this.m_arrSubItem, AuditListItem.EMPTY));
			state = ItemState.LEAF;
		}

		internal AuditListItem (AuditListItem item, AuditListModel model)
		{
			this.m_arrSubItem = CopyStringArray (item.m_arrSubItem);
			this.m_objModel = model;
			this.m_objMessage = item.AuditMessage;
			this.m_objModel.Add (this, new System.Windows.Forms.ListViewItem (this.m_arrSubItem, AuditListItem.EMPTY));
			state = ItemState.LEAF;
		}

		private string[] CopyStringArray (string[] srcArr)
		{
			string[] dstArr = new string[srcArr.Length];

			for (int i = 0; i < srcArr.Length; i++)
			{
				dstArr[i] = string.Copy (srcArr[i]);
			}
			return dstArr;
		}

		/// <summary>
		/// Column strings come from the model's ColumnModel, and each sub-message becomes a child
		/// row built the same way, so one call registers a whole message tree.
		/// </summary>
		internal AuditListItem (com.elrevia.sapient.core.plugin.audit.IAuditMessage message, AuditListModel model)
		{
			this.m_arrSubItem = model.ColumnModel.Line (message);
			this.m_objModel = model;
			this.m_objMessage = message;
			this.m_objModel.Add (this, new System.Windows.Forms.ListViewItem (this.m_arrSubItem, AuditListItem.EMPTY));
			state = ItemState.LEAF;
			com.elrevia.sapient.core.plugin.audit.IAuditMessage[] subMessages = message.SubMessages;
			if (subMessages != null)
			{
				for (int i = 0; i < subMessages.Length; i++)
				{
					com.elrevia.sapient.core.plugin.audit.IAuditMessage subMessage = subMessages[i];
					AuditListItem sub = new AuditListItem (subMessage, this.m_objModel);
					Add (sub);
				}
			}
		}

		/// <summary>
		/// Longest common character prefix of the file paths in this subtree, or empty without a
		/// message. Example: own path empty, children "C:/a/b.cs" and "C:/a/c.cs" give "C:/a/", as
		/// they first differ at index 5; no cut to a folder boundary happens here.
		/// </summary>
		public string MaxPath
		{
			get
			{
				if (this.AuditMessage != null)
				{
					string path = null;
					if (AuditMessage.Position != null)
					{
						path = AuditMessage.Position.FilePath;
					}
					if (path == null)
					{
						path = string.Empty;
					}
					if (Count > 0)
					{
						int i = 0;
						// With no own path, the first child's path seeds the prefix and the scan
						// below starts after that child; an empty seed returns empty at once.
						if (path.Length == 0)
						{
							for (int j = 0; j < Count; j++)
							{
								string sPath = this[j].MaxPath;
								if (sPath != null && sPath.Length >= 0)
								{
									path = sPath;
									i = j + 1;
									break;
								}
							}
							if (path.Length == 0)
							{
								return string.Empty;
							}
						}
						// Each non-empty child path cuts the prefix at the first mismatch or at
						// that path's end; empty child paths are skipped.
						for (int k = i; k < Count; k++)
						{
							string sPath = this[k].MaxPath;
							if (sPath != null && sPath.Length > 0)
							{
								for (int l = 0; l < path.Length; l++)
								{
									if (l < sPath.Length)
									{
										if (path[l] == sPath[l])
										{
											continue;
										}
										path = path.Substring (0, l);
										break;
									}
									else
									{
										path = path.Substring (0, l);
										break;
									}
								}
							}
						}
					}
					return path;
				}
				return string.Empty;
			}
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

		public AuditListItem this[int nIndex]
		{
			get
			{
				return this.m_arrChildren[nIndex] as AuditListItem;
			}
		}

		public int Columns
		{
			get
			{
				return m_arrSubItem.Length;
			}
		}

		public string GetColumn (int nIndex)
		{
			return this.m_arrSubItem[nIndex];
		}

		/// <summary>
		/// Sort key for a column: the stored string when the row has no message, otherwise the
		/// column's typed value, such as an int for severity or line.
		/// </summary>
		public IComparable GetValue (int nIndex)
		{
			if (AuditMessage == null)
			{
				return this.m_arrSubItem[nIndex];
			}
			return this.m_objModel.ColumnModel[nIndex].GetValue (AuditMessage);
		}

		/// <summary>
		/// Sets this row's image to PLUS though its State stays LEAF, then re-marks every child so
		/// only the last shows LAST; the child must already be registered in the model.
		/// </summary>
		public void Add (AuditListItem objChild)
		{
			objChild.m_objParent = this;
			this.m_arrChildren.Add (objChild);
			this.m_objModel.GetListItem (this).ImageIndex = PLUS;

			for (int i = 0; i < this.Count; i++)
			{
				AuditListItem item = this[i];
				this.m_objModel.GetListItem (item).ImageIndex = (i < this.Count - 1) ? SUBITEM : LAST;
			}
		}

		/// <summary>
		/// Setting the same state does nothing. LEAF registers a new ListViewItem in place of the
		/// old one (EMPTY at top level, SUBITEM under a parent), so the old one no longer maps back
		/// to this row; COLLAPSED and EXPANDED only change the image.
		/// </summary>
		public ItemState State
		{
			get
			{
				return state;
			}
			set
			{
				if (state == value)
				{
					return;
				}
				this.state = value;
				switch (state)
				{
					case ItemState.LEAF:
						if (m_objParent == null)
						{
							m_objModel.Add (this, new System.Windows.Forms.ListViewItem (m_arrSubItem, AuditListItem.EMPTY));
						}
						else
						{
							m_objModel.Add (this, new System.Windows.Forms.ListViewItem (m_arrSubItem, AuditListItem.SUBITEM));
						}
						break;

					case ItemState.COLLAPSED:
						this.m_objModel.GetListItem (this).ImageIndex = PLUS;
						break;

					case ItemState.EXPANDED:
						this.m_objModel.GetListItem (this).ImageIndex = MINUS;
						break;
				}
			}
		}

		/// <summary>
		/// Sorts each child's subtree first, then the children, then reassigns SUBITEM and LAST
		/// because the last child may have changed.
		/// </summary>
		public void Sort (int col, int direction)
		{
			if (this.Count == 0)
			{
				return;
			}

			for (int i = 0; i < this.Count; i++)
			{
				AuditListItem item = this[i];
				item.Sort (col, direction);
			}

			this.m_arrChildren.Sort (new AuditItemComparer (col, direction));
			for (int i = 0; i < this.Count; i++)
			{
				AuditListItem item = this[i];
				this.m_objModel.GetListItem (item).ImageIndex = (i < this.Count - 1) ? SUBITEM : LAST;
			}
		}

		public com.elrevia.sapient.core.plugin.audit.IAuditMessage AuditMessage
		{
			get
			{
				return m_objMessage;
			}
		}

		/// <summary>
		/// Appends an "audit" element for this row and, under it, one for each child; a row without
		/// a message adds nothing, returns null and skips its children.
		/// </summary>
		public XDocNode AddNode (XDocNode xmlParent, string path, string lang)
		{
			if (AuditMessage == null)
			{
				return null;
			}
			XDocNode node = xmlParent.AddNode ("audit");
			string auditId = null;
			// Each attribute is set in its own try so a property that throws leaves the other
			// attributes written.
			try
			{
				if (AuditMessage.Analyzer != null)
				{
					auditId = AuditMessage.Analyzer.Id;
					node.SetAttribute ("audit-id", auditId);
					node.SetAttribute ("inspector", QAOpener.getInspectorPath (AuditMessage.Analyzer));
				}
			}
            catch
            {
            }
			try
			{
				node.SetAttribute ("message", AuditMessage.getMessage ());
			}
            catch
            {
            }
			try
			{
				node.SetAttribute ("severity", string.Empty + AuditMessage.Severity);
			}
            catch
            {
            }
			try
			{
				if (AuditMessage.Position != null)
				{
					node.SetAttribute ("resource", AuditMessage.Position.ScopeName);
				}
			}
            catch
            {
            }
			try
			{
				string rawUrl = null;
				if (AuditMessage.Position != null)
				{
					rawUrl = AuditMessage.Position.FilePath;
				}
				if (rawUrl == null)
				{
					rawUrl = string.Empty;
				}
				// The url drops the first path.Length characters: with path "C:/src/" and file
				// "C:/src/a/b.cs" it becomes "a/b.cs"; an empty path, or a file no longer than it,
				// keeps the full value.
				if (path.Length > 0 && rawUrl.Length > path.Length)
				{
					node.SetAttribute ("url", rawUrl.Substring (path.Length));
				}
				else
                {
					node.SetAttribute ("url", rawUrl);
                }
			}
            catch
            {
            }
			try
			{
				if (AuditMessage.Position != null && AuditMessage.Position.StartLine >= 0)
				{
					node.SetAttribute ("line", string.Empty + AuditMessage.Position.StartLine);
					node.SetAttribute ("start", string.Empty + AuditMessage.Position.StartOffset);
					node.SetAttribute ("end", string.Empty + AuditMessage.Position.EndOffset);
				}
			}
            catch
            {
            }
			// auditId stays null when the analyzer is null or reading it threw, and then no locale
			// attribute is written.
			if (auditId != null)
            {
				if (m_Locals.ContainsKey (auditId))
				{
					node.SetAttribute ("locale", m_Locals[auditId] as string);
				}
				else
				{
					string local = QAOpener.getLocale (AuditMessage.Analyzer, lang, "html");
					if (local != null && local.Length > 0)
					{
						node.SetAttribute ("locale", local);
						m_Locals[auditId] = local;
					}
					else
					{
						node.SetAttribute ("locale", string.Empty);
						m_Locals[auditId] = string.Empty;
					}
				}
            }
            for (int i = 0; i < Count; i++)
			{
				AuditListItem child = this[i];
				child.AddNode (node, path, lang);
			}
			return node;
		}
	}
}
