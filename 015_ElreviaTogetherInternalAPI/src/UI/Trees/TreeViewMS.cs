using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Input;

namespace Elrevia.Together.InternalAPI.UI.Trees
{
	/// <summary>
	/// Tree that lets several nodes be selected at once. The selection lives in m_coll; the native
	/// selection never moves because OnBeforeSelect cancels it. Inside this class SelectedNode
	/// means the private focus property declared below, not the base TreeView member.
	/// </summary>
	public class TreeViewMS : TreeView
	{
		protected TreeNode m_firstNode;
		protected ArrayList m_coll = new ArrayList();

		public TreeViewMS()
		{
			// Only the text area is owner-drawn, so TreeViewMS_DrawNode paints caption, highlight
			// and focus border while the control still draws icons and lines.
			DrawMode = TreeViewDrawMode.OwnerDrawText;
			DrawNode += new DrawTreeNodeEventHandler(TreeViewMS_DrawNode);
			this.SetStyle(ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
		}

		protected override void WndProc(ref Message m)
		{
			switch (m.Msg)
			{
				// Background erasing is swallowed to cut flicker; the double-buffered paint covers
				// the area instead.
				case WM_ERASEBKGND:
					m.Result = IntPtr.Zero;
					return;
				// Native queries for the caret are answered from the private focus node, so they
				// agree with this control's selection, not the cancelled native one.
				case TVM_GETNEXTITEM:
					IntPtr next = m.WParam;
					int nextInt = next.ToInt32();
					if (nextInt == TVGN_CARET)
					{
						m.Result = (SelectedNode != null)? SelectedNode.Handle: IntPtr.Zero;
						return;
					}
					break;
				case TVM_SELECTITEM:
					IntPtr item = m.WParam;
					int itemInt = item.ToInt32();
					// A caret change sent as a message replaces the whole selection with the one
					// node whose handle is in LParam. If no node matches, the selection ends empty
					// and the result is zero.
					if (itemInt == TVGN_CARET)
					{
						removePaintFromNodes();
						TreeNode tn = findNodeByHandle(m.LParam);
						SelectedNode = tn;
						m_coll.Clear();
						if (SelectedNode != null)
						{
							m_coll.Add(SelectedNode);
						}
						paintSelectedNodes();
						m.Result = (SelectedNode != null)? SelectedNode.Handle: IntPtr.Zero;
						return;
					}
					break;
			}

			base.WndProc (ref m);
		}

		/// <summary>
		/// Breadth-first search over every node, collapsed or not, level by level. Returns null
		/// when no node has the handle.
		/// </summary>
		private TreeNode findNodeByHandle(IntPtr handle)
		{
			List<TreeNode> currentLevel = new List<TreeNode>();
			List<TreeNode> nextLevel = new List<TreeNode>();

			foreach (TreeNode tn in Nodes)
			{
				currentLevel.Add(tn);
			}

			while (true)
			{
				foreach (TreeNode tn in currentLevel)
				{
					if (tn.Handle == handle)
						return tn;

					foreach (TreeNode child in tn.Nodes)
					{
						nextLevel.Add(child);
					}
				}

				currentLevel.Clear();
				currentLevel.AddRange(nextLevel);
				nextLevel.Clear();

				if (currentLevel.Count <= 0)
					break;
			}

			return null;
		}

		public ArrayList SelectedNodes
		{
			get
			{
				return m_coll;
			}
			// The assigned list is adopted as the selection itself, not copied. Its first item
			// becomes the focus node, and an empty list clears focus.
			set
			{
				removePaintFromNodes();
				if (m_coll != value)
					m_coll.Clear();
				m_coll = value;
				if (m_coll.Count > 0)
				{
					SelectedNode = (TreeNode)m_coll[0];
				}
				else
				{
					SelectedNode = null;
				}
				paintSelectedNodes();
			}
		}

		protected bool m_isEditing;
		protected bool IsEditing
		{
			get
			{
				return m_isEditing;
			}
			set
			{
				m_isEditing = value;
			}
		}

		private string savedLabelText = String.Empty;

		/// <summary>
		/// By handling the BeforeLabelEdit event, a developer can specify conditions under which node label editing is permitted.
		/// If this event is not handled, node label editing is permitted on all nodes. Handling this event allows the program to
		/// disable node label editing for specific nodes selectively. Setting the Label property of the NodeLabelEditEventArgs
		/// to null will abort the edit.
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBeforeLabelEdit(NodeLabelEditEventArgs e)
		{
			// The caption is saved and blanked for the duration of the edit.
			base.OnBeforeLabelEdit(e);
			if (e.CancelEdit)
				return;
			savedLabelText = e.Node.Text;
			e.Node.Text = String.Empty;
		}

		/// <summary>
		/// Occurs when the label text of a tree node has been changed.
		/// </summary>
		/// <remarks>
		/// This event can be used to end label node editing in the
		/// <see cref="TreeView"/> control. The Label property of the
		/// NodeLabelEditEventArgs class contains the new
		/// label text assigned to the tree node. The developer can
		/// cancel nodes label editing by setting the CancelEdit
		/// property of the NodeLabelEditEventArgs class to true.
		/// </remarks>
		protected override void OnAfterLabelEdit(NodeLabelEditEventArgs e)
		{
			// Base runs first, so AfterLabelEdit handlers still see the blank Text. The saved
			// caption is restored after them and overwrites any Text they set.
			base.OnAfterLabelEdit(e);
			e.Node.Text = savedLabelText;
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
		}

		/// <summary>
		/// Widens the hit area one image width to the left to cover the icon, and to the full
		/// control width on the right.
		/// </summary>
		protected bool isInBounds(TreeNode tn, Point location)
		{
			Rectangle newBounds = new Rectangle(tn.Bounds.X - ((ImageList != null) ? ImageList.ImageSize.Width : 0),
				tn.Bounds.Y, this.Width, tn.Bounds.Height);
			return newBounds.Contains(location);
		}

		/// <summary>
		/// Base is not called, so MouseDown subscribers are never raised. Only the focus node moves
		/// here; the selection list changes in OnMouseClick.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			TreeNode tn = GetNodeAt(e.Location);
			if (tn != null)
			{
				if (isInBounds(tn, e.Location))
				{
					if(tn.BackColor == Color.Empty)
						tn.BackColor = SystemColors.Window;

					SelectedNode = tn;

					// redraw tree here, otherwise node's background color will be wrong
					Invalidate();
				}
			}
			else
			{
				// when mouse down occurs below last node in tree then remove the dotted rectangle remained from the last selected node
				SelectedNode = null;

				Invalidate();
			}
		}

