/*
 * Builds the metric toolbar and relays its clicks to the owning MetricViewTable. The constructor
 * initializes the IDE locale, creates the buttons and sets their localized tooltips. It then
 * registers EnableButton with the table, so the table can switch the Save, Refresh and Restart
 * buttons on or off by name. ButtonClick maps each button to a table action, and the filter and
 * expand toggles pass along their Pushed state. cleanup disposes the toolbar and drops the table
 * reference.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.IDEInterop;
using com.elrevia.sapient.core;

namespace Elrevia.Together.QAui.MetricView
{
    /// <summary>
    /// This class implements the Metric View's Tool Bar
    /// </summary>
    internal class MetricToolBar : System.Windows.Forms.ToolBar
	{
        /// <summary>
        /// Image strip loaded from the resource stream; each button's ImageIndex points into it.
        /// </summary>
        private ImageList imageList1;
        private ToolBarButton btn_Save;
        private ToolBarButton btn_Refresh;
        private ToolBarButton btn_Restart;
        private ToolBarButton btn_fltNamespace;
        private ToolBarButton btn_fltClass;
        private ToolBarButton btn_fltMethod;
        private ToolBarButton btn_ExpandAll;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// Target of every button action; it is null after cleanup.
        /// </summary>
        private MetricViewTable m_objTable;

        /// <summary>
        /// A constructor
        /// </summary>
		internal MetricToolBar(MetricViewTable table)
		{
			m_objTable = table;
            IdeService.Instance.InitLocale();

            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

			btn_Save.ToolTipText = QAResources.GetString("metric.toolbar.tip.save");
            btn_Refresh.ToolTipText = QAResources.GetString("metric.toolbar.tip.refresh");
			btn_Restart.ToolTipText = QAResources.GetString("metric.toolbar.tip.restart");
            btn_fltNamespace.ToolTipText = QAResources.GetString("metric.toolbar.tip.filter.namespace");
            btn_fltClass.ToolTipText = QAResources.GetString("metric.toolbar.tip.filter.class");
            btn_fltMethod.ToolTipText = QAResources.GetString("metric.toolbar.tip.filter.method");
            btn_ExpandAll.ToolTipText = QAResources.GetString("metric.toolbar.tip.filter.child");
			// The delegate lets the table change button state without referring to the toolbar
			// type.
			m_objTable.setEnableToolBoxDelegate(new EnableButton(this.EnableButton));
        }

		/// <summary>
		/// This method is called by the Windows.Forms Designer.
		/// Do not modify the contents of this method with the
		/// code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources1 = new System.Resources.ResourceManager(typeof(MetricToolBar));
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.btn_Save = new System.Windows.Forms.ToolBarButton();
			this.btn_Refresh = new System.Windows.Forms.ToolBarButton();
			this.btn_Restart = new System.Windows.Forms.ToolBarButton();
			this.btn_fltNamespace = new System.Windows.Forms.ToolBarButton();
			this.btn_fltClass = new System.Windows.Forms.ToolBarButton();
			this.btn_fltMethod = new System.Windows.Forms.ToolBarButton();
            this.btn_ExpandAll = new System.Windows.Forms.ToolBarButton();
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources1.GetObject("imageList1.ImageStream")));
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btn_Save
			// 
			this.btn_Save.ImageIndex = 0;
			// 
			// btn_Refresh
			// 
			this.btn_Refresh.ImageIndex = 2;
			// 
			// btn_Restart
			// 
			this.btn_Restart.ImageIndex = 3;
			// 
			// btn_fltNamespace
			// 
			this.btn_fltNamespace.ImageIndex = 4;
			this.btn_fltNamespace.Pushed = true;
			this.btn_fltNamespace.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// btn_fltClass
			// 
			this.btn_fltClass.ImageIndex = 5;
			this.btn_fltClass.Pushed = true;
			this.btn_fltClass.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// btn_fltMethod
			// 
			this.btn_fltMethod.ImageIndex = 6;
			this.btn_fltMethod.Pushed = true;
			this.btn_fltMethod.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// btn_ExpandAll
			// 
			this.btn_ExpandAll.ImageIndex = 7;
			this.btn_ExpandAll.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// toolBar1
			// 
			this.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
			this.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																			   this.btn_Save,
																			   this.btn_Refresh,
																			   this.btn_Restart,
																			   this.btn_fltNamespace,
																			   this.btn_fltClass,
																			   this.btn_fltMethod,
                                                                               this.btn_ExpandAll});
			this.Divider = false;
			this.Dock = System.Windows.Forms.DockStyle.None;
			this.ImageList = this.imageList1;
			this.Size = new System.Drawing.Size(24, 158);
			this.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.MetricToolBar_ButtonClick);
            ldr.ResourceLoader.load_resources(this);

		}

		internal void cleanup()
		{
			// Dispose(true) releases the toolbar control; the table reference is then cleared so
			// the disposed toolbar no longer holds it.
			this.Dispose(true);
			m_objTable = null;
		}
		
		/// <summary>
		/// This method responds to the Metric View's Tool Bar button presses.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MetricToolBar_ButtonClick(System.Object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// An exception from any table action is caught here. It is traced only when
			// Tracer.Debug is set and Tracer.MIN_LEVEL is at least Tracer.ERROR; otherwise it is
			// dropped.
			try
			{
                if (e.Button.Equals(btn_Restart))
				{
					m_objTable.OnRestart();
				}
				else if (e.Button.Equals(btn_Refresh))
				{
					m_objTable.OnRefresh();
				}
				else if (e.Button.Equals(btn_Save))
				{
					m_objTable.OnSave();
                } 
				else if (e.Button.Equals(btn_fltNamespace))
				{
					// Passes the category name with the button's current Pushed state; all three
					// filter buttons start out pushed.
					m_objTable.OnSetFilter("Namespace", btn_fltNamespace.Pushed);
				}                
				else if (e.Button.Equals(btn_fltClass))
				{
					m_objTable.OnSetFilter("Class", btn_fltClass.Pushed);
				}
                else if (e.Button.Equals(btn_fltMethod))
                {
					m_objTable.OnSetFilter("Method", btn_fltMethod.Pushed);
				}
				else if (e.Button.Equals(btn_ExpandAll))
				{
					bool bExpandAll = btn_ExpandAll.Pushed;
					m_objTable.OnExpandFilter(bExpandAll);
					// Swaps the button image between indices 7 and 8 to match the toggle state; 7
					// is the image set at start.
					if (bExpandAll)
					{
						btn_ExpandAll.ImageIndex = 8;
					}
					else
					{
						btn_ExpandAll.ImageIndex = 7;
					}
				}
			}
			catch(Exception exc)
			{
				if(Tracer.Debug
                && Tracer.MIN_LEVEL >= Tracer.ERROR)
				{
					Tracer.Trace(Tracer.ERROR, exc);
				}
			}
		}

		/// <summary>
		/// Names are matched exactly and case-sensitively; any other name, including null, changes
		/// nothing.
		/// </summary>
		public void EnableButton(string name, bool enabled)
		{
			if ("Save".Equals(name))
			{
				this.btn_Save.Enabled = enabled;
				return;
			}
            if ("Refresh".Equals(name))
            {
                this.btn_Refresh.Enabled = enabled;
                return;
            }
            if ("Restart".Equals(name))
			{
				this.btn_Restart.Enabled = enabled;
			}
		}
	}
}
