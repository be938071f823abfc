/*
 * Hosts message panes as tabs of a TabControl, with each page's Tag holding its IMessagePane and
 * the selected pane's toolbar placed in a strip left of the tabs. AddPane, ActivatePane and
 * RemovePane find a pane's page through the tab page that holds its Content control. The selection
 * handler swaps toolbars, using m_CurrentTabPage to remember which toolbar is shown. A right-click
 * menu offers close actions, and ClosePane calls the pane's OnClose before removing its page.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using Elrevia.Together.OpenAPI3.Utils;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.OpenAPI3.IDECore.MessagePane
{
	public class MessagePaneTemplate : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Menu captions are read once, when the type is first used, and are shared by all
		/// instances.
		/// </summary>
		private static string CLOSE = ResManager.CallerResourceProvider().GetString("tab.menu.close");
		private static string CLOSE_ALL = ResManager.CallerResourceProvider().GetString("tab.menu.closeAll");
		private static string CLOSE_BUT = ResManager.CallerResourceProvider().GetString("tab.menu.closeBut");

		private const bool SHOW_GC_INFO = false;

		/// <summary>
		/// Raised by CloseWindow with the pane type id, not this control, as the sender.
		/// </summary>
		public event EventHandler Close;
		private System.Windows.Forms.TabControl m_TabControl;
		/// <summary>
		/// Page whose toolbar is in this control's Controls, so the selection handler knows which
		/// toolbar to remove.
		/// </summary>
		private System.Windows.Forms.TabPage m_CurrentTabPage;
		private System.Windows.Forms.ImageList m_TabControlImageList;
		private System.Guid m_PaneTypeId;
		private System.ComponentModel.IContainer components;

		public MessagePaneTemplate(System.Guid PaneTypeId)
		{
			m_PaneTypeId = PaneTypeId;
			InitializeComponent();
			// Clears any menu the resource loader may have set, since TabControl_MouseDown builds
			// its own menu on each right-click.
			m_TabControl.ContextMenu = null;
		}

		public TabControl TabControl
		{
			get { return m_TabControl; }
		}

		public void AddPane(IMessagePane Pane)
		{
			TabPage tabPage = new TabPage(Pane.Title);
			tabPage.ToolTipText = Pane.ToolTip;
			tabPage.Controls.Add(Pane.Content);
			// The toolbar is only positioned here and goes into this control, not the page, when
			// its tab is selected; (2, 2) falls in the 24-pixel strip left of the tab control.
			Pane.ToolBar.Location = new Point(2, 2);
			Pane.ToolBar.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Bottom;
			tabPage.Tag = Pane;
			m_TabControl.Controls.Add(tabPage);
			// For the first page, selection is reset to null so the next assignment is a real
			// change and TabControl_SelectedIndexChanged attaches the toolbar.
			if (m_TabControl.Controls.Count == 1)
			{
				m_TabControl.SelectedTab = null;
			}

			m_TabControl.SelectedTab = tabPage;
		}

		public void ActivatePane(IMessagePane Pane)
		{
			// The page is found from the control holding Content, so a pane whose Content is not
			// in a tab page is ignored.
			TabPage tabPage = TabPage.GetTabPageOfComponent(Pane.Content);
			if (tabPage != null)
			{
				m_TabControl.SelectedTab = tabPage;
			}
		}

		/// <summary>
		/// Returns false when the pane's Content is not inside a tab page.
		/// </summary>
		public bool RemovePane(IMessagePane Pane)
		{
			TabPage tabPage = TabPage.GetTabPageOfComponent(Pane.Content);
			if (tabPage != null)
			{
				m_TabControl.TabPages.Remove(tabPage);
				return true;
			}

			return false;
		}

		public void RemoveAllPanes()
		{
			m_TabControl.TabPages.Clear();
		}

		public void RefreshPanes()
		{
			foreach (TabPage page in m_TabControl.TabPages)
			{
				if (page.Tag is IMessagePane pane)
				{
					page.Text = pane.Title;
					page.ToolTipText = pane.ToolTip;
				}
			}
		}

		public int PaneCount
		{
			get { return m_TabControl.TabPages.Count; }
		}

		/// <summary>
		/// Returns null when the page's Tag is not an IMessagePane; an index outside 0..PaneCount-1
		/// throws.
		/// </summary>
		public IMessagePane GetPane(int Index)
		{
			return m_TabControl.TabPages[Index].Tag as IMessagePane;
		}

		protected override void Dispose( bool disposing )
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(
				typeof(MessagePaneTemplate));
			this.m_TabControl = new System.Windows.Forms.TabControl();
			this.m_TabControlImageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// m_TabControl
			// 
			this.m_TabControl.Anchor = ((AnchorStyles)(((AnchorStyles.Top
				| AnchorStyles.Bottom)
				| AnchorStyles.Left)
				| AnchorStyles.Right)); 
			this.m_TabControl.ImageList = this.m_TabControlImageList;
			this.m_TabControl.Location = new System.Drawing.Point(24, 0);
			this.m_TabControl.Name = "m_TabControl";
			this.m_TabControl.SelectedIndex = 0;
			this.m_TabControl.Size = new System.Drawing.Size(400, 224);
			this.m_TabControl.TabIndex = 0;
			this.m_TabControl.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.TabControl_DrawItem);
			this.m_TabControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.TabControl_MouseDown);
			this.m_TabControl.SelectedIndexChanged += new System.EventHandler(this.TabControl_SelectedIndexChanged);
			// 
			// m_TabControlImageList
			// 
			this.m_TabControlImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.m_TabControlImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.m_TabControlImageList.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("m_TabControlImageList.ImageStream")));
			this.m_TabControlImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// MessagePaneTemplate
			// 
			this.Controls.Add(this.m_TabControl);
			this.Name = "MessagePaneTemplate";
			this.Size = new System.Drawing.Size(424, 224);
			this.ResumeLayout(false);
			ldr.ResourceLoader.load_resources(this);
		}

		/// <summary>
		/// Removes the previous pane's toolbar from this control and adds the newly selected pane's
		/// toolbar.
		/// </summary>
		private void TabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (m_CurrentTabPage != null)
			{
				IMessagePane Pane = m_CurrentTabPage.Tag as IMessagePane;
				this.Controls.Remove(Pane.ToolBar);
			}

			// SelectedIndex is -1 when no tab is selected, and then no toolbar is added.
			if (m_TabControl.SelectedIndex != -1)
			{
				TabPage CurrentTabPage = m_TabControl.TabPages[m_TabControl.SelectedIndex];
				IMessagePane Pane = CurrentTabPage.Tag as IMessagePane;
				this.Controls.Add(Pane.ToolBar);
				m_CurrentTabPage = CurrentTabPage;
			}
		}

		private void ClosePane(TabPage Page)
		{
			if (Page != null)
			{
				// OnClose runs while the page is still in the tab control, before it is removed.
				IMessagePane Pane = Page.Tag as IMessagePane;
				if (Pane != null)
				{
					Pane.OnClose();
				}
				m_TabControl.Controls.Remove(Page);
				MemoryUtils.CollectUnusedMemory(false);
			}
		}

		private void CloseWindow()
		{
			if( Close != null )
			{
				Close( m_PaneTypeId, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Draws an 11 by 11 blue square near each tab's right edge; for a tab at Right 100, Top 0,
		/// it lies at (83, 3) when selected and (82, 5) otherwise.
		/// </summary>
		private void TabControl_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle r;
			Pen p = new Pen(Color.Blue);
			for (int i = 0; i < m_TabControl.TabCount; i++)
			{
				r = m_TabControl.GetTabRect(i);
				Rectangle r2;
				if (m_TabControl.SelectedIndex == i)
				{
					r2 = new Rectangle(r.Right - 17, r.Top + 3, 11, 11);
				}
				else
				{
					r2 = new Rectangle(r.Right - 18, r.Top + 5, 11, 11);
				}
				g.DrawRectangle(p, r2);
			}
		}

		private void TabControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Only a right-click on a tab opens the menu; the clicked tab is selected first, so
			// the menu actions work on it through SelectedTab.
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				for (int i = 0; i < m_TabControl.TabCount; i++)
				{
					if (m_TabControl.GetTabRect(i).Contains(e.X, e.Y))
					{
						m_TabControl.SelectedIndex = i;
					    Application.DoEvents();
						ContextMenu menu = new ContextMenu();
						menu.MenuItems.Add(new MenuItem(CLOSE, new EventHandler(menuItemClose_Click)));
						menu.MenuItems.Add(new MenuItem(CLOSE_ALL, new EventHandler(menuItemCloseAll_Click)));
						// Close all but this is offered only when more than one page exists.
						if (m_TabControl.TabPages != null &&
							m_TabControl.TabPages.Count > 1)
						{
							menu.MenuItems.Add(new MenuItem(CLOSE_BUT,
								new EventHandler(menuItemCloseAllButThis_Click)));
						}
						menu.Show(m_TabControl, new Point(e.X, e.Y));
						break;
					}
				}
			}
		}

		private void menuItemClose_Click(System.Object sender, System.EventArgs e)
		{
			ClosePane(m_TabControl.SelectedTab);
		}

		private void menuItemCloseAll_Click(System.Object sender, System.EventArgs e)
		{
			foreach (TabPage page in m_TabControl.TabPages)
			{
				ClosePane(page);
			}
		}

		private void menuItemCloseAllButThis_Click(System.Object sender, System.EventArgs e)
		{
			TabPage thisPage = m_TabControl.SelectedTab;
			foreach (TabPage page in m_TabControl.TabPages)
			{
				if (page != thisPage)
				{
					ClosePane(page);
				}
			}
		}
	}
}
