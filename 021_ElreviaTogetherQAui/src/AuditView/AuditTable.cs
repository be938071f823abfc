/*
 * Shows audit results in an IDE message pane. AuditTable builds the result table and its toolbar,
 * picks a unique title and hands both to the pane host through IMessagePane. The toolbar forwards
 * button clicks to the table, and the table turns buttons on and off through a delegate the
 * toolbar registers. The two keep references to each other until cleanup breaks the link.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using Elrevia.Together.OpenAPI3.IDECore.MessagePane;

namespace Elrevia.Together.QAui.AuditView
{
	public class AuditTable : IMessagePane
	{
		AuditToolBar toolbar;
		AuditViewTable table;
		string title;

		/// <summary>
		/// Titles of every pane created in this process. The set is shared across instances so that
		/// two panes don't show the same title.
		/// </summary>
		private static Hashtable names = new Hashtable();

		internal AuditTable(AuditRunModel model) {
			table = new AuditViewTable(model);
			toolbar = new AuditToolBar(table);
			title = model.Project.ProjectName;
			if (title == null || title.Length == 0) {
				title = QAResources.GetString("audit.result.default.title");
			}
			// A title that is already taken gets the first free numeric suffix, e.g. with "Proj"
			// and "Proj 1" in use, the new pane becomes "Proj 2".
			if (names.Contains(title)) {
				for (int i = 1;; i++) {
					if (!names.Contains(title+" "+i)) {
						title = title+" "+i;
						break;
					}
				}
			}
			names[title] = "";
		}

		public string	Title {
			get { return title; }
		}

		public string ToolTip {
			get {return title;}
		}

		public Control Content {
			get { return table; }
		}

		public ToolBar ToolBar {
			get { return toolbar; }
		}
		
		/// <summary>
		/// The toolbar is cleaned first so that it detaches its delegate from the table before the
		/// table is cleaned. The null checks make a second call do nothing.
		/// </summary>
		public void OnClose() {
			if(toolbar != null)
			{
				toolbar.cleanup();
				toolbar = null;
			}
			if	(table != null)
			{
				table.cleanup();
				table = null;
			}
		}
	}

	class AuditToolBar : System.Windows.Forms.ToolBar
	{
		private System.Windows.Forms.ImageList imageList1;
		private System.Windows.Forms.ToolBarButton btn_Save;
		private System.Windows.Forms.ToolBarButton btn_Print;
		private System.Windows.Forms.ToolBarButton btn_Refresh;
		private System.Windows.Forms.ToolBarButton btn_Restart;
		private AuditViewTable m_objTable;
		private System.ComponentModel.IContainer components;
        
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(AuditToolBar));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btn_Save = new System.Windows.Forms.ToolBarButton();
			this.btn_Print = new System.Windows.Forms.ToolBarButton();
			this.btn_Refresh = new System.Windows.Forms.ToolBarButton();
			this.btn_Restart = new System.Windows.Forms.ToolBarButton();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btn_Save	
			// 
			this.btn_Save.ImageIndex = 0;
			// 
			// btn_Print
			// 
			this.btn_Print.ImageIndex = 1;
			// 
			// btn_Refresh
			// 
			this.btn_Refresh.ImageIndex = 2;
			// 
			// btn_Restart
			// 
			this.btn_Restart.ImageIndex = 4;
			// 
			// AuditToolBar
			// 
			this.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
			this.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {this.btn_Save,
																				this.btn_Print,
																				this.btn_Refresh,
																				this.btn_Restart
																			});
			this.Divider = false;
			this.Dock = System.Windows.Forms.DockStyle.None;
			this.ImageList = this.imageList1;
			this.Size = new System.Drawing.Size(24, 92);
		
			//Add event handlers for buttons
			this.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.AuditToolBar_ButtonClick);

			ldr.ResourceLoader.load_resources(this);
		}
		internal void cleanup()
		{
			//Get rid of AuditToolBar
			this.Dispose(true);
			//Clear buttons
			this.Buttons.Clear();

			//Notify m_objTable that the Toolbutton is gone
			this.m_objTable.setEnableToolBoxDelegate(null);
			this.m_objTable = null;
		}

		internal AuditToolBar(AuditViewTable table) {
            m_objTable = table;
			Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();
			InitializeComponent();

			btn_Save.ToolTipText = QAResources.GetString("audit.toolbar.tip.save");
			btn_Print.ToolTipText = QAResources.GetString("audit.toolbar.tip.print");
			btn_Refresh.ToolTipText = QAResources.GetString("audit.toolbar.tip.refresh");
			btn_Restart.ToolTipText = QAResources.GetString("audit.toolbar.tip.restart");
			// Lets the table enable or disable buttons by name through EnableButton.
			m_objTable.setEnableToolBoxDelegate(new EnableButton(this.EnableButton));
		}

		private void AuditToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			try
			{
				// Buttons are told apart by identity, and an exception from a table action is
				// traced and not rethrown.
				if (e.Button.Equals(btn_Restart)) {
					m_objTable.OnRestart();
				} else if (e.Button.Equals(btn_Refresh)) {
					m_objTable.OnRefresh();
				} else if (e.Button.Equals(btn_Print)) {
					m_objTable.OnPrint();
				} else if (e.Button.Equals(btn_Save)) {
					m_objTable.OnSave();
				}
			}
			catch(System.Exception exp)
			{
				if(Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, exp);
				}
			}
		}

		public void EnableButton(string name, bool enabled)
		{
			// Names are matched exactly and case-sensitively, and an unknown name changes nothing.
			if("Print".Equals(name))
			{
				this.btn_Print.Enabled = enabled;
			}
			else if("Save".Equals(name))
			{
				this.btn_Save.Enabled = enabled;
			}
			else if("Refresh".Equals(name))
			{
				this.btn_Refresh.Enabled = enabled;
			}
			else if("Restart".Equals(name))
			{
				this.btn_Restart.Enabled = enabled;
			}
		}
	}	
}
