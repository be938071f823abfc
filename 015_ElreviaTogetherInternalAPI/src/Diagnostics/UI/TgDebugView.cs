/*
 * Implements a debug window with four tabs: a model tree with a model event list, a trace list
 * with a detail pane, trace options, and profiler results. Callers push rows in through AddTrace,
 * AddException, AddTraceModel and FillFromModel. The option controls write their state straight
 * back to the static DebugMonitor settings. The profiler tab pulls clockings and a text report
 * from DebugMonitor.GetProfiler() on demand. The constructor must build the controls before it
 * fills the trace options and attaches the profile sorter, because both steps touch those
 * controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using Elrevia.Together.InternalAPI.Diagnostics;

using Elrevia.Together.OpenAPI3.Model.Elements;


namespace Elrevia.Together.InternalAPI.Diagnostics.UI
{
	/// <summary>
	/// Debug window showing the model tree, trace output, trace options and profiler results.
	/// </summary>
	public class TgDebugView : Form
	{
		/// <summary>
		/// Shared by TuneProfileView, which installs it as the profile list's sorter, and
		/// lvwProfile_ColumnClick, which changes its SortBy key before each re-sort.
		/// </summary>
		private ProfileListviewComparer m_objProfileListviewComparer = new ProfileListviewComparer();

		private System.Windows.Forms.TabControl tabctrlMain;
		private System.Windows.Forms.TabPage tabPageModel;
		private System.Windows.Forms.TabPage tabPageTrace;
		private System.Windows.Forms.TreeView tvwModel;
		private System.Windows.Forms.Splitter splitter1;
		private System.Windows.Forms.Panel pnlModelTrace;
		private System.Windows.Forms.ListView lvwModelTrace;
		private System.Windows.Forms.ColumnHeader columnHeader1;
		private System.Windows.Forms.ColumnHeader columnHeader2;
		private System.Windows.Forms.ColumnHeader columnHeader3;
		private System.Windows.Forms.ColumnHeader columnHeader4;
    private System.Windows.Forms.Button btnClearModel;
    private System.Windows.Forms.ListView lvwTrace;
    private System.Windows.Forms.Splitter splitter2;
    private System.Windows.Forms.Panel pnlTrace;
    private System.Windows.Forms.ColumnHeader columnHeader5;
    private System.Windows.Forms.ColumnHeader columnHeader6;
    private System.Windows.Forms.ColumnHeader columnHeader7;
    private System.Windows.Forms.ColumnHeader columnHeader8;
    private System.Windows.Forms.TextBox tbxDetail;
    private System.Windows.Forms.Button btnCopy;
    private System.Windows.Forms.Button btnClearTrace;
		private System.Windows.Forms.ColumnHeader columnHeader9;
		private System.Windows.Forms.ColumnHeader columnHeader10;
		private System.Windows.Forms.TabPage tabpgOptions;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox chklbxTraceOptions;
		private System.Windows.Forms.TabPage tbpgProfile;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Splitter splitter3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.ListView lvwProfile;
		private System.Windows.Forms.ColumnHeader columnHeader11;
		private System.Windows.Forms.ColumnHeader columnHeader12;
		private System.Windows.Forms.ColumnHeader columnHeader13;
		private System.Windows.Forms.ColumnHeader columnHeader14;
		private System.Windows.Forms.TextBox txtProfileReport;
		private System.Windows.Forms.Button btnProfileCopy;
		private System.Windows.Forms.Button btnProfileReport;
		private System.Windows.Forms.Button btnProfileReset;
		private System.Windows.Forms.CheckBox chxProfilerEnabled;
    private System.Windows.Forms.Splitter splitter4;
    private System.Windows.Forms.TreeView tvwProfileTree;

		private System.Windows.Forms.CheckBox chxTraceEnabled;
		private System.Windows.Forms.Button ClearAllTrace;
		private System.Windows.Forms.Button selectAllTrace;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// FillTraceOptions and TuneProfileView run after InitializeComponent because they use
		/// chklbxTraceOptions and lvwProfile, which are null until it has run.
		/// </summary>
		public TgDebugView()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			FillTraceOptions();
			TuneProfileView();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.tabctrlMain = new System.Windows.Forms.TabControl();
      this.tabPageModel = new System.Windows.Forms.TabPage();
      this.pnlModelTrace = new System.Windows.Forms.Panel();
      this.btnClearModel = new System.Windows.Forms.Button();
      this.lvwModelTrace = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
      this.splitter1 = new System.Windows.Forms.Splitter();
      this.tvwModel = new System.Windows.Forms.TreeView();
      this.tabPageTrace = new System.Windows.Forms.TabPage();
      this.pnlTrace = new System.Windows.Forms.Panel();
      this.btnClearTrace = new System.Windows.Forms.Button();
      this.btnCopy = new System.Windows.Forms.Button();
      this.tbxDetail = new System.Windows.Forms.TextBox();
      this.splitter2 = new System.Windows.Forms.Splitter();
      this.lvwTrace = new System.Windows.Forms.ListView();
      this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader6 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader7 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
      this.tabpgOptions = new System.Windows.Forms.TabPage();
      this.selectAllTrace = new System.Windows.Forms.Button();
      this.ClearAllTrace = new System.Windows.Forms.Button();
      this.chxTraceEnabled = new System.Windows.Forms.CheckBox();
      this.chxProfilerEnabled = new System.Windows.Forms.CheckBox();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.chklbxTraceOptions = new System.Windows.Forms.CheckedListBox();
      this.tbpgProfile = new System.Windows.Forms.TabPage();
      this.panel2 = new System.Windows.Forms.Panel();
      this.btnProfileReset = new System.Windows.Forms.Button();
      this.btnProfileReport = new System.Windows.Forms.Button();
      this.btnProfileCopy = new System.Windows.Forms.Button();
      this.txtProfileReport = new System.Windows.Forms.TextBox();
      this.splitter3 = new System.Windows.Forms.Splitter();
      this.panel1 = new System.Windows.Forms.Panel();
      this.tvwProfileTree = new System.Windows.Forms.TreeView();
      this.splitter4 = new System.Windows.Forms.Splitter();
      this.lvwProfile = new System.Windows.Forms.ListView();
      this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader12 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader13 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader14 = new System.Windows.Forms.ColumnHeader();
      this.tabctrlMain.SuspendLayout();
      this.tabPageModel.SuspendLayout();
      this.pnlModelTrace.SuspendLayout();
      this.tabPageTrace.SuspendLayout();
      this.pnlTrace.SuspendLayout();
      this.tabpgOptions.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.tbpgProfile.SuspendLayout();
      this.panel2.SuspendLayout();
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // tabctrlMain
      // 
      this.tabctrlMain.Controls.Add(this.tabPageModel);
      this.tabctrlMain.Controls.Add(this.tabPageTrace);
      this.tabctrlMain.Controls.Add(this.tabpgOptions);
      this.tabctrlMain.Controls.Add(this.tbpgProfile);
      this.tabctrlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabctrlMain.Name = "tabctrlMain";
      this.tabctrlMain.SelectedIndex = 0;
      this.tabctrlMain.Size = new System.Drawing.Size(448, 365);
      this.tabctrlMain.TabIndex = 0;
      // 
      // tabPageModel
      // 
      this.tabPageModel.Controls.Add(this.pnlModelTrace);
      this.tabPageModel.Controls.Add(this.splitter1);
      this.tabPageModel.Controls.Add(this.tvwModel);
      this.tabPageModel.Location = new System.Drawing.Point(4, 22);
      this.tabPageModel.Name = "tabPageModel";
      this.tabPageModel.Size = new System.Drawing.Size(440, 339);
      this.tabPageModel.TabIndex = 0;
      this.tabPageModel.Text = "Model";
      // 
      // pnlModelTrace
      // 
      this.pnlModelTrace.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pnlModelTrace.Controls.Add(this.btnClearModel);
      this.pnlModelTrace.Controls.Add(this.lvwModelTrace);
      this.pnlModelTrace.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlModelTrace.Location = new System.Drawing.Point(0, 163);
      this.pnlModelTrace.Name = "pnlModelTrace";
      this.pnlModelTrace.Size = new System.Drawing.Size(440, 176);
      this.pnlModelTrace.TabIndex = 2;
      // 
      // btnClearModel
      // 
      this.btnClearModel.Anchor =
					((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom
							| System.Windows.Forms.AnchorStyles.Right));
      this.btnClearModel.Location = new System.Drawing.Point(352, 144);
      this.btnClearModel.Name = "btnClearModel";
      this.btnClearModel.TabIndex = 1;
      this.btnClearModel.Text = "Clear";
      this.btnClearModel.Click += new System.EventHandler(this.btnClearModel_Click);
      // 
      // lvwModelTrace
      // 
      this.lvwModelTrace.AllowColumnReorder = true;
      this.lvwModelTrace.Anchor =
					((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
							| System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right));
      this.lvwModelTrace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																						  this.columnHeader1,
																						  this.columnHeader2,
																						  this.columnHeader3,
																						  this.columnHeader4,
																						  this.columnHeader9});
      this.lvwModelTrace.GridLines = true;
      this.lvwModelTrace.Location = new System.Drawing.Point(8, 8);
      this.lvwModelTrace.Name = "lvwModelTrace";
      this.lvwModelTrace.Size = new System.Drawing.Size(424, 128);
      this.lvwModelTrace.TabIndex = 0;
      this.lvwModelTrace.View = System.Windows.Forms.View.Details;
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Time";
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Category";
      // 
      // columnHeader3
      // 
      this.columnHeader3.Text = "Event";
      this.columnHeader3.Width = 100;
      // 
      // columnHeader4
      // 
      this.columnHeader4.Text = "Detail";
      this.columnHeader4.Width = 100;
      // 
      // columnHeader9
      // 
      this.columnHeader9.Text = "Sender";
      this.columnHeader9.Width = 100;
      // 
      // splitter1
      // 
      this.splitter1.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter1.Location = new System.Drawing.Point(0, 160);
      this.splitter1.Name = "splitter1";
      this.splitter1.Size = new System.Drawing.Size(440, 3);
      this.splitter1.TabIndex = 1;
      this.splitter1.TabStop = false;
      // 
      // tvwModel
      // 
      this.tvwModel.Dock = System.Windows.Forms.DockStyle.Top;
      this.tvwModel.ImageIndex = -1;
      this.tvwModel.Name = "tvwModel";
      this.tvwModel.SelectedImageIndex = -1;
      this.tvwModel.Size = new System.Drawing.Size(440, 160);
      this.tvwModel.TabIndex = 0;
      // 
      // tabPageTrace
      // 
      this.tabPageTrace.Controls.Add(this.pnlTrace);
      this.tabPageTrace.Controls.Add(this.splitter2);
      this.tabPageTrace.Controls.Add(this.lvwTrace);
      this.tabPageTrace.Location = new System.Drawing.Point(4, 22);
      this.tabPageTrace.Name = "tabPageTrace";
      this.tabPageTrace.Size = new System.Drawing.Size(440, 339);
      this.tabPageTrace.TabIndex = 1;
      this.tabPageTrace.Text = "Trace";
      // 
      // pnlTrace
      // 
      this.pnlTrace.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.pnlTrace.Controls.Add(this.btnClearTrace);
      this.pnlTrace.Controls.Add(this.btnCopy);
      this.pnlTrace.Controls.Add(this.tbxDetail);
      this.pnlTrace.Dock = System.Windows.Forms.DockStyle.Fill;
      this.pnlTrace.Location = new System.Drawing.Point(0, 163);
      this.pnlTrace.Name = "pnlTrace";
      this.pnlTrace.Size = new System.Drawing.Size(440, 176);
      this.pnlTrace.TabIndex = 2;
      // 
      // btnClearTrace
      // 
      this.btnClearTrace.Anchor =
					((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom
							| System.Windows.Forms.AnchorStyles.Right));
      this.btnClearTrace.Location = new System.Drawing.Point(264, 144);
      this.btnClearTrace.Name = "btnClearTrace";
      this.btnClearTrace.TabIndex = 2;
      this.btnClearTrace.Text = "Clear";
      this.btnClearTrace.Click += new System.EventHandler(this.btnClearTrace_Click);
      // 
      // btnCopy
      // 
      this.btnCopy.Anchor =
					((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom
							| System.Windows.Forms.AnchorStyles.Right));
      this.btnCopy.Location = new System.Drawing.Point(352, 144);
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.TabIndex = 1;
      this.btnCopy.Text = "Copy";
      this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
      // 
      // tbxDetail
      // 
      this.tbxDetail.Anchor =
					((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
							| System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right));
      this.tbxDetail.Location = new System.Drawing.Point(8, 8);
      this.tbxDetail.Multiline = true;
      this.tbxDetail.Name = "tbxDetail";
      this.tbxDetail.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.tbxDetail.Size = new System.Drawing.Size(424, 128);
      this.tbxDetail.TabIndex = 0;
      this.tbxDetail.Text = "";
      // 
      // splitter2
      // 
      this.splitter2.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter2.Location = new System.Drawing.Point(0, 160);
      this.splitter2.Name = "splitter2";
      this.splitter2.Size = new System.Drawing.Size(440, 3);
      this.splitter2.TabIndex = 1;
      this.splitter2.TabStop = false;
      // 
      // lvwTrace
      // 
      this.lvwTrace.AllowColumnReorder = true;
      this.lvwTrace.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																				  this.columnHeader5,
																				  this.columnHeader6,
																				  this.columnHeader7,
																				  this.columnHeader10,
																				  this.columnHeader8});
      this.lvwTrace.Dock = System.Windows.Forms.DockStyle.Top;
      this.lvwTrace.GridLines = true;
      this.lvwTrace.Name = "lvwTrace";
      this.lvwTrace.Size = new System.Drawing.Size(440, 160);
      this.lvwTrace.TabIndex = 0;
      this.lvwTrace.View = System.Windows.Forms.View.Details;
      this.lvwTrace.ItemActivate += new System.EventHandler(this.lvwTrace_ItemActivate);
      this.lvwTrace.SelectedIndexChanged += new System.EventHandler(this.lvwTrace_SelectedIndexChanged);
      // 
      // columnHeader5
      // 
      this.columnHeader5.Text = "Time";
      // 
      // columnHeader6
      // 
      this.columnHeader6.Text = "Sender";
      this.columnHeader6.Width = 100;
      // 
      // columnHeader7
      // 
      this.columnHeader7.Text = "Category";
      // 
      // columnHeader10
      // 
      this.columnHeader10.Text = "Title";
      // 
      // columnHeader8
      // 
      this.columnHeader8.Text = "Text";
      this.columnHeader8.Width = 100;
      // 
      // tabpgOptions
      // 
      this.tabpgOptions.Controls.Add(this.selectAllTrace);
      this.tabpgOptions.Controls.Add(this.ClearAllTrace);
      this.tabpgOptions.Controls.Add(this.chxTraceEnabled);
	  this.tabpgOptions.Controls.Add(this.chxProfilerEnabled);
      this.tabpgOptions.Controls.Add(this.groupBox1);
      this.tabpgOptions.Location = new System.Drawing.Point(4, 22);
      this.tabpgOptions.Name = "tabpgOptions";
      this.tabpgOptions.Size = new System.Drawing.Size(440, 339);
      this.tabpgOptions.TabIndex = 2;
      this.tabpgOptions.Text = "Options";
      // 
      // selectAllTrace
      // 
		this.selectAllTrace.Location = new System.Drawing.Point(280, 176);
		this.selectAllTrace.Name = "selectAllTrace";
		this.selectAllTrace.Size = new System.Drawing.Size(136, 23);
		this.selectAllTrace.TabIndex = 4;
		this.selectAllTrace.Text = "Select all trace options";
		this.selectAllTrace.Click += new System.EventHandler(this.selectAllTrace_Click);
      // 
      // ClearAllTrace
      // 
		this.ClearAllTrace.Location = new System.Drawing.Point(280, 136);
		this.ClearAllTrace.Name = "ClearAllTrace";
		this.ClearAllTrace.Size = new System.Drawing.Size(136, 23);
		this.ClearAllTrace.TabIndex = 3;
		this.ClearAllTrace.Text = "Clear all trace options";
		this.ClearAllTrace.Click += new System.EventHandler(this.ClearAllTrace_Click);
      // 
      // chxTraceEnabled
      // 
      this.chxTraceEnabled.Checked = true;
      this.chxTraceEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chxTraceEnabled.Location = new System.Drawing.Point(280, 80);
      this.chxTraceEnabled.Name = "chxTraceEnabled";
      this.chxTraceEnabled.TabIndex = 2;
      this.chxTraceEnabled.Text = "Trace Enabled";
      this.chxTraceEnabled.CheckedChanged += new System.EventHandler(this.chxTraceEnabled_CheckedChanged);
      // 
      // chxProfilerEnabled
      // 
      this.chxProfilerEnabled.Checked = true;
      this.chxProfilerEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
      this.chxProfilerEnabled.Location = new System.Drawing.Point(280, 40);
      this.chxProfilerEnabled.Name = "chxProfilerEnabled";
      this.chxProfilerEnabled.TabIndex = 1;
      this.chxProfilerEnabled.Text = "Profiler Enabled";
      this.chxProfilerEnabled.CheckedChanged += new System.EventHandler(this.chxProfilerEnabled_CheckedChanged);
      // 
      // groupBox1
      // 
		this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
      this.groupBox1.Controls.Add(this.chklbxTraceOptions);
      this.groupBox1.Location = new System.Drawing.Point(16, 16);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(248, 304);
      this.groupBox1.TabIndex = 0;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Trace Options";
      // 
      // chklbxTraceOptions
      // 
		this.chklbxTraceOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
      this.chklbxTraceOptions.Location = new System.Drawing.Point(16, 24);
      this.chklbxTraceOptions.Name = "chklbxTraceOptions";
      this.chklbxTraceOptions.Size = new System.Drawing.Size(216, 259);
      this.chklbxTraceOptions.TabIndex = 0;
      this.chklbxTraceOptions.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chklbxTraceOptions_ItemCheck);
      // 
      // tbpgProfile
      // 
      this.tbpgProfile.Controls.Add(this.panel2);
      this.tbpgProfile.Controls.Add(this.splitter3);
      this.tbpgProfile.Controls.Add(this.panel1);
      this.tbpgProfile.Location = new System.Drawing.Point(4, 22);
      this.tbpgProfile.Name = "tbpgProfile";
      this.tbpgProfile.Size = new System.Drawing.Size(440, 339);
      this.tbpgProfile.TabIndex = 3;
      this.tbpgProfile.Text = "Profiler";
      // 
      // panel2
      // 
      this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel2.Controls.Add(this.btnProfileReset);
      this.panel2.Controls.Add(this.btnProfileReport);
      this.panel2.Controls.Add(this.btnProfileCopy);
      this.panel2.Controls.Add(this.txtProfileReport);
      this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panel2.Location = new System.Drawing.Point(0, 163);
      this.panel2.Name = "panel2";
      this.panel2.Size = new System.Drawing.Size(440, 176);
      this.panel2.TabIndex = 2;
      // 
      // btnProfileReset
      // 
      this.btnProfileReset.Anchor =
					((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom
							| System.Windows.Forms.AnchorStyles.Right));
      this.btnProfileReset.Location = new System.Drawing.Point(192, 144);
      this.btnProfileReset.Name = "btnProfileReset";
      this.btnProfileReset.TabIndex = 3;
      this.btnProfileReset.Text = "Reset";
      this.btnProfileReset.Click += new System.EventHandler(this.btnProfileReset_Click);
      // 
      // btnProfileReport
      // 
      this.btnProfileReport.Anchor =
					((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom
							| System.Windows.Forms.AnchorStyles.Right));
      this.btnProfileReport.Location = new System.Drawing.Point(352, 144);
      this.btnProfileReport.Name = "btnProfileReport";
      this.btnProfileReport.TabIndex = 2;
      this.btnProfileReport.Text = "Report";
      this.btnProfileReport.Click += new System.EventHandler(this.btnProfileReport_Click);
      // 
      // btnProfileCopy
      // 
      this.btnProfileCopy.Anchor =
					((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom
							| System.Windows.Forms.AnchorStyles.Right));
      this.btnProfileCopy.Location = new System.Drawing.Point(272, 144);
      this.btnProfileCopy.Name = "btnProfileCopy";
      this.btnProfileCopy.TabIndex = 1;
      this.btnProfileCopy.Text = "Copy";
      this.btnProfileCopy.Click += new System.EventHandler(this.btnProfileCopy_Click);
      // 
      // txtProfileReport
      // 
      this.txtProfileReport.Anchor =
					((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
							| System.Windows.Forms.AnchorStyles.Left)
							| System.Windows.Forms.AnchorStyles.Right));
      this.txtProfileReport.Location = new System.Drawing.Point(8, 8);
      this.txtProfileReport.Multiline = true;
      this.txtProfileReport.Name = "txtProfileReport";
      this.txtProfileReport.Size = new System.Drawing.Size(424, 128);
      this.txtProfileReport.TabIndex = 0;
      this.txtProfileReport.Text = "";
      // 
      // splitter3
      // 
      this.splitter3.Dock = System.Windows.Forms.DockStyle.Top;
      this.splitter3.Location = new System.Drawing.Point(0, 160);
      this.splitter3.Name = "splitter3";
      this.splitter3.Size = new System.Drawing.Size(440, 3);
      this.splitter3.TabIndex = 1;
      this.splitter3.TabStop = false;
      // 
      // panel1
      // 
      this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
      this.panel1.Controls.Add(this.tvwProfileTree);
      this.panel1.Controls.Add(this.splitter4);
      this.panel1.Controls.Add(this.lvwProfile);
      this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.panel1.Name = "panel1";
      this.panel1.Size = new System.Drawing.Size(440, 160);
      this.panel1.TabIndex = 0;
      // 
      // tvwProfileTree
      // 
      this.tvwProfileTree.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tvwProfileTree.ImageIndex = -1;
      this.tvwProfileTree.Location = new System.Drawing.Point(219, 0);
      this.tvwProfileTree.Name = "tvwProfileTree";
      this.tvwProfileTree.SelectedImageIndex = -1;
      this.tvwProfileTree.Size = new System.Drawing.Size(217, 156);
      this.tvwProfileTree.TabIndex = 2;
      // 
      // splitter4
      // 
      this.splitter4.Location = new System.Drawing.Point(216, 0);
      this.splitter4.Name = "splitter4";
      this.splitter4.Size = new System.Drawing.Size(3, 156);
      this.splitter4.TabIndex = 1;
      this.splitter4.TabStop = false;
      // 
      // lvwProfile
      // 
      this.lvwProfile.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeader11,
																					  this.columnHeader12,
																					  this.columnHeader13,
																					  this.columnHeader14});
      this.lvwProfile.Dock = System.Windows.Forms.DockStyle.Left;
      this.lvwProfile.GridLines = true;
      this.lvwProfile.Name = "lvwProfile";
      this.lvwProfile.Size = new System.Drawing.Size(216, 156);
      this.lvwProfile.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.lvwProfile.TabIndex = 0;
      this.lvwProfile.View = System.Windows.Forms.View.Details;
      this.lvwProfile.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwProfile_ColumnClick);
      // 
      // columnHeader11
      // 
      this.columnHeader11.Text = "Name";
      // 
      // columnHeader12
      // 
      this.columnHeader12.Text = "Calls";
      this.columnHeader12.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // columnHeader13
      // 
      this.columnHeader13.Text = "Time [sec]";
      this.columnHeader13.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // columnHeader14
      // 
      this.columnHeader14.Text = "Per One Call [sec]";
      this.columnHeader14.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      // 
      // TgDebugView
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(448, 365);
      this.Controls.Add(this.tabctrlMain);
      this.Name = "TgDebugView";
      this.Text = "Tg Debug View";
      this.tabctrlMain.ResumeLayout(false);
      this.tabPageModel.ResumeLayout(false);
      this.pnlModelTrace.ResumeLayout(false);
      this.tabPageTrace.ResumeLayout(false);
      this.pnlTrace.ResumeLayout(false);
      this.tabpgOptions.ResumeLayout(false);
      this.groupBox1.ResumeLayout(false);
      this.tbpgProfile.ResumeLayout(false);
      this.panel2.ResumeLayout(false);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
		ldr.f.load_resources(this);
	}
		#endregion

    private void btnClearModel_Click(object sender, System.EventArgs e)
    {
      // BeginUpdate/EndUpdate suspends repainting so the clear redraws once rather than per item.
      lvwModelTrace.BeginUpdate();

      lvwModelTrace.Items.Clear();

      lvwModelTrace.EndUpdate();
    }

    private void btnClearTrace_Click(object sender, System.EventArgs e)
    {
      lvwTrace.BeginUpdate();

      lvwTrace.Items.Clear();

      lvwTrace.EndUpdate();
    }

    private void btnCopy_Click(object sender, System.EventArgs e)
    {
      // Selecting all text first makes Copy put the whole detail text on the clipboard, not just
      // the user's current selection.
      tbxDetail.SelectAll();
      tbxDetail.Copy();
    }

    private void lvwTrace_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // The event also fires when the selection empties; the detail box then keeps its last text,
      // and with several rows selected only the first is shown.
      if (lvwTrace.SelectedItems.Count > 0)
      {
        ListViewItem item = lvwTrace.SelectedItems[0];

        // Rows carry either a TraceItemInfo (from AddTrace) or an ExceptionItemInfo (from
        // AddException) in Tag; each type supplies its own AsText for the detail box.
        TraceItemInfo info = item.Tag as TraceItemInfo;
        if (info != null)
        {
          tbxDetail.Text = info.AsText;
        }
        else
        {
          ExceptionItemInfo exceptionInfo = item.Tag as ExceptionItemInfo;
          if (exceptionInfo != null)
          {
            tbxDetail.Text = exceptionInfo.AsText;
          }
        }
      }
    }

    private void lvwTrace_ItemActivate(object sender, System.EventArgs e)
    {
    }

    public void AddTrace(object objSender, string sCategory, string sTitle, string sText)
    {
      TraceItemInfo info = new TraceItemInfo(objSender, sCategory, sTitle, sText);

      // Subitems follow the lvwTrace column order: Time, Sender, Category, Title, Text.
      ListViewItem item = new ListViewItem(info.m_sTime, 0);
      item.SubItems.Add(info.m_sSender);
      item.SubItems.Add(info.m_sCategory);
      item.SubItems.Add(info.m_sTitle);
      item.SubItems.Add(info.m_sText);
      item.Tag = info;
      
      lvwTrace.BeginUpdate();
      lvwTrace.Items.Add(item);
      lvwTrace.EndUpdate();
    }

    public void AddException(object objSender, Exception objException)
    {
      ExceptionItemInfo info = new ExceptionItemInfo(objSender, objException);

      ListViewItem item = new ListViewItem(info.m_sTime, 0);
      item.SubItems.Add(info.m_sSender);
      item.SubItems.Add(info.m_sCategory);
      // The exception message fills the Title column and the exception source fills the Text
      // column.
      item.SubItems.Add(info.m_sMessage);
      item.SubItems.Add(info.m_sSource);
      item.Tag = info;

      lvwTrace.BeginUpdate();
      lvwTrace.Items.Add(item);
      lvwTrace.EndUpdate();
    }

    public void AddTraceModel(object objSender, string sCategory, string sEvent, string sText)
    {
      // Subitem order matches lvwModelTrace's columns: Time, Category, Event, Detail, Sender.
      // objSender must be non-null because its type name fills the Sender column.
      ListViewItem item = new ListViewItem(System.DateTime.Now.ToLongTimeString(), 0);
      item.SubItems.Add(sCategory);
      item.SubItems.Add(sEvent);
      item.SubItems.Add(sText);
      item.SubItems.Add(objSender.GetType().FullName);
      lvwModelTrace.BeginUpdate();
      lvwModelTrace.Items.Add(item);
      lvwModelTrace.EndUpdate();
    }

    public void FillFromModel(Elrevia.Together.OpenAPI3.Model.Elements.Model objModel)
    {
      // The existing nodes are cleared before the model is handed to ProcessElement with no parent
      // node.
      tvwModel.BeginUpdate();
      tvwModel.Nodes.Clear();
      ProcessElement(objModel, null);
      tvwModel.EndUpdate();
    }

    public void FillFromModel(DebugModelTree mtree)
    {
		try
		{
		  tvwModel.BeginUpdate();
      tvwModel.Nodes.Clear();
      // Every top-level child of the debug tree hangs under one synthetic "Model" root node.
      TreeNode rootNode = tvwModel.Nodes.Add("Model");

      IList children = mtree.getChildren();
      int n = children.Count;
      for (int i = 0; i < n; i++)
      {
        TraverseTree(children[i] as DebugTreeNode, rootNode);
      }
	}
	catch(Exception ex)
	{
		// Failures while building the tree are reported through DebugMonitor instead of escaping
		// to the caller; the finally block still calls EndUpdate so the tree repaints.
		DebugMonitor.TraceException(this, ex);
	}
      	finally
    {
        tvwModel.EndUpdate();
    }
    }

    private void TraverseTree(DebugTreeNode debugTreeNode, TreeNode tnode)
    {
      // Recursion is depth-first. tnode is reassigned to the node just added, so this element's
      // children attach beneath it.
      Element element = debugTreeNode.getElement();
      tnode = tnode.Nodes.Add(element.ToString());

      IList childs = debugTreeNode.getChildren();
      // A null child list marks a leaf.
      if (childs != null)
      {
        int n = childs.Count;
        for (int i = 0; i < n; i++)
        {
          TraverseTree((DebugTreeNode)childs[i], tnode);
        }
      }
    }

    private void ProcessElement(Elrevia.Together.OpenAPI3.Model.Elements.Element objElement, TreeNode tnParentNode)
    {
    }

    void FillTraceOptions()
    {
      // Items are added in GetAllCategories order, so the checklist index i maps to category
      // all[i]. chklbxTraceOptions_ItemCheck and selectAll depend on that mapping.
      ArrayList all = DebugMonitor.GetAllCategories();
      for (int i = 0; i < all.Count; i++)
      {
        DebugMonitor.TraceCategory category = (DebugMonitor.TraceCategory)all[i];
        chklbxTraceOptions.Items.Add(DebugMonitor.GetCategoryName(category), DebugMonitor.IsCategoryEnabled(category));
      }
    }

    private void chklbxTraceOptions_ItemCheck(object sender, System.Windows.Forms.ItemCheckEventArgs e)
    {
      ArrayList all = DebugMonitor.GetAllCategories();
      for (int i = 0; i < all.Count; i++)
      {
        // The index lookup assumes GetAllCategories returns the same categories in the same order
        // as when the list was filled.
        if (e.Index == i)
        {
          DebugMonitor.TraceCategory category = (DebugMonitor.TraceCategory)all[i];
          // An Indeterminate new state matches neither branch and leaves the category's setting
          // unchanged.
          if (e.NewValue == CheckState.Checked)
          {
            DebugMonitor.SetCategoryEnabled(category, true);
          }
          else if (e.NewValue == CheckState.Unchecked)
          {
            DebugMonitor.SetCategoryEnabled(category, false);
          }
          break;
        }
      }
    }

    private void btnProfileReset_Click(object sender, System.EventArgs e)
    {
      // Clears the profiler's collected data together with both profile views. The profile tree
      // view is not cleared here.
      DebugMonitor.GetProfiler().Reset();
      lvwProfile.BeginUpdate();
      lvwProfile.Items.Clear();
      lvwProfile.EndUpdate();
      txtProfileReport.Clear();
    }

    private void btnProfileCopy_Click(object sender, System.EventArgs e)
    {
      txtProfileReport.SelectAll();
      txtProfileReport.Copy();
    }

    private void btnProfileReport_Click(object sender, System.EventArgs e)
    {
      
	lvwProfile.BeginUpdate();
	lvwProfile.Items.Clear();
	
	// The list is rebuilt from scratch on each Report click. Tag keeps the clocking object
	// alongside its formatted text columns.
	ArrayList clockings = DebugMonitor.GetProfiler().GetClockings();
	for (int i = 0; i < clockings.Count; i++)
	{
		Elrevia.Together.InternalAPI.Diagnostics.Profile.TgClocking tgclocking = clockings[i] as Elrevia.Together.InternalAPI.Diagnostics.Profile.TgClocking;
		
		ListViewItem item = new ListViewItem(tgclocking.Name, 0);
		item.SubItems.Add(tgclocking.Calls.ToString());
		item.SubItems.Add(Elrevia.Together.InternalAPI.Diagnostics.Profile.TgClocking.Seconds2Text(tgclocking.ExpendedTime));
		item.SubItems.Add(Elrevia.Together.InternalAPI.Diagnostics.Profile.TgClocking.Seconds2Text(tgclocking.TimePerCall));
		item.Tag = tgclocking;
		
		lvwProfile.Items.Add(item);
	}
	
      lvwProfile.EndUpdate();
      // The profile tree view is passed to the profiler's Report call, and the returned string
      // fills the report box.
      txtProfileReport.Text = DebugMonitor.GetProfiler().Report(tvwProfileTree);
    }

    private void chxProfilerEnabled_CheckedChanged(object sender, System.EventArgs e)
    {
      DebugMonitor.SetProfilerEnabled(chxProfilerEnabled.Checked);
    }

    private void chxTraceEnabled_CheckedChanged(object sender, System.EventArgs e)
    {
      DebugMonitor.SetTraceEnabled(chxTraceEnabled.Checked);
	  // While tracing is off the category list is greyed out, but each category keeps its checked
	  // state and setting.
	  chklbxTraceOptions.Enabled = chxTraceEnabled.Checked;
    }

		private void TuneProfileView()
		{
			// Because the list also has Sorting set to Ascending, rows are ordered by this
			// comparer rather than by item text.
			lvwProfile.ListViewItemSorter = m_objProfileListviewComparer;
		}

		private void lvwProfile_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Column indices follow the header order Name, Calls, Time [sec], Per One Call [sec].
			// For example, clicking the third header (index 2) sorts by Time.
			switch (e.Column)
			{
				case 0: m_objProfileListviewComparer.SortBy = ProfileListviewComparer.SortKind.Name; break;
				case 1: m_objProfileListviewComparer.SortBy = ProfileListviewComparer.SortKind.Calls; break;
				case 2: m_objProfileListviewComparer.SortBy = ProfileListviewComparer.SortKind.Time; break;
				case 3: m_objProfileListviewComparer.SortBy = ProfileListviewComparer.SortKind.PerOneCall; break;
			}
			// Sort() reapplies the comparer using the new SortBy key.
			lvwProfile.Sort();
		}

		private void ClearAllTrace_Click(object sender, System.EventArgs e)
		{
			selectAll(false);
		}

		private void selectAllTrace_Click(object sender, System.EventArgs e)
		{
			selectAll(true);
		}

		private void selectAll(bool select)
		{
			// Sets DebugMonitor first, then the checkboxes. Each SetItemChecked that changes a box
			// also raises ItemCheck, which sets the same category to the same value again.
			ArrayList all = DebugMonitor.GetAllCategories();
			for (int i = 0; i < all.Count; i++)
			{
				DebugMonitor.TraceCategory category = (DebugMonitor.TraceCategory)all[i];
				DebugMonitor.SetCategoryEnabled(category, select);
			}
			for(int j = 0; j < chklbxTraceOptions.Items.Count; j++) {
				chklbxTraceOptions.SetItemChecked(j, select); 
			}
		}
  }
}