		private void TreeViewMS_DrawNode(Object sender, DrawTreeNodeEventArgs e)
		{
			if(e.Node.IsVisible)
			{
				Rectangle fillArea = new Rectangle(e.Bounds.X, e.Bounds.Y, 
					e.Bounds.Width, e.Bounds.Height - 1);
				Graphics g = e.Graphics;
				Brush textFillBrush = new SolidBrush(SystemColors.Window);

				// The window fill first keeps the background correct when the node colour is
				// Empty, which paints nothing.
				g.FillRectangle(textFillBrush, e.Bounds);
				textFillBrush = new SolidBrush(e.Node.BackColor);

				g.FillRectangle(textFillBrush, e.Bounds);
				Brush textBrush = new SolidBrush((e.Node.ForeColor == Color.Empty)? 
					SystemColors.WindowText : e.Node.ForeColor);

				g.DrawString(e.Node.Text, Font, textBrush, 
					new Point(fillArea.X, fillArea.Y + 1));

				if (e.Node == SelectedNode)
				{
					// remove dotted border of selected node
					Pen highlightPen = new Pen(SystemColors.Window);
					// fillArea is one pixel shorter than the bounds, so the dotted focus border
					// stays inside the row.
					g.DrawRectangle(highlightPen, fillArea);
					// add back dotted border for selected node
					Pen hotpen = new Pen(SystemColors.ControlText);
					hotpen.DashStyle = DashStyle.Dot;
					g.DrawRectangle(hotpen, fillArea);
				}
			}
		}

		protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
		{
			base.OnBeforeExpand (e);
		}

		protected void MS_OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			removePaintFromNodes();
			// Exact comparison: Ctrl+Shift counts as neither modifier.
			bool isCTRLPressed = (ModifierKeys == Keys.Control);
			bool isSHIFTPressed = (ModifierKeys == Keys.Shift);

			if (isCTRLPressed)
			{
				if (m_coll.Contains(e.Node))
				{
					// Ctrl on an already selected node only removes it; cancelling stops
					// handleClickage before OnAfterSelect.
					e.Cancel = true;
					// deselect a selected node
					m_coll.Remove(e.Node);
					// paint the remaining selected nodes
					paintSelectedNodes();
					return;
				}
			}
			// Any non-Shift selection moves the anchor that Shift ranges start from.
			if (!isSHIFTPressed)
				m_firstNode = e.Node;
		}

		protected override void OnBeforeSelect(TreeViewCancelEventArgs e)
		{
			// Every native selection change is refused; selection is driven only through
			// handleClickage.
			e.Cancel = true;
		}

		protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
		{
			base.OnNodeMouseClick (e);
		}

		protected override void OnAfterSelect(TreeViewEventArgs e)
		{
			bool isCTRLPressed = (ModifierKeys == Keys.Control);
			bool isSHIFTPressed = (ModifierKeys == Keys.Shift);

			if (isCTRLPressed)
			{
				if (!m_coll.Contains(e.Node))
					m_coll.Add(e.Node);
				else
					m_coll.Remove(e.Node);
			}
			else if(isSHIFTPressed)
			{
				TreeNode startNode = m_firstNode;
				TreeNode endNode = e.Node;
				if (startNode == null)
					startNode = endNode;
				// Swaps so the walk always goes downward. Example: anchor on row 5 and Shift-click
				// on row 2 selects rows 2 to 5. Only visible nodes are collected, and start equal
				// to end yields that one node.
				if (OneAfterAnother(startNode, endNode))
				{
					TreeNode tmp = startNode;
					startNode = endNode;
					endNode = tmp;
				}
				m_coll.Clear();
				for(TreeNode tn = startNode; tn != null && tn != endNode; tn = tn.NextVisibleNode)
					m_coll.Add(tn);
			   
				m_coll.Add(endNode);
			}
			else if(m_coll != null)
			{
				// A right click on a node already in the selection keeps the selection; every
				// other plain click replaces it. mouseButton holds the last mouse click, also for
				// keyboard actions.
				if ((mouseButton == MouseButtons.Right) && (!m_coll.Contains(e.Node)) ||
					(mouseButton != MouseButtons.Right))
					m_coll.Clear();
				
				if (!m_coll.Contains(e.Node))
					m_coll.Add(e.Node);

			}

			paintSelectedNodes();

			// tree needs individual node invalidation
			Invalidate();

			// force repaint of treeview item
			this.Update();
		}

		protected virtual void Clear()
		{
			m_coll.Clear();
			m_firstNode = null;
			IsEditing = false;
		}

		MouseButtons mouseButton;
		protected override void OnMouseClick(MouseEventArgs e)
		{
			TreeNode tn = GetNodeAt(e.Location);
			// Recorded before handleClickage because OnAfterSelect reads it.
			mouseButton = e.Button;

			if (tn != null)
			{
				if (isInBounds(tn, e.Location))
				{
					handleClickage(tn, TreeViewAction.ByMouse);
				}
			}
		}

		protected virtual void handleClickage(TreeNode tn, TreeViewAction tvAction)
		{
			if (tn == null)
				return;

			// Order matters: before-select can cancel and updates the anchor, then focus moves,
			// then the selection list is rebuilt.
			TreeViewCancelEventArgs args = new TreeViewCancelEventArgs(tn, false, tvAction);
			MS_OnBeforeSelect(args);
			if (args.Cancel)
				return;

			SelectedNode = tn;
			SelectedNode.EnsureVisible();
			OnAfterSelect(new TreeViewEventArgs(tn, tvAction));
		}

		/// <summary>
		/// At the last visible node focus stays put.
		/// </summary>
		private void selectNextNode()
		{
			if (SelectedNode == null)
				return;

			TreeNode nextNode = SelectedNode.NextVisibleNode;
			if (nextNode != null)
				SelectedNode = nextNode;
		}

		private void selectPrevNode()
		{
			if(SelectedNode == null)
				return;

			TreeNode prevNode = SelectedNode.PrevVisibleNode;
			if(prevNode != null)
				SelectedNode = prevNode;
		}

		/// <summary>
		/// Arrow keys bypass base and re-run selection by keyboard, so Ctrl and Shift apply. Left
		/// moves up a row rather than to the parent. Add and Subtract only expand or collapse.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Down:
					selectNextNode();
					handleClickage(SelectedNode, TreeViewAction.ByKeyboard);
					break;
				case Keys.Up:
					selectPrevNode();
					handleClickage(SelectedNode, TreeViewAction.ByKeyboard);
					break;
				case Keys.Left:
					if(SelectedNode != null)
					{
						if(SelectedNode.IsExpanded)
							SelectedNode.Collapse();
						else
							selectPrevNode();
						handleClickage(SelectedNode, TreeViewAction.ByKeyboard);
					}
					break;
				case Keys.Right:
					if(SelectedNode != null)
					{
						if(!SelectedNode.IsExpanded)
							SelectedNode.Expand();
						else
							selectNextNode();
						handleClickage(SelectedNode, TreeViewAction.ByKeyboard);
					}
					break;
				case Keys.Add:
					if (SelectedNode != null)
					{
						SelectedNode.Expand();
					}
					break;
				case Keys.Subtract:
					if (SelectedNode != null)
					{
						SelectedNode.Collapse();
					}
					break;
				default:
					base.OnKeyDown(e);
					break;
			}
		}

		private TreeNode selectedNode;

		private TreeNode SelectedNode
		{
			get
			{
				return selectedNode;
			}
			set
			{
				selectedNode =  value;
			}
		}

		#region helper methods; test one node's under area lies above another node
		/// <summary>
		/// tests whether 'another' node is under 'one'
		/// </summary>
		/// <param name="one">node to test if another lies after</param>
		/// <param name="another">node tested for one</param>
		/// <returns><c>true</c> if 'another' node lies after</returns>
		protected bool OneAfterAnother(TreeNode one, TreeNode another)
		{
			Rectangle oneRect = one.Bounds;

			// Equal bottoms count as true, so a node compared with itself returns true.
			return oneRect.Bottom >= another.Bounds.Bottom;
		}
		#endregion

		#region methods handling node color painting
		/// <summary>
		/// paint selected nodes with the highlight colors
		/// </summary>
		protected void paintSelectedNodes()
		{
			IEnumerator ien = m_coll.GetEnumerator();
			TreeNode cur;
			
			while (ien.MoveNext())
			{
				cur = (TreeNode)ien.Current;
				cur.BackColor = System.Drawing.SystemColors.Highlight;
				cur.ForeColor = System.Drawing.SystemColors.HighlightText;
			}
		}

		/// <summary>
		/// deselect selected nodes
		/// </summary>
		protected void removePaintFromNodes()
		{
			if (m_coll.Count == 0)
				return;

			// Restores the control's colours, not each node's previous ones.
			Color tbc = this.BackColor;
			Color tfc = this.ForeColor;

			IEnumerator ien = m_coll.GetEnumerator();
			TreeNode cur;
			while (ien.MoveNext())
			{
				cur = (TreeNode)ien.Current;
				cur.BackColor = tbc;
				cur.ForeColor = tfc;
			}
		}
		#endregion

		private const int WM_ERASEBKGND = 0x0014;
		private const int TV_FIRST = 0x1100;
		private const int TVM_GETNEXTITEM = (TV_FIRST + 10);
		private const int TVGN_ROOT = 0x0;
		private const int TVGN_NEXT = 0x1;
		private const int TVGN_PREVIOUS = 0x2;
		private const int TVGN_PARENT = 0x3;
		private const int TVGN_CHILD = 0x4;
		private const int TVGN_FIRSTVISIBLE = 0x5;
		private const int TVGN_NEXTVISIBLE = 0x6;
		private const int TVGN_PREVIOUSVISIBLE = 0x7;
		private const int TVGN_DROPHILITE = 0x8;
		private const int TVGN_CARET = 0x9;
		private const int TVM_SELECTITEM = (TV_FIRST+11);
	}
}
