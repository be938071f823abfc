/*
 * Shows a dialog for browsing the pattern registry: five filter combo boxes narrow the list, the
 * selected pattern's properties appear in a property grid and its description in a read-only rich
 * text box, and the chosen pattern ids are kept for the caller. The constructor builds the
 * controls, replaces their texts with localized strings and fills each combo box. Setting each
 * combo's SelectedIndex to 0 raises SelectedIndexChanged, and that handler calls FillPatternList,
 * so the list is rebuilt as each combo is filled; combos not yet filled report -1 and add no
 * condition. FillPatternList selects the first row, which raises the list's selection event; that
 * handler updates the grid, the description and the stored ids. On Load the row matching the id
 * given to the constructor is selected instead.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using Elrevia.SCI;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry.Filters;
using Elrevia.Together.DesignPatterns.UI.Templet;
using Elrevia.Together.DesignPatterns.Model.Utils;
using Elrevia.Studio.ToolsAPI;

namespace Elrevia.Together.DesignPatterns.UI 
{
	public class PatternRegistryDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Comma-joined UPIDs of every selected row, rebuilt by GetSelectedRegistryItem on each
		/// selection change; null when nothing is selected or the filter returns no patterns.
		/// </summary>
		private string m_selectedPatternUpids;
		/// <summary>
		/// UPID passed by the caller; PatternRegistryDialog_Load selects the row whose Tag equals
		/// it, and null skips that step.
		/// </summary>
		private string m_oldUpid;
		
		private System.Windows.Forms.GroupBox divider;
		private System.Windows.Forms.Panel BottomPanel;
		private System.Windows.Forms.Panel CmdButtonPanel;
		private System.Windows.Forms.Panel MainPanel;
		private System.Windows.Forms.Panel TopPanel;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Splitter HorizSplitter;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ColumnHeader columnFilterOn;
		private System.Windows.Forms.Splitter VertSplitter;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ColumnHeader columnPatternName;
		private System.Windows.Forms.ColumnHeader columnPatternType;
		private System.Windows.Forms.ListView m_PatternListView;
		private System.Windows.Forms.Button CancelBtn;
		private System.Windows.Forms.Button OkBtn;
		private System.Windows.Forms.PropertyGrid m_PatternPropertyGrid;
		private System.Windows.Forms.Button SyncBtn;
		private System.Windows.Forms.Panel panel4;
		private System.Windows.Forms.GroupBox groupBoxFilters;
		private System.Windows.Forms.ComboBox cbxCategory;
		private System.Windows.Forms.Label lblCategory;
		private System.Windows.Forms.Label lblRegister;
		private System.Windows.Forms.ComboBox cbxRegister;
		private System.Windows.Forms.Label lblShapeType;
		private System.Windows.Forms.ComboBox cbxShapeType;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbxDiagram;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.RichTextBox ShortcutDescription;
		private System.Windows.Forms.Button btn_Help;
		private System.Windows.Forms.Label lbl_Language;
		private System.Windows.Forms.ComboBox cbxLanguage;
		private System.Windows.Forms.ContextMenu dialogContextMenu;
		private System.Windows.Forms.MenuItem menuItem1;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		public PatternRegistryDialog(string selectedUpid)
		{
			m_oldUpid = selectedUpid;

			Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();
			
			// InitializeComponent must run first, because every later call reads or writes
			// controls it creates.
			InitializeComponent();
			LoadResources();
			FillComboBoxCategory();
			FillComboBoxShapeType();
			FillComboBoxDiagram();
			FillComboBoxRegister();
			FillComboBoxLanguage();
			m_PatternListView.Select();
		}
		
		/// <summary>
		/// Read by the caller after the dialog closes; holds several ids joined by commas when
		/// several rows are selected.
		/// </summary>
		public string SelectedPatternUpids
		{
			get
			{
				return m_selectedPatternUpids;
			}
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
				if ( components != null )
					components.Dispose();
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PatternRegistryDialog));
			this.BottomPanel = new System.Windows.Forms.Panel();
			this.btn_Help = new System.Windows.Forms.Button();
			this.divider = new System.Windows.Forms.GroupBox();
			this.OkBtn = new System.Windows.Forms.Button();
			this.CancelBtn = new System.Windows.Forms.Button();
			this.panel4 = new System.Windows.Forms.Panel();
			this.SyncBtn = new System.Windows.Forms.Button();
			this.CmdButtonPanel = new System.Windows.Forms.Panel();
			this.columnFilterOn = new System.Windows.Forms.ColumnHeader();
			this.label1 = new System.Windows.Forms.Label();
			this.TopPanel = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.m_PatternListView = new System.Windows.Forms.ListView();
			this.columnPatternName = new System.Windows.Forms.ColumnHeader();
			this.columnPatternType = new System.Windows.Forms.ColumnHeader();
			this.label3 = new System.Windows.Forms.Label();
			this.HorizSplitter = new System.Windows.Forms.Splitter();
			this.panel1 = new System.Windows.Forms.Panel();
			this.groupBoxFilters = new System.Windows.Forms.GroupBox();
			this.lbl_Language = new System.Windows.Forms.Label();
			this.cbxLanguage = new System.Windows.Forms.ComboBox();
			this.cbxDiagram = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.cbxShapeType = new System.Windows.Forms.ComboBox();
			this.lblShapeType = new System.Windows.Forms.Label();
			this.cbxRegister = new System.Windows.Forms.ComboBox();
			this.lblRegister = new System.Windows.Forms.Label();
			this.lblCategory = new System.Windows.Forms.Label();
			this.cbxCategory = new System.Windows.Forms.ComboBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.ShortcutDescription = new System.Windows.Forms.RichTextBox();
			this.label5 = new System.Windows.Forms.Label();
			this.m_PatternPropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.label2 = new System.Windows.Forms.Label();
			this.MainPanel = new System.Windows.Forms.Panel();
			this.VertSplitter = new System.Windows.Forms.Splitter();
			this.dialogContextMenu = new System.Windows.Forms.ContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.BottomPanel.SuspendLayout();
			this.CmdButtonPanel.SuspendLayout();
			this.TopPanel.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel1.SuspendLayout();
			this.groupBoxFilters.SuspendLayout();
			this.panel2.SuspendLayout();
			this.MainPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// BottomPanel
			// 
			this.BottomPanel.AccessibleDescription = ((string)(resources.GetObject("BottomPanel.AccessibleDescription")));
			this.BottomPanel.AccessibleName = ((string)(resources.GetObject("BottomPanel.AccessibleName")));
			this.BottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BottomPanel.Anchor")));
			this.BottomPanel.AutoScroll = ((bool)(resources.GetObject("BottomPanel.AutoScroll")));
			this.BottomPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("BottomPanel.AutoScrollMargin")));
			this.BottomPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("BottomPanel.AutoScrollMinSize")));
			this.BottomPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BottomPanel.BackgroundImage")));
			this.BottomPanel.Controls.Add(this.btn_Help);
			this.BottomPanel.Controls.Add(this.divider);
			this.BottomPanel.Controls.Add(this.OkBtn);
			this.BottomPanel.Controls.Add(this.CancelBtn);
			this.BottomPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BottomPanel.Dock")));
			this.BottomPanel.Enabled = ((bool)(resources.GetObject("BottomPanel.Enabled")));
			this.BottomPanel.Font = ((System.Drawing.Font)(resources.GetObject("BottomPanel.Font")));
			this.BottomPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BottomPanel.ImeMode")));
			this.BottomPanel.Location = ((System.Drawing.Point)(resources.GetObject("BottomPanel.Location")));
			this.BottomPanel.Name = "BottomPanel";
			this.BottomPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BottomPanel.RightToLeft")));
			this.BottomPanel.Size = ((System.Drawing.Size)(resources.GetObject("BottomPanel.Size")));
			this.BottomPanel.TabIndex = ((int)(resources.GetObject("BottomPanel.TabIndex")));
			this.BottomPanel.Text = resources.GetString("BottomPanel.Text");
			this.BottomPanel.Visible = ((bool)(resources.GetObject("BottomPanel.Visible")));
			// 
			// btn_Help
			// 
			this.btn_Help.AccessibleDescription = ((string)(resources.GetObject("btn_Help.AccessibleDescription")));
			this.btn_Help.AccessibleName = ((string)(resources.GetObject("btn_Help.AccessibleName")));
			this.btn_Help.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btn_Help.Anchor")));
			this.btn_Help.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btn_Help.BackgroundImage")));
			this.btn_Help.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btn_Help.Dock")));
			this.btn_Help.Enabled = ((bool)(resources.GetObject("btn_Help.Enabled")));
			this.btn_Help.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btn_Help.FlatStyle")));
			this.btn_Help.Font = ((System.Drawing.Font)(resources.GetObject("btn_Help.Font")));
			this.btn_Help.Image = ((System.Drawing.Image)(resources.GetObject("btn_Help.Image")));
			this.btn_Help.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Help.ImageAlign")));
			this.btn_Help.ImageIndex = ((int)(resources.GetObject("btn_Help.ImageIndex")));
			this.btn_Help.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btn_Help.ImeMode")));
			this.btn_Help.Location = ((System.Drawing.Point)(resources.GetObject("btn_Help.Location")));
			this.btn_Help.Name = "btn_Help";
			this.btn_Help.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btn_Help.RightToLeft")));
			this.btn_Help.Size = ((System.Drawing.Size)(resources.GetObject("btn_Help.Size")));
			this.btn_Help.TabIndex = ((int)(resources.GetObject("btn_Help.TabIndex")));
			this.btn_Help.Text = resources.GetString("btn_Help.Text");
			this.btn_Help.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btn_Help.TextAlign")));
			this.btn_Help.Visible = ((bool)(resources.GetObject("btn_Help.Visible")));
			this.btn_Help.Click += new System.EventHandler(this.btn_Help_Click);
			// 
			// divider
			// 
			this.divider.AccessibleDescription = ((string)(resources.GetObject("divider.AccessibleDescription")));
			this.divider.AccessibleName = ((string)(resources.GetObject("divider.AccessibleName")));
			this.divider.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("divider.Anchor")));
			this.divider.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("divider.BackgroundImage")));
			this.divider.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("divider.Dock")));
			this.divider.Enabled = ((bool)(resources.GetObject("divider.Enabled")));
			this.divider.Font = ((System.Drawing.Font)(resources.GetObject("divider.Font")));
			this.divider.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("divider.ImeMode")));
			this.divider.Location = ((System.Drawing.Point)(resources.GetObject("divider.Location")));
			this.divider.Name = "divider";
			this.divider.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("divider.RightToLeft")));
			this.divider.Size = ((System.Drawing.Size)(resources.GetObject("divider.Size")));
			this.divider.TabIndex = ((int)(resources.GetObject("divider.TabIndex")));
			this.divider.TabStop = false;
			this.divider.Text = resources.GetString("divider.Text");
			this.divider.Visible = ((bool)(resources.GetObject("divider.Visible")));
			// 
			// OkBtn
			// 
			this.OkBtn.AccessibleDescription = ((string)(resources.GetObject("OkBtn.AccessibleDescription")));
			this.OkBtn.AccessibleName = ((string)(resources.GetObject("OkBtn.AccessibleName")));
			this.OkBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("OkBtn.Anchor")));
			this.OkBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("OkBtn.BackgroundImage")));
			this.OkBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.OkBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("OkBtn.Dock")));
			this.OkBtn.Enabled = ((bool)(resources.GetObject("OkBtn.Enabled")));
			this.OkBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("OkBtn.FlatStyle")));
			this.OkBtn.Font = ((System.Drawing.Font)(resources.GetObject("OkBtn.Font")));
			this.OkBtn.Image = ((System.Drawing.Image)(resources.GetObject("OkBtn.Image")));
			this.OkBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("OkBtn.ImageAlign")));
			this.OkBtn.ImageIndex = ((int)(resources.GetObject("OkBtn.ImageIndex")));
			this.OkBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("OkBtn.ImeMode")));
			this.OkBtn.Location = ((System.Drawing.Point)(resources.GetObject("OkBtn.Location")));
			this.OkBtn.Name = "OkBtn";
			this.OkBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("OkBtn.RightToLeft")));
			this.OkBtn.Size = ((System.Drawing.Size)(resources.GetObject("OkBtn.Size")));
			this.OkBtn.TabIndex = ((int)(resources.GetObject("OkBtn.TabIndex")));
			this.OkBtn.Text = resources.GetString("OkBtn.Text");
			this.OkBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("OkBtn.TextAlign")));
			this.OkBtn.Visible = ((bool)(resources.GetObject("OkBtn.Visible")));
			// 
			// CancelBtn
			// 
			this.CancelBtn.AccessibleDescription = ((string)(resources.GetObject("CancelBtn.AccessibleDescription")));
			this.CancelBtn.AccessibleName = ((string)(resources.GetObject("CancelBtn.AccessibleName")));
			this.CancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("CancelBtn.Anchor")));
			this.CancelBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("CancelBtn.BackgroundImage")));
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("CancelBtn.Dock")));
			this.CancelBtn.Enabled = ((bool)(resources.GetObject("CancelBtn.Enabled")));
			this.CancelBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("CancelBtn.FlatStyle")));
			this.CancelBtn.Font = ((System.Drawing.Font)(resources.GetObject("CancelBtn.Font")));
			this.CancelBtn.Image = ((System.Drawing.Image)(resources.GetObject("CancelBtn.Image")));
			this.CancelBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("CancelBtn.ImageAlign")));
			this.CancelBtn.ImageIndex = ((int)(resources.GetObject("CancelBtn.ImageIndex")));
			this.CancelBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("CancelBtn.ImeMode")));
			this.CancelBtn.Location = ((System.Drawing.Point)(resources.GetObject("CancelBtn.Location")));
			this.CancelBtn.Name = "CancelBtn";
			this.CancelBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("CancelBtn.RightToLeft")));
			this.CancelBtn.Size = ((System.Drawing.Size)(resources.GetObject("CancelBtn.Size")));
			this.CancelBtn.TabIndex = ((int)(resources.GetObject("CancelBtn.TabIndex")));
			this.CancelBtn.Text = resources.GetString("CancelBtn.Text");
			this.CancelBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("CancelBtn.TextAlign")));
			this.CancelBtn.Visible = ((bool)(resources.GetObject("CancelBtn.Visible")));
			// 
			// panel4
			// 
			this.panel4.AccessibleDescription = ((string)(resources.GetObject("panel4.AccessibleDescription")));
			this.panel4.AccessibleName = ((string)(resources.GetObject("panel4.AccessibleName")));
			this.panel4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel4.Anchor")));
			this.panel4.AutoScroll = ((bool)(resources.GetObject("panel4.AutoScroll")));
			this.panel4.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel4.AutoScrollMargin")));
			this.panel4.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel4.AutoScrollMinSize")));
			this.panel4.BackColor = System.Drawing.SystemColors.Window;
			this.panel4.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel4.BackgroundImage")));
			this.panel4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel4.Dock")));
			this.panel4.Enabled = ((bool)(resources.GetObject("panel4.Enabled")));
			this.panel4.Font = ((System.Drawing.Font)(resources.GetObject("panel4.Font")));
			this.panel4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel4.ImeMode")));
			this.panel4.Location = ((System.Drawing.Point)(resources.GetObject("panel4.Location")));
			this.panel4.Name = "panel4";
			this.panel4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel4.RightToLeft")));
			this.panel4.Size = ((System.Drawing.Size)(resources.GetObject("panel4.Size")));
			this.panel4.TabIndex = ((int)(resources.GetObject("panel4.TabIndex")));
			this.panel4.Text = resources.GetString("panel4.Text");
			this.panel4.Visible = ((bool)(resources.GetObject("panel4.Visible")));
			// 
			// SyncBtn
			// 
			this.SyncBtn.AccessibleDescription = ((string)(resources.GetObject("SyncBtn.AccessibleDescription")));
			this.SyncBtn.AccessibleName = ((string)(resources.GetObject("SyncBtn.AccessibleName")));
			this.SyncBtn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("SyncBtn.Anchor")));
			this.SyncBtn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("SyncBtn.BackgroundImage")));
			this.SyncBtn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("SyncBtn.Dock")));
			this.SyncBtn.Enabled = ((bool)(resources.GetObject("SyncBtn.Enabled")));
			this.SyncBtn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("SyncBtn.FlatStyle")));
			this.SyncBtn.Font = ((System.Drawing.Font)(resources.GetObject("SyncBtn.Font")));
			this.SyncBtn.Image = ((System.Drawing.Image)(resources.GetObject("SyncBtn.Image")));
			this.SyncBtn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SyncBtn.ImageAlign")));
			this.SyncBtn.ImageIndex = ((int)(resources.GetObject("SyncBtn.ImageIndex")));
			this.SyncBtn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("SyncBtn.ImeMode")));
			this.SyncBtn.Location = ((System.Drawing.Point)(resources.GetObject("SyncBtn.Location")));
			this.SyncBtn.Name = "SyncBtn";
			this.SyncBtn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("SyncBtn.RightToLeft")));
			this.SyncBtn.Size = ((System.Drawing.Size)(resources.GetObject("SyncBtn.Size")));
			this.SyncBtn.TabIndex = ((int)(resources.GetObject("SyncBtn.TabIndex")));
			this.SyncBtn.Text = resources.GetString("SyncBtn.Text");
			this.SyncBtn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("SyncBtn.TextAlign")));
			this.SyncBtn.Visible = ((bool)(resources.GetObject("SyncBtn.Visible")));
			this.SyncBtn.Click += new System.EventHandler(this.SyncBtn_Click);
			// 
			// CmdButtonPanel
			// 
			this.CmdButtonPanel.AccessibleDescription = ((string)(resources.GetObject("CmdButtonPanel.AccessibleDescription")));
			this.CmdButtonPanel.AccessibleName = ((string)(resources.GetObject("CmdButtonPanel.AccessibleName")));
			this.CmdButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("CmdButtonPanel.Anchor")));
			this.CmdButtonPanel.AutoScroll = ((bool)(resources.GetObject("CmdButtonPanel.AutoScroll")));
			this.CmdButtonPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("CmdButtonPanel.AutoScrollMargin")));
			this.CmdButtonPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("CmdButtonPanel.AutoScrollMinSize")));
			this.CmdButtonPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("CmdButtonPanel.BackgroundImage")));
			this.CmdButtonPanel.Controls.Add(this.SyncBtn);
			this.CmdButtonPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("CmdButtonPanel.Dock")));
			this.CmdButtonPanel.DockPadding.Bottom = 11;
			this.CmdButtonPanel.DockPadding.Top = 11;
			this.CmdButtonPanel.Enabled = ((bool)(resources.GetObject("CmdButtonPanel.Enabled")));
			this.CmdButtonPanel.Font = ((System.Drawing.Font)(resources.GetObject("CmdButtonPanel.Font")));
			this.CmdButtonPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("CmdButtonPanel.ImeMode")));
			this.CmdButtonPanel.Location = ((System.Drawing.Point)(resources.GetObject("CmdButtonPanel.Location")));
			this.CmdButtonPanel.Name = "CmdButtonPanel";
			this.CmdButtonPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("CmdButtonPanel.RightToLeft")));
			this.CmdButtonPanel.Size = ((System.Drawing.Size)(resources.GetObject("CmdButtonPanel.Size")));
			this.CmdButtonPanel.TabIndex = ((int)(resources.GetObject("CmdButtonPanel.TabIndex")));
			this.CmdButtonPanel.Text = resources.GetString("CmdButtonPanel.Text");
			this.CmdButtonPanel.Visible = ((bool)(resources.GetObject("CmdButtonPanel.Visible")));
			// 
			// columnFilterOn
			// 
			this.columnFilterOn.Text = resources.GetString("columnFilterOn.Text");
			this.columnFilterOn.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnFilterOn.TextAlign")));
			this.columnFilterOn.Width = ((int)(resources.GetObject("columnFilterOn.Width")));
			// 
			// label1
			// 
			this.label1.AccessibleDescription = ((string)(resources.GetObject("label1.AccessibleDescription")));
			this.label1.AccessibleName = ((string)(resources.GetObject("label1.AccessibleName")));
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label1.Anchor")));
			this.label1.AutoSize = ((bool)(resources.GetObject("label1.AutoSize")));
			this.label1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label1.Dock")));
			this.label1.Enabled = ((bool)(resources.GetObject("label1.Enabled")));
			this.label1.Font = ((System.Drawing.Font)(resources.GetObject("label1.Font")));
			this.label1.Image = ((System.Drawing.Image)(resources.GetObject("label1.Image")));
			this.label1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.ImageAlign")));
			this.label1.ImageIndex = ((int)(resources.GetObject("label1.ImageIndex")));
			this.label1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label1.ImeMode")));
			this.label1.Location = ((System.Drawing.Point)(resources.GetObject("label1.Location")));
			this.label1.Name = "label1";
			this.label1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label1.RightToLeft")));
			this.label1.Size = ((System.Drawing.Size)(resources.GetObject("label1.Size")));
			this.label1.TabIndex = ((int)(resources.GetObject("label1.TabIndex")));
			this.label1.Text = resources.GetString("label1.Text");
			this.label1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label1.TextAlign")));
			this.label1.Visible = ((bool)(resources.GetObject("label1.Visible")));
			// 
			// TopPanel
			// 
			this.TopPanel.AccessibleDescription = ((string)(resources.GetObject("TopPanel.AccessibleDescription")));
			this.TopPanel.AccessibleName = ((string)(resources.GetObject("TopPanel.AccessibleName")));
			this.TopPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("TopPanel.Anchor")));
			this.TopPanel.AutoScroll = ((bool)(resources.GetObject("TopPanel.AutoScroll")));
			this.TopPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("TopPanel.AutoScrollMargin")));
			this.TopPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("TopPanel.AutoScrollMinSize")));
			this.TopPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("TopPanel.BackgroundImage")));
			this.TopPanel.Controls.Add(this.panel3);
			this.TopPanel.Controls.Add(this.HorizSplitter);
			this.TopPanel.Controls.Add(this.panel1);
			this.TopPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("TopPanel.Dock")));
			this.TopPanel.Enabled = ((bool)(resources.GetObject("TopPanel.Enabled")));
			this.TopPanel.Font = ((System.Drawing.Font)(resources.GetObject("TopPanel.Font")));
			this.TopPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("TopPanel.ImeMode")));
			this.TopPanel.Location = ((System.Drawing.Point)(resources.GetObject("TopPanel.Location")));
			this.TopPanel.Name = "TopPanel";
			this.TopPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("TopPanel.RightToLeft")));
			this.TopPanel.Size = ((System.Drawing.Size)(resources.GetObject("TopPanel.Size")));
			this.TopPanel.TabIndex = ((int)(resources.GetObject("TopPanel.TabIndex")));
			this.TopPanel.Text = resources.GetString("TopPanel.Text");
			this.TopPanel.Visible = ((bool)(resources.GetObject("TopPanel.Visible")));
			// 
			// panel3
			// 
			this.panel3.AccessibleDescription = ((string)(resources.GetObject("panel3.AccessibleDescription")));
			this.panel3.AccessibleName = ((string)(resources.GetObject("panel3.AccessibleName")));
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel3.Anchor")));
			this.panel3.AutoScroll = ((bool)(resources.GetObject("panel3.AutoScroll")));
			this.panel3.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel3.AutoScrollMargin")));
			this.panel3.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel3.AutoScrollMinSize")));
			this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
			this.panel3.Controls.Add(this.m_PatternListView);
			this.panel3.Controls.Add(this.label3);
			this.panel3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel3.Dock")));
			this.panel3.Enabled = ((bool)(resources.GetObject("panel3.Enabled")));
			this.panel3.Font = ((System.Drawing.Font)(resources.GetObject("panel3.Font")));
			this.panel3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel3.ImeMode")));
			this.panel3.Location = ((System.Drawing.Point)(resources.GetObject("panel3.Location")));
			this.panel3.Name = "panel3";
			this.panel3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel3.RightToLeft")));
			this.panel3.Size = ((System.Drawing.Size)(resources.GetObject("panel3.Size")));
			this.panel3.TabIndex = ((int)(resources.GetObject("panel3.TabIndex")));
			this.panel3.Text = resources.GetString("panel3.Text");
			this.panel3.Visible = ((bool)(resources.GetObject("panel3.Visible")));
			// 
			// m_PatternListView
			// 
			this.m_PatternListView.AccessibleDescription = ((string)(resources.GetObject("m_PatternListView.AccessibleDescription")));
			this.m_PatternListView.AccessibleName = ((string)(resources.GetObject("m_PatternListView.AccessibleName")));
			this.m_PatternListView.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("m_PatternListView.Alignment")));
			this.m_PatternListView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_PatternListView.Anchor")));
			this.m_PatternListView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_PatternListView.BackgroundImage")));
			this.m_PatternListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																								 this.columnPatternName,
																								 this.columnPatternType});
			this.m_PatternListView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_PatternListView.Dock")));
			this.m_PatternListView.Enabled = ((bool)(resources.GetObject("m_PatternListView.Enabled")));
			this.m_PatternListView.Font = ((System.Drawing.Font)(resources.GetObject("m_PatternListView.Font")));
			this.m_PatternListView.FullRowSelect = true;
			this.m_PatternListView.GridLines = true;
			this.m_PatternListView.HideSelection = false;
			this.m_PatternListView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_PatternListView.ImeMode")));
			this.m_PatternListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
																							  ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_PatternListView.Items")))});
			this.m_PatternListView.LabelWrap = ((bool)(resources.GetObject("m_PatternListView.LabelWrap")));
			this.m_PatternListView.Location = ((System.Drawing.Point)(resources.GetObject("m_PatternListView.Location")));
			this.m_PatternListView.Name = "m_PatternListView";
			this.m_PatternListView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_PatternListView.RightToLeft")));
			this.m_PatternListView.Size = ((System.Drawing.Size)(resources.GetObject("m_PatternListView.Size")));
			this.m_PatternListView.TabIndex = ((int)(resources.GetObject("m_PatternListView.TabIndex")));
			this.m_PatternListView.Text = resources.GetString("m_PatternListView.Text");
			this.m_PatternListView.View = System.Windows.Forms.View.Details;
			this.m_PatternListView.Visible = ((bool)(resources.GetObject("m_PatternListView.Visible")));
			this.m_PatternListView.SelectedIndexChanged += new System.EventHandler(this.PatternListView_SelectedIndexChanged);
			// 
			// columnPatternName
			// 
			this.columnPatternName.Text = resources.GetString("columnPatternName.Text");
			this.columnPatternName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnPatternName.TextAlign")));
			this.columnPatternName.Width = ((int)(resources.GetObject("columnPatternName.Width")));
			// 
			// columnPatternType
			// 
			this.columnPatternType.Text = resources.GetString("columnPatternType.Text");
			this.columnPatternType.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("columnPatternType.TextAlign")));
			this.columnPatternType.Width = ((int)(resources.GetObject("columnPatternType.Width")));
			// 
			// label3
			// 
			this.label3.AccessibleDescription = ((string)(resources.GetObject("label3.AccessibleDescription")));
			this.label3.AccessibleName = ((string)(resources.GetObject("label3.AccessibleName")));
			this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label3.Anchor")));
			this.label3.AutoSize = ((bool)(resources.GetObject("label3.AutoSize")));
			this.label3.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label3.Dock")));
			this.label3.Enabled = ((bool)(resources.GetObject("label3.Enabled")));
			this.label3.Font = ((System.Drawing.Font)(resources.GetObject("label3.Font")));
			this.label3.Image = ((System.Drawing.Image)(resources.GetObject("label3.Image")));
			this.label3.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.ImageAlign")));
			this.label3.ImageIndex = ((int)(resources.GetObject("label3.ImageIndex")));
			this.label3.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label3.ImeMode")));
			this.label3.Location = ((System.Drawing.Point)(resources.GetObject("label3.Location")));
			this.label3.Name = "label3";
			this.label3.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label3.RightToLeft")));
			this.label3.Size = ((System.Drawing.Size)(resources.GetObject("label3.Size")));
			this.label3.TabIndex = ((int)(resources.GetObject("label3.TabIndex")));
			this.label3.Text = resources.GetString("label3.Text");
			this.label3.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label3.TextAlign")));
			this.label3.Visible = ((bool)(resources.GetObject("label3.Visible")));
			// 
			// HorizSplitter
			// 
			this.HorizSplitter.AccessibleDescription = ((string)(resources.GetObject("HorizSplitter.AccessibleDescription")));
			this.HorizSplitter.AccessibleName = ((string)(resources.GetObject("HorizSplitter.AccessibleName")));
			this.HorizSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("HorizSplitter.Anchor")));
			this.HorizSplitter.BackColor = System.Drawing.SystemColors.Control;
			this.HorizSplitter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("HorizSplitter.BackgroundImage")));
			this.HorizSplitter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("HorizSplitter.Dock")));
			this.HorizSplitter.Enabled = ((bool)(resources.GetObject("HorizSplitter.Enabled")));
			this.HorizSplitter.Font = ((System.Drawing.Font)(resources.GetObject("HorizSplitter.Font")));
			this.HorizSplitter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("HorizSplitter.ImeMode")));
			this.HorizSplitter.Location = ((System.Drawing.Point)(resources.GetObject("HorizSplitter.Location")));
			this.HorizSplitter.MinExtra = ((int)(resources.GetObject("HorizSplitter.MinExtra")));
			this.HorizSplitter.MinSize = ((int)(resources.GetObject("HorizSplitter.MinSize")));
			this.HorizSplitter.Name = "HorizSplitter";
			this.HorizSplitter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("HorizSplitter.RightToLeft")));
			this.HorizSplitter.Size = ((System.Drawing.Size)(resources.GetObject("HorizSplitter.Size")));
			this.HorizSplitter.TabIndex = ((int)(resources.GetObject("HorizSplitter.TabIndex")));
			this.HorizSplitter.TabStop = false;
			this.HorizSplitter.Visible = ((bool)(resources.GetObject("HorizSplitter.Visible")));
			// 
			// panel1
			// 
			this.panel1.AccessibleDescription = ((string)(resources.GetObject("panel1.AccessibleDescription")));
			this.panel1.AccessibleName = ((string)(resources.GetObject("panel1.AccessibleName")));
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel1.Anchor")));
			this.panel1.AutoScroll = ((bool)(resources.GetObject("panel1.AutoScroll")));
			this.panel1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMargin")));
			this.panel1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel1.AutoScrollMinSize")));
			this.panel1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel1.BackgroundImage")));
			this.panel1.Controls.Add(this.groupBoxFilters);
			this.panel1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel1.Dock")));
			this.panel1.Enabled = ((bool)(resources.GetObject("panel1.Enabled")));
			this.panel1.Font = ((System.Drawing.Font)(resources.GetObject("panel1.Font")));
			this.panel1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel1.ImeMode")));
			this.panel1.Location = ((System.Drawing.Point)(resources.GetObject("panel1.Location")));
			this.panel1.Name = "panel1";
			this.panel1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel1.RightToLeft")));
			this.panel1.Size = ((System.Drawing.Size)(resources.GetObject("panel1.Size")));
			this.panel1.TabIndex = ((int)(resources.GetObject("panel1.TabIndex")));
			this.panel1.Text = resources.GetString("panel1.Text");
			this.panel1.Visible = ((bool)(resources.GetObject("panel1.Visible")));
			// 
			// groupBoxFilters
			// 
			this.groupBoxFilters.AccessibleDescription = ((string)(resources.GetObject("groupBoxFilters.AccessibleDescription")));
			this.groupBoxFilters.AccessibleName = ((string)(resources.GetObject("groupBoxFilters.AccessibleName")));
			this.groupBoxFilters.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxFilters.Anchor")));
			this.groupBoxFilters.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxFilters.BackgroundImage")));
			this.groupBoxFilters.Controls.Add(this.lbl_Language);
			this.groupBoxFilters.Controls.Add(this.cbxLanguage);
			this.groupBoxFilters.Controls.Add(this.cbxDiagram);
			this.groupBoxFilters.Controls.Add(this.label4);
			this.groupBoxFilters.Controls.Add(this.cbxShapeType);
			this.groupBoxFilters.Controls.Add(this.lblShapeType);
			this.groupBoxFilters.Controls.Add(this.cbxRegister);
			this.groupBoxFilters.Controls.Add(this.lblRegister);
			this.groupBoxFilters.Controls.Add(this.lblCategory);
			this.groupBoxFilters.Controls.Add(this.cbxCategory);
			this.groupBoxFilters.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxFilters.Dock")));
			this.groupBoxFilters.Enabled = ((bool)(resources.GetObject("groupBoxFilters.Enabled")));
			this.groupBoxFilters.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxFilters.Font")));
			this.groupBoxFilters.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxFilters.ImeMode")));
			this.groupBoxFilters.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxFilters.Location")));
			this.groupBoxFilters.Name = "groupBoxFilters";
			this.groupBoxFilters.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxFilters.RightToLeft")));
			this.groupBoxFilters.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxFilters.Size")));
			this.groupBoxFilters.TabIndex = ((int)(resources.GetObject("groupBoxFilters.TabIndex")));
			this.groupBoxFilters.TabStop = false;
			this.groupBoxFilters.Text = resources.GetString("groupBoxFilters.Text");
			this.groupBoxFilters.Visible = ((bool)(resources.GetObject("groupBoxFilters.Visible")));
			// 
			// lbl_Language
			// 
			this.lbl_Language.AccessibleDescription = ((string)(resources.GetObject("lbl_Language.AccessibleDescription")));
			this.lbl_Language.AccessibleName = ((string)(resources.GetObject("lbl_Language.AccessibleName")));
			this.lbl_Language.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbl_Language.Anchor")));
			this.lbl_Language.AutoSize = ((bool)(resources.GetObject("lbl_Language.AutoSize")));
			this.lbl_Language.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbl_Language.Dock")));
			this.lbl_Language.Enabled = ((bool)(resources.GetObject("lbl_Language.Enabled")));
			this.lbl_Language.Font = ((System.Drawing.Font)(resources.GetObject("lbl_Language.Font")));
			this.lbl_Language.Image = ((System.Drawing.Image)(resources.GetObject("lbl_Language.Image")));
			this.lbl_Language.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbl_Language.ImageAlign")));
			this.lbl_Language.ImageIndex = ((int)(resources.GetObject("lbl_Language.ImageIndex")));
			this.lbl_Language.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbl_Language.ImeMode")));
			this.lbl_Language.Location = ((System.Drawing.Point)(resources.GetObject("lbl_Language.Location")));
			this.lbl_Language.Name = "lbl_Language";
			this.lbl_Language.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbl_Language.RightToLeft")));
			this.lbl_Language.Size = ((System.Drawing.Size)(resources.GetObject("lbl_Language.Size")));
			this.lbl_Language.TabIndex = ((int)(resources.GetObject("lbl_Language.TabIndex")));
			this.lbl_Language.Text = resources.GetString("lbl_Language.Text");
			this.lbl_Language.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lbl_Language.TextAlign")));
			this.lbl_Language.Visible = ((bool)(resources.GetObject("lbl_Language.Visible")));
			// 
			// cbxLanguage
			// 
			this.cbxLanguage.AccessibleDescription = ((string)(resources.GetObject("cbxLanguage.AccessibleDescription")));
			this.cbxLanguage.AccessibleName = ((string)(resources.GetObject("cbxLanguage.AccessibleName")));
			this.cbxLanguage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbxLanguage.Anchor")));
			this.cbxLanguage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbxLanguage.BackgroundImage")));
			this.cbxLanguage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbxLanguage.Dock")));
			this.cbxLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxLanguage.Enabled = ((bool)(resources.GetObject("cbxLanguage.Enabled")));
			this.cbxLanguage.Font = ((System.Drawing.Font)(resources.GetObject("cbxLanguage.Font")));
			this.cbxLanguage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbxLanguage.ImeMode")));
			this.cbxLanguage.IntegralHeight = ((bool)(resources.GetObject("cbxLanguage.IntegralHeight")));
			this.cbxLanguage.ItemHeight = ((int)(resources.GetObject("cbxLanguage.ItemHeight")));
			this.cbxLanguage.Location = ((System.Drawing.Point)(resources.GetObject("cbxLanguage.Location")));
			this.cbxLanguage.MaxDropDownItems = ((int)(resources.GetObject("cbxLanguage.MaxDropDownItems")));
			this.cbxLanguage.MaxLength = ((int)(resources.GetObject("cbxLanguage.MaxLength")));
			this.cbxLanguage.Name = "cbxLanguage";
			this.cbxLanguage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbxLanguage.RightToLeft")));
			this.cbxLanguage.Size = ((System.Drawing.Size)(resources.GetObject("cbxLanguage.Size")));
			this.cbxLanguage.TabIndex = ((int)(resources.GetObject("cbxLanguage.TabIndex")));
			this.cbxLanguage.Text = resources.GetString("cbxLanguage.Text");
			this.cbxLanguage.Visible = ((bool)(resources.GetObject("cbxLanguage.Visible")));
			this.cbxLanguage.SelectedIndexChanged += new System.EventHandler(this.cbx_Language_SelectedIndexChanged);
			// 
			// cbxDiagram
			// 
			this.cbxDiagram.AccessibleDescription = ((string)(resources.GetObject("cbxDiagram.AccessibleDescription")));
			this.cbxDiagram.AccessibleName = ((string)(resources.GetObject("cbxDiagram.AccessibleName")));
			this.cbxDiagram.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbxDiagram.Anchor")));
			this.cbxDiagram.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbxDiagram.BackgroundImage")));
			this.cbxDiagram.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbxDiagram.Dock")));
			this.cbxDiagram.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxDiagram.Enabled = ((bool)(resources.GetObject("cbxDiagram.Enabled")));
			this.cbxDiagram.Font = ((System.Drawing.Font)(resources.GetObject("cbxDiagram.Font")));
			this.cbxDiagram.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbxDiagram.ImeMode")));
			this.cbxDiagram.IntegralHeight = ((bool)(resources.GetObject("cbxDiagram.IntegralHeight")));
			this.cbxDiagram.ItemHeight = ((int)(resources.GetObject("cbxDiagram.ItemHeight")));
			this.cbxDiagram.Location = ((System.Drawing.Point)(resources.GetObject("cbxDiagram.Location")));
			this.cbxDiagram.MaxDropDownItems = ((int)(resources.GetObject("cbxDiagram.MaxDropDownItems")));
			this.cbxDiagram.MaxLength = ((int)(resources.GetObject("cbxDiagram.MaxLength")));
			this.cbxDiagram.Name = "cbxDiagram";
			this.cbxDiagram.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbxDiagram.RightToLeft")));
			this.cbxDiagram.Size = ((System.Drawing.Size)(resources.GetObject("cbxDiagram.Size")));
			this.cbxDiagram.TabIndex = ((int)(resources.GetObject("cbxDiagram.TabIndex")));
			this.cbxDiagram.Text = resources.GetString("cbxDiagram.Text");
			this.cbxDiagram.Visible = ((bool)(resources.GetObject("cbxDiagram.Visible")));
			this.cbxDiagram.SelectedIndexChanged += new System.EventHandler(this.cbxDiagram_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AccessibleDescription = ((string)(resources.GetObject("label4.AccessibleDescription")));
			this.label4.AccessibleName = ((string)(resources.GetObject("label4.AccessibleName")));
			this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label4.Anchor")));
			this.label4.AutoSize = ((bool)(resources.GetObject("label4.AutoSize")));
			this.label4.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label4.Dock")));
			this.label4.Enabled = ((bool)(resources.GetObject("label4.Enabled")));
			this.label4.Font = ((System.Drawing.Font)(resources.GetObject("label4.Font")));
			this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
			this.label4.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.ImageAlign")));
			this.label4.ImageIndex = ((int)(resources.GetObject("label4.ImageIndex")));
			this.label4.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label4.ImeMode")));
			this.label4.Location = ((System.Drawing.Point)(resources.GetObject("label4.Location")));
			this.label4.Name = "label4";
			this.label4.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label4.RightToLeft")));
			this.label4.Size = ((System.Drawing.Size)(resources.GetObject("label4.Size")));
			this.label4.TabIndex = ((int)(resources.GetObject("label4.TabIndex")));
			this.label4.Text = resources.GetString("label4.Text");
			this.label4.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label4.TextAlign")));
			this.label4.Visible = ((bool)(resources.GetObject("label4.Visible")));
			// 
			// cbxShapeType
			// 
			this.cbxShapeType.AccessibleDescription = ((string)(resources.GetObject("cbxShapeType.AccessibleDescription")));
			this.cbxShapeType.AccessibleName = ((string)(resources.GetObject("cbxShapeType.AccessibleName")));
			this.cbxShapeType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbxShapeType.Anchor")));
			this.cbxShapeType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbxShapeType.BackgroundImage")));
			this.cbxShapeType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbxShapeType.Dock")));
			this.cbxShapeType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxShapeType.Enabled = ((bool)(resources.GetObject("cbxShapeType.Enabled")));
			this.cbxShapeType.Font = ((System.Drawing.Font)(resources.GetObject("cbxShapeType.Font")));
			this.cbxShapeType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbxShapeType.ImeMode")));
			this.cbxShapeType.IntegralHeight = ((bool)(resources.GetObject("cbxShapeType.IntegralHeight")));
			this.cbxShapeType.ItemHeight = ((int)(resources.GetObject("cbxShapeType.ItemHeight")));
			this.cbxShapeType.Location = ((System.Drawing.Point)(resources.GetObject("cbxShapeType.Location")));
			this.cbxShapeType.MaxDropDownItems = ((int)(resources.GetObject("cbxShapeType.MaxDropDownItems")));
			this.cbxShapeType.MaxLength = ((int)(resources.GetObject("cbxShapeType.MaxLength")));
			this.cbxShapeType.Name = "cbxShapeType";
			this.cbxShapeType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbxShapeType.RightToLeft")));
			this.cbxShapeType.Size = ((System.Drawing.Size)(resources.GetObject("cbxShapeType.Size")));
			this.cbxShapeType.TabIndex = ((int)(resources.GetObject("cbxShapeType.TabIndex")));
			this.cbxShapeType.Text = resources.GetString("cbxShapeType.Text");
			this.cbxShapeType.Visible = ((bool)(resources.GetObject("cbxShapeType.Visible")));
			this.cbxShapeType.SelectedIndexChanged += new System.EventHandler(this.cbxShapeType_SelectedIndexChanged);
			// 
			// lblShapeType
			// 
			this.lblShapeType.AccessibleDescription = ((string)(resources.GetObject("lblShapeType.AccessibleDescription")));
			this.lblShapeType.AccessibleName = ((string)(resources.GetObject("lblShapeType.AccessibleName")));
			this.lblShapeType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblShapeType.Anchor")));
			this.lblShapeType.AutoSize = ((bool)(resources.GetObject("lblShapeType.AutoSize")));
			this.lblShapeType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblShapeType.Dock")));
			this.lblShapeType.Enabled = ((bool)(resources.GetObject("lblShapeType.Enabled")));
			this.lblShapeType.Font = ((System.Drawing.Font)(resources.GetObject("lblShapeType.Font")));
			this.lblShapeType.Image = ((System.Drawing.Image)(resources.GetObject("lblShapeType.Image")));
			this.lblShapeType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblShapeType.ImageAlign")));
			this.lblShapeType.ImageIndex = ((int)(resources.GetObject("lblShapeType.ImageIndex")));
			this.lblShapeType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblShapeType.ImeMode")));
			this.lblShapeType.Location = ((System.Drawing.Point)(resources.GetObject("lblShapeType.Location")));
			this.lblShapeType.Name = "lblShapeType";
			this.lblShapeType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblShapeType.RightToLeft")));
			this.lblShapeType.Size = ((System.Drawing.Size)(resources.GetObject("lblShapeType.Size")));
			this.lblShapeType.TabIndex = ((int)(resources.GetObject("lblShapeType.TabIndex")));
			this.lblShapeType.Text = resources.GetString("lblShapeType.Text");
			this.lblShapeType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblShapeType.TextAlign")));
			this.lblShapeType.Visible = ((bool)(resources.GetObject("lblShapeType.Visible")));
			// 
			// cbxRegister
			// 
			this.cbxRegister.AccessibleDescription = ((string)(resources.GetObject("cbxRegister.AccessibleDescription")));
			this.cbxRegister.AccessibleName = ((string)(resources.GetObject("cbxRegister.AccessibleName")));
			this.cbxRegister.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbxRegister.Anchor")));
			this.cbxRegister.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbxRegister.BackgroundImage")));
			this.cbxRegister.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbxRegister.Dock")));
			this.cbxRegister.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxRegister.Enabled = ((bool)(resources.GetObject("cbxRegister.Enabled")));
			this.cbxRegister.Font = ((System.Drawing.Font)(resources.GetObject("cbxRegister.Font")));
			this.cbxRegister.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbxRegister.ImeMode")));
			this.cbxRegister.IntegralHeight = ((bool)(resources.GetObject("cbxRegister.IntegralHeight")));
			this.cbxRegister.ItemHeight = ((int)(resources.GetObject("cbxRegister.ItemHeight")));
			this.cbxRegister.Location = ((System.Drawing.Point)(resources.GetObject("cbxRegister.Location")));
			this.cbxRegister.MaxDropDownItems = ((int)(resources.GetObject("cbxRegister.MaxDropDownItems")));
			this.cbxRegister.MaxLength = ((int)(resources.GetObject("cbxRegister.MaxLength")));
			this.cbxRegister.Name = "cbxRegister";
			this.cbxRegister.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbxRegister.RightToLeft")));
			this.cbxRegister.Size = ((System.Drawing.Size)(resources.GetObject("cbxRegister.Size")));
			this.cbxRegister.TabIndex = ((int)(resources.GetObject("cbxRegister.TabIndex")));
			this.cbxRegister.Text = resources.GetString("cbxRegister.Text");
			this.cbxRegister.Visible = ((bool)(resources.GetObject("cbxRegister.Visible")));
			this.cbxRegister.SelectedIndexChanged += new System.EventHandler(this.cbxRegister_SelectedIndexChanged);
			// 
			// lblRegister
			// 
			this.lblRegister.AccessibleDescription = ((string)(resources.GetObject("lblRegister.AccessibleDescription")));
			this.lblRegister.AccessibleName = ((string)(resources.GetObject("lblRegister.AccessibleName")));
			this.lblRegister.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblRegister.Anchor")));
			this.lblRegister.AutoSize = ((bool)(resources.GetObject("lblRegister.AutoSize")));
			this.lblRegister.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblRegister.Dock")));
			this.lblRegister.Enabled = ((bool)(resources.GetObject("lblRegister.Enabled")));
			this.lblRegister.Font = ((System.Drawing.Font)(resources.GetObject("lblRegister.Font")));
			this.lblRegister.Image = ((System.Drawing.Image)(resources.GetObject("lblRegister.Image")));
			this.lblRegister.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblRegister.ImageAlign")));
			this.lblRegister.ImageIndex = ((int)(resources.GetObject("lblRegister.ImageIndex")));
			this.lblRegister.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblRegister.ImeMode")));
			this.lblRegister.Location = ((System.Drawing.Point)(resources.GetObject("lblRegister.Location")));
			this.lblRegister.Name = "lblRegister";
			this.lblRegister.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblRegister.RightToLeft")));
			this.lblRegister.Size = ((System.Drawing.Size)(resources.GetObject("lblRegister.Size")));
			this.lblRegister.TabIndex = ((int)(resources.GetObject("lblRegister.TabIndex")));
			this.lblRegister.Text = resources.GetString("lblRegister.Text");
			this.lblRegister.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblRegister.TextAlign")));
			this.lblRegister.Visible = ((bool)(resources.GetObject("lblRegister.Visible")));
			// 
			// lblCategory
			// 
			this.lblCategory.AccessibleDescription = ((string)(resources.GetObject("lblCategory.AccessibleDescription")));
			this.lblCategory.AccessibleName = ((string)(resources.GetObject("lblCategory.AccessibleName")));
			this.lblCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblCategory.Anchor")));
			this.lblCategory.AutoSize = ((bool)(resources.GetObject("lblCategory.AutoSize")));
			this.lblCategory.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblCategory.Dock")));
			this.lblCategory.Enabled = ((bool)(resources.GetObject("lblCategory.Enabled")));
			this.lblCategory.Font = ((System.Drawing.Font)(resources.GetObject("lblCategory.Font")));
			this.lblCategory.Image = ((System.Drawing.Image)(resources.GetObject("lblCategory.Image")));
			this.lblCategory.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCategory.ImageAlign")));
			this.lblCategory.ImageIndex = ((int)(resources.GetObject("lblCategory.ImageIndex")));
			this.lblCategory.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblCategory.ImeMode")));
			this.lblCategory.Location = ((System.Drawing.Point)(resources.GetObject("lblCategory.Location")));
			this.lblCategory.Name = "lblCategory";
			this.lblCategory.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblCategory.RightToLeft")));
			this.lblCategory.Size = ((System.Drawing.Size)(resources.GetObject("lblCategory.Size")));
			this.lblCategory.TabIndex = ((int)(resources.GetObject("lblCategory.TabIndex")));
			this.lblCategory.Text = resources.GetString("lblCategory.Text");
			this.lblCategory.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblCategory.TextAlign")));
			this.lblCategory.Visible = ((bool)(resources.GetObject("lblCategory.Visible")));
			// 
			// cbxCategory
			// 
			this.cbxCategory.AccessibleDescription = ((string)(resources.GetObject("cbxCategory.AccessibleDescription")));
			this.cbxCategory.AccessibleName = ((string)(resources.GetObject("cbxCategory.AccessibleName")));
			this.cbxCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cbxCategory.Anchor")));
			this.cbxCategory.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cbxCategory.BackgroundImage")));
			this.cbxCategory.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cbxCategory.Dock")));
			this.cbxCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbxCategory.Enabled = ((bool)(resources.GetObject("cbxCategory.Enabled")));
			this.cbxCategory.Font = ((System.Drawing.Font)(resources.GetObject("cbxCategory.Font")));
			this.cbxCategory.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cbxCategory.ImeMode")));
			this.cbxCategory.IntegralHeight = ((bool)(resources.GetObject("cbxCategory.IntegralHeight")));
			this.cbxCategory.ItemHeight = ((int)(resources.GetObject("cbxCategory.ItemHeight")));
			this.cbxCategory.Location = ((System.Drawing.Point)(resources.GetObject("cbxCategory.Location")));
			this.cbxCategory.MaxDropDownItems = ((int)(resources.GetObject("cbxCategory.MaxDropDownItems")));
			this.cbxCategory.MaxLength = ((int)(resources.GetObject("cbxCategory.MaxLength")));
			this.cbxCategory.Name = "cbxCategory";
			this.cbxCategory.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cbxCategory.RightToLeft")));
			this.cbxCategory.Size = ((System.Drawing.Size)(resources.GetObject("cbxCategory.Size")));
			this.cbxCategory.TabIndex = ((int)(resources.GetObject("cbxCategory.TabIndex")));
			this.cbxCategory.Text = resources.GetString("cbxCategory.Text");
			this.cbxCategory.Visible = ((bool)(resources.GetObject("cbxCategory.Visible")));
			this.cbxCategory.SelectedIndexChanged += new System.EventHandler(this.cbxCategory_SelectedIndexChanged);
			// 
			// panel2
			// 
			this.panel2.AccessibleDescription = ((string)(resources.GetObject("panel2.AccessibleDescription")));
			this.panel2.AccessibleName = ((string)(resources.GetObject("panel2.AccessibleName")));
			this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("panel2.Anchor")));
			this.panel2.AutoScroll = ((bool)(resources.GetObject("panel2.AutoScroll")));
			this.panel2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMargin")));
			this.panel2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("panel2.AutoScrollMinSize")));
			this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
			this.panel2.Controls.Add(this.ShortcutDescription);
			this.panel2.Controls.Add(this.label5);
			this.panel2.Controls.Add(this.m_PatternPropertyGrid);
			this.panel2.Controls.Add(this.label2);
			this.panel2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("panel2.Dock")));
			this.panel2.Enabled = ((bool)(resources.GetObject("panel2.Enabled")));
			this.panel2.Font = ((System.Drawing.Font)(resources.GetObject("panel2.Font")));
			this.panel2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("panel2.ImeMode")));
			this.panel2.Location = ((System.Drawing.Point)(resources.GetObject("panel2.Location")));
			this.panel2.Name = "panel2";
			this.panel2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("panel2.RightToLeft")));
			this.panel2.Size = ((System.Drawing.Size)(resources.GetObject("panel2.Size")));
			this.panel2.TabIndex = ((int)(resources.GetObject("panel2.TabIndex")));
			this.panel2.Text = resources.GetString("panel2.Text");
			this.panel2.Visible = ((bool)(resources.GetObject("panel2.Visible")));
			// 
			// ShortcutDescription
			// 
			this.ShortcutDescription.AccessibleDescription = ((string)(resources.GetObject("ShortcutDescription.AccessibleDescription")));
			this.ShortcutDescription.AccessibleName = ((string)(resources.GetObject("ShortcutDescription.AccessibleName")));
			this.ShortcutDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ShortcutDescription.Anchor")));
			this.ShortcutDescription.AutoSize = ((bool)(resources.GetObject("ShortcutDescription.AutoSize")));
			this.ShortcutDescription.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ShortcutDescription.BackgroundImage")));
			this.ShortcutDescription.BulletIndent = ((int)(resources.GetObject("ShortcutDescription.BulletIndent")));
			this.ShortcutDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ShortcutDescription.Dock")));
			this.ShortcutDescription.Enabled = ((bool)(resources.GetObject("ShortcutDescription.Enabled")));
			this.ShortcutDescription.Font = ((System.Drawing.Font)(resources.GetObject("ShortcutDescription.Font")));
			this.ShortcutDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ShortcutDescription.ImeMode")));
			this.ShortcutDescription.Location = ((System.Drawing.Point)(resources.GetObject("ShortcutDescription.Location")));
			this.ShortcutDescription.MaxLength = ((int)(resources.GetObject("ShortcutDescription.MaxLength")));
			this.ShortcutDescription.Multiline = ((bool)(resources.GetObject("ShortcutDescription.Multiline")));
			this.ShortcutDescription.Name = "ShortcutDescription";
			this.ShortcutDescription.ReadOnly = true;
			this.ShortcutDescription.RightMargin = ((int)(resources.GetObject("ShortcutDescription.RightMargin")));
			this.ShortcutDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ShortcutDescription.RightToLeft")));
			this.ShortcutDescription.ScrollBars = ((System.Windows.Forms.RichTextBoxScrollBars)(resources.GetObject("ShortcutDescription.ScrollBars")));
			this.ShortcutDescription.Size = ((System.Drawing.Size)(resources.GetObject("ShortcutDescription.Size")));
			this.ShortcutDescription.TabIndex = ((int)(resources.GetObject("ShortcutDescription.TabIndex")));
			this.ShortcutDescription.Text = resources.GetString("ShortcutDescription.Text");
			this.ShortcutDescription.Visible = ((bool)(resources.GetObject("ShortcutDescription.Visible")));
			this.ShortcutDescription.WordWrap = ((bool)(resources.GetObject("ShortcutDescription.WordWrap")));
			this.ShortcutDescription.ZoomFactor = ((float)(resources.GetObject("ShortcutDescription.ZoomFactor")));
			// 
			// label5
			// 
			this.label5.AccessibleDescription = ((string)(resources.GetObject("label5.AccessibleDescription")));
			this.label5.AccessibleName = ((string)(resources.GetObject("label5.AccessibleName")));
			this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label5.Anchor")));
			this.label5.AutoSize = ((bool)(resources.GetObject("label5.AutoSize")));
			this.label5.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label5.Dock")));
			this.label5.Enabled = ((bool)(resources.GetObject("label5.Enabled")));
			this.label5.Font = ((System.Drawing.Font)(resources.GetObject("label5.Font")));
			this.label5.Image = ((System.Drawing.Image)(resources.GetObject("label5.Image")));
			this.label5.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.ImageAlign")));
			this.label5.ImageIndex = ((int)(resources.GetObject("label5.ImageIndex")));
			this.label5.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label5.ImeMode")));
			this.label5.Location = ((System.Drawing.Point)(resources.GetObject("label5.Location")));
			this.label5.Name = "label5";
			this.label5.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label5.RightToLeft")));
			this.label5.Size = ((System.Drawing.Size)(resources.GetObject("label5.Size")));
			this.label5.TabIndex = ((int)(resources.GetObject("label5.TabIndex")));
			this.label5.Text = resources.GetString("label5.Text");
			this.label5.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label5.TextAlign")));
			this.label5.Visible = ((bool)(resources.GetObject("label5.Visible")));
			// 
			// m_PatternPropertyGrid
			// 
			this.m_PatternPropertyGrid.AccessibleDescription = ((string)(resources.GetObject("m_PatternPropertyGrid.AccessibleDescription")));
			this.m_PatternPropertyGrid.AccessibleName = ((string)(resources.GetObject("m_PatternPropertyGrid.AccessibleName")));
			this.m_PatternPropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("m_PatternPropertyGrid.Anchor")));
			this.m_PatternPropertyGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("m_PatternPropertyGrid.BackgroundImage")));
			this.m_PatternPropertyGrid.CommandsVisibleIfAvailable = true;
			this.m_PatternPropertyGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("m_PatternPropertyGrid.Dock")));
			this.m_PatternPropertyGrid.Enabled = ((bool)(resources.GetObject("m_PatternPropertyGrid.Enabled")));
			this.m_PatternPropertyGrid.Font = ((System.Drawing.Font)(resources.GetObject("m_PatternPropertyGrid.Font")));
			this.m_PatternPropertyGrid.HelpVisible = ((bool)(resources.GetObject("m_PatternPropertyGrid.HelpVisible")));
			this.m_PatternPropertyGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("m_PatternPropertyGrid.ImeMode")));
			this.m_PatternPropertyGrid.LargeButtons = false;
			this.m_PatternPropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.m_PatternPropertyGrid.Location = ((System.Drawing.Point)(resources.GetObject("m_PatternPropertyGrid.Location")));
			this.m_PatternPropertyGrid.Name = "m_PatternPropertyGrid";
			this.m_PatternPropertyGrid.PropertySort = System.Windows.Forms.PropertySort.Categorized;
			this.m_PatternPropertyGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("m_PatternPropertyGrid.RightToLeft")));
			this.m_PatternPropertyGrid.Size = ((System.Drawing.Size)(resources.GetObject("m_PatternPropertyGrid.Size")));
			this.m_PatternPropertyGrid.TabIndex = ((int)(resources.GetObject("m_PatternPropertyGrid.TabIndex")));
			this.m_PatternPropertyGrid.Text = resources.GetString("m_PatternPropertyGrid.Text");
			this.m_PatternPropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
			this.m_PatternPropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.m_PatternPropertyGrid.Visible = ((bool)(resources.GetObject("m_PatternPropertyGrid.Visible")));
			this.m_PatternPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.PatternPropertyGrid_PropertyValueChanged);
			// 
			// label2
			// 
			this.label2.AccessibleDescription = ((string)(resources.GetObject("label2.AccessibleDescription")));
			this.label2.AccessibleName = ((string)(resources.GetObject("label2.AccessibleName")));
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("label2.Anchor")));
			this.label2.AutoSize = ((bool)(resources.GetObject("label2.AutoSize")));
			this.label2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("label2.Dock")));
			this.label2.Enabled = ((bool)(resources.GetObject("label2.Enabled")));
			this.label2.Font = ((System.Drawing.Font)(resources.GetObject("label2.Font")));
			this.label2.Image = ((System.Drawing.Image)(resources.GetObject("label2.Image")));
			this.label2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.ImageAlign")));
			this.label2.ImageIndex = ((int)(resources.GetObject("label2.ImageIndex")));
			this.label2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("label2.ImeMode")));
			this.label2.Location = ((System.Drawing.Point)(resources.GetObject("label2.Location")));
			this.label2.Name = "label2";
			this.label2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("label2.RightToLeft")));
			this.label2.Size = ((System.Drawing.Size)(resources.GetObject("label2.Size")));
			this.label2.TabIndex = ((int)(resources.GetObject("label2.TabIndex")));
			this.label2.Text = resources.GetString("label2.Text");
			this.label2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("label2.TextAlign")));
			this.label2.Visible = ((bool)(resources.GetObject("label2.Visible")));
			// 
			// MainPanel
			// 
			this.MainPanel.AccessibleDescription = ((string)(resources.GetObject("MainPanel.AccessibleDescription")));
			this.MainPanel.AccessibleName = ((string)(resources.GetObject("MainPanel.AccessibleName")));
			this.MainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("MainPanel.Anchor")));
			this.MainPanel.AutoScroll = ((bool)(resources.GetObject("MainPanel.AutoScroll")));
			this.MainPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("MainPanel.AutoScrollMargin")));
			this.MainPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("MainPanel.AutoScrollMinSize")));
			this.MainPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("MainPanel.BackgroundImage")));
			this.MainPanel.Controls.Add(this.panel2);
			this.MainPanel.Controls.Add(this.VertSplitter);
			this.MainPanel.Controls.Add(this.TopPanel);
			this.MainPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("MainPanel.Dock")));
			this.MainPanel.Enabled = ((bool)(resources.GetObject("MainPanel.Enabled")));
			this.MainPanel.Font = ((System.Drawing.Font)(resources.GetObject("MainPanel.Font")));
			this.MainPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("MainPanel.ImeMode")));
			this.MainPanel.Location = ((System.Drawing.Point)(resources.GetObject("MainPanel.Location")));
			this.MainPanel.Name = "MainPanel";
			this.MainPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("MainPanel.RightToLeft")));
			this.MainPanel.Size = ((System.Drawing.Size)(resources.GetObject("MainPanel.Size")));
			this.MainPanel.TabIndex = ((int)(resources.GetObject("MainPanel.TabIndex")));
			this.MainPanel.Text = resources.GetString("MainPanel.Text");
			this.MainPanel.Visible = ((bool)(resources.GetObject("MainPanel.Visible")));
			// 
			// VertSplitter
			// 
			this.VertSplitter.AccessibleDescription = ((string)(resources.GetObject("VertSplitter.AccessibleDescription")));
			this.VertSplitter.AccessibleName = ((string)(resources.GetObject("VertSplitter.AccessibleName")));
			this.VertSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("VertSplitter.Anchor")));
			this.VertSplitter.BackColor = System.Drawing.SystemColors.Control;
			this.VertSplitter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("VertSplitter.BackgroundImage")));
			this.VertSplitter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("VertSplitter.Dock")));
			this.VertSplitter.Enabled = ((bool)(resources.GetObject("VertSplitter.Enabled")));
			this.VertSplitter.Font = ((System.Drawing.Font)(resources.GetObject("VertSplitter.Font")));
			this.VertSplitter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("VertSplitter.ImeMode")));
			this.VertSplitter.Location = ((System.Drawing.Point)(resources.GetObject("VertSplitter.Location")));
			this.VertSplitter.MinExtra = ((int)(resources.GetObject("VertSplitter.MinExtra")));
			this.VertSplitter.MinSize = ((int)(resources.GetObject("VertSplitter.MinSize")));
			this.VertSplitter.Name = "VertSplitter";
			this.VertSplitter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("VertSplitter.RightToLeft")));
			this.VertSplitter.Size = ((System.Drawing.Size)(resources.GetObject("VertSplitter.Size")));
			this.VertSplitter.TabIndex = ((int)(resources.GetObject("VertSplitter.TabIndex")));
			this.VertSplitter.TabStop = false;
			this.VertSplitter.Visible = ((bool)(resources.GetObject("VertSplitter.Visible")));
			// 
			// dialogContextMenu
			// 
			this.dialogContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							  this.menuItem1});
			this.dialogContextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dialogContextMenu.RightToLeft")));
			// 
			// menuItem1
			// 
			this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
			this.menuItem1.Index = 0;
			this.menuItem1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem1.Shortcut")));
			this.menuItem1.ShowShortcut = ((bool)(resources.GetObject("menuItem1.ShowShortcut")));
			this.menuItem1.Text = resources.GetString("menuItem1.Text");
			this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
			this.menuItem1.Click += new System.EventHandler(this.btn_Help_Click);
			// 
			// PatternRegistryDialog
			// 
			this.AcceptButton = this.OkBtn;
			this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.CancelBtn;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.ContextMenu = this.dialogContextMenu;
			this.Controls.Add(this.MainPanel);
			this.Controls.Add(this.CmdButtonPanel);
			this.Controls.Add(this.BottomPanel);
			this.DockPadding.All = 11;
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PatternRegistryDialog";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Load += new System.EventHandler(this.PatternRegistryDialog_Load);
			this.BottomPanel.ResumeLayout(false);
			this.CmdButtonPanel.ResumeLayout(false);
			this.TopPanel.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.groupBoxFilters.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.MainPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// The first "all" entry also carries PatternCategory.Unused, but FillPatternList skips
		/// index 0, so only the entry at index 4 filters on Unused.
		/// </summary>
		private void FillComboBoxCategory()
		{
			cbxCategory.Items.Clear();
			cbxCategory.Items.Add(new CategoryItem(DPResources.GetString("$pattern_category_all"), PatternCategory.Unused)); // 全部
			cbxCategory.Items.Add(new CategoryItem(DPResources.GetString("$pattern_category_" + PatternCategory.Class), PatternCategory.Class));
			cbxCategory.Items.Add(new CategoryItem(DPResources.GetString("$pattern_category_" + PatternCategory.Link), PatternCategory.Link));
			cbxCategory.Items.Add(new CategoryItem(DPResources.GetString("$pattern_category_" + PatternCategory.Member), PatternCategory.Member));
			cbxCategory.Items.Add(new CategoryItem(DPResources.GetString("$pattern_category_" + PatternCategory.Unused), PatternCategory.Unused));
			cbxCategory.SelectedIndex = 0;
		}
		
		private void FillComboBoxShapeType()
		{
			cbxShapeType.Items.Clear();
			cbxShapeType.Items.Add(DPResources.GetString("$pattern_shapetype_all"));
			
			// Metaclasses that share a display name are merged into one entry whose value joins
			// them with commas, e.g. names A and B that both display as "Class" give one item
			// "Class" holding "A,B"; the display names are then sorted.
			IEnumerator itor = MetaInfo.MetaInfoConverter.ContainerNodeMetaclasses.GetEnumerator();
			Hashtable ht = new Hashtable();
			while(itor.MoveNext())
			{
				string s = itor.Current as string;
				string ms = DPResources.getMetaclassDisplayName(s);
				if(ht.ContainsKey(ms))
				{
					ht[ms] = ht[ms].ToString() + "," + s;
				}
				else
				{
					ht[ms] = s;
				}
			}
			ArrayList keyArray = new ArrayList(ht.Keys);
			keyArray.Sort();
			for(int i=0;i<keyArray.Count;i++)
			{
				cbxShapeType.Items.Add(new MetaclassItem((string)keyArray[i],(string)ht[keyArray[i]]));
			}
			cbxShapeType.SelectedIndex = 0;
		}
		
		private void FillComboBoxDiagram()
		{
			cbxDiagram.Items.Clear();
			cbxDiagram.Items.Add(DPResources.GetString("$pattern_diagram_all"));
			
			// Same grouping and sorting as for shape types, applied to diagram metaclasses.
			IEnumerator itor = MetaInfo.MetaInfoConverter.DiagramMetaclasses.GetEnumerator();
			Hashtable ht = new Hashtable();
			while(itor.MoveNext())
			{
				string s = itor.Current as string;
				string ms = DPResources.getMetaclassDisplayName(s);
				if(ht.ContainsKey(ms))
				{
					ht[ms] = ht[ms].ToString() + "," + s;
				}
				else
				{
					ht[ms] = s;
				}
			}
			ArrayList keyArray = new ArrayList(ht.Keys);
			keyArray.Sort();
			for(int i=0;i<keyArray.Count;i++)
			{
				cbxDiagram.Items.Add(new MetaclassItem((string)keyArray[i],(string)ht[keyArray[i]]));
			}
			cbxDiagram.SelectedIndex = 0;
		}
		
		private void FillComboBoxRegister()
		{
			// Order matters: FillPatternList maps index 1 to connect = true and index 2 to connect
			// = false, while index 0 adds no condition.
			cbxRegister.Items.Clear();
			cbxRegister.Items.Add(DPResources.GetString("$pattern_register_all"));
			cbxRegister.Items.Add(DPResources.GetString("$pattern_register_already"));
			cbxRegister.Items.Add(DPResources.GetString("$pattern_register_none"));
			cbxRegister.SelectedIndex = 0;
		}
		
		private void FillComboBoxLanguage()
		{
			cbxLanguage.Items.Clear();
			cbxLanguage.Items.Add(new LanguageItem(DPResources.GetString("$pattern_language_all"), ""));
			// A language is offered when no model is loaded or when the loaded model supports it.
			if (SciModelAccess.Model == null || SciModelAccess.Model.IsLanguageSupported("csharp"))
			{
				cbxLanguage.Items.Add(new LanguageItem(DPResources.GetString("$pattern_language_csharp"), "csharp"));
			}
			if (SciModelAccess.Model == null || SciModelAccess.Model.IsLanguageSupported("vbnet"))
			{
				cbxLanguage.Items.Add(new LanguageItem(DPResources.GetString("$pattern_language_vbnet"), "vbnet"));
			}
			if (SciModelAccess.Model == null || SciModelAccess.Model.IsLanguageSupported("delphi"))
			{
				cbxLanguage.Items.Add(new LanguageItem(DPResources.GetString("$pattern_language_delphi"), "delphi"));
			}
			if (SciModelAccess.Model == null || SciModelAccess.Model.IsLanguageSupported("cpp"))
			{
				cbxLanguage.Items.Add(new LanguageItem(DPResources.GetString("$pattern_language_cpp"), "cpp"));
			}
			// The design entry has an empty language id, which FillPatternList turns into
			// languagespecific = false; the "all" entry is also empty, but index 0 is never
			// applied.
			cbxLanguage.Items.Add(new LanguageItem(DPResources.GetString("$pattern_language_design"), ""));
			cbxLanguage.SelectedIndex = 0;
		}
		
		/// <summary>
		/// Builds a filter from the combo boxes, where index 0 in any combo means no condition,
		/// always requires enabled patterns, then reloads the list and selects its first row.
		/// </summary>
		protected void FillPatternList()
		{
			ShortcutDescription.Clear();
			PatternRegistryFilter filter = new PatternRegistryFilter();
			
			if(cbxCategory.SelectedIndex > 0)
			{
				CategoryItem item = cbxCategory.SelectedItem as CategoryItem;
				filter.SetCondition("category",item.Category);
			}
			
			if(cbxShapeType.SelectedIndex > 0)
			{
				MetaclassItem item = cbxShapeType.SelectedItem as MetaclassItem;
				filter.SetCondition("shapetype",item.Metaclass);
			}
			if(cbxDiagram.SelectedIndex > 0)
			{
				MetaclassItem item = cbxDiagram.SelectedItem as MetaclassItem;
				filter.SetCondition("diagram",item.Metaclass);
			}
			if(cbxRegister.SelectedIndex > 0)
			{
				filter.SetCondition("connect",cbxRegister.SelectedIndex==1);
			}
			if(cbxLanguage.SelectedIndex > 0)
			{
				LanguageItem item = cbxLanguage.SelectedItem as LanguageItem;
				// For Design 
				if(item.Language.Length ==0)
				{
					filter.SetCondition("languagespecific",false);
				}
				else
				{
					filter.SetCondition("language",item.Language);
				}
			}
			filter.SetCondition("enabled",true);
			
			IPRegistryView view = PatternRegistryAccess.PatternRegistry.CreateView(filter);
			view.Refresh();
			IPatternRegistryItems patterns = PatternRegistryAccess.PatternRegistry.getFilteredItems(filter);
			
			// With no rows nothing will be selected, so the grid and the stored ids are reset
			// here.
			if(patterns.Count == 0)
			{
				m_PatternPropertyGrid.SelectedObject = null;
				m_selectedPatternUpids = null;
			}
			
			m_PatternListView.BeginUpdate();
			m_PatternListView.Items.Clear();
			
			foreach(IPatternRegistryItem item in patterns)
			{
				ListViewItem lvItem = new ListViewItem(item.Name);
				lvItem.SubItems.Add(DPResources.GetString("$pattern_type_" + item.Type));
				// The UPID in Tag is what GetSelectedRegistryItem and the Load handler read back.
				lvItem.Tag = item.UPID;
				m_PatternListView.Items.Add(lvItem);
			}
			// Selecting a row raises SelectedIndexChanged, which refreshes the grid, the
			// description and m_selectedPatternUpids.
			if ( m_PatternListView.Items.Count>0 )
				m_PatternListView.Items[0].Selected = true;
			
			m_PatternListView.EndUpdate();
		}
		
		/// <summary>
		/// Records the UPIDs of all selected rows but returns only the first row's registry item;
		/// e.g. rows tagged X and Y store "X,Y" and return the item for X.
		/// </summary>
		private IPatternRegistryItem GetSelectedRegistryItem()
		{
			ListView.SelectedListViewItemCollection items = m_PatternListView.SelectedItems;
			if(items.Count == 0)
			{
				m_selectedPatternUpids = null;
				return null;
			}
			ListViewItem item = items[0];
			string upid = (string)item.Tag;
			m_selectedPatternUpids = upid;
			for(int i=1;i<items.Count;i++)
			{
				item = items[i];
				m_selectedPatternUpids = m_selectedPatternUpids + "," + (string)item.Tag;
			}
			return PatternRegistryAccess.PatternRegistry.FindItem(upid);
		}
		
		private void SyncBtn_Click(object sender, EventArgs e)
		{
			// Synchronizes the registry, then rebuilds the list from it; any exception is traced
			// only when Tracer debugging is on at ERROR level and is otherwise swallowed.
			try
			{
				PatternRegistryAccess.PatternRegistry.Synchronize(false);
				FillPatternList();
			}
			catch ( Exception ex )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR )
					Tracer.Trace( Tracer.ERROR, ex );
			}
		}
		
		private void PatternListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			try
			{
				IPatternRegistryItem item = this.GetSelectedRegistryItem();
				// Called before the null check so the description is cleared when nothing is
				// selected; in that case the grid keeps its previous object.
				SetDescription( item );
				if(item == null)
					return;

				m_PatternPropertyGrid.SelectedObject = new ItemWrapper(item);
				
			}
			catch ( Exception ex )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR )
					Tracer.Trace( Tracer.ERROR, ex );
			}
		}
		
		private void PatternRegistryDialog_Load(object sender, System.EventArgs e)
		{
			try
			{
				// Runs after the constructor has filled the list; if no row matches, the first row
				// chosen by FillPatternList stays selected.
				if (m_oldUpid != null)
				{
					for(int i = 0;i < m_PatternListView.Items.Count; i++ )
					{
						ListViewItem listItem = m_PatternListView.Items[i];
						string upid = (string)listItem.Tag;
						if(m_oldUpid.Equals(upid))
						{
							// Clears the current selection first so only the matching row ends up
							// selected, and EnsureVisible scrolls it into view.
							m_PatternListView.SelectedItems.Clear();
							m_PatternListView.BeginUpdate(); 
							m_PatternListView.EnsureVisible(i);
							listItem.Selected = true;
							m_PatternListView.EndUpdate();
							break;
						}
					}
				}
			}
			catch ( Exception ex )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR )
					Tracer.Trace( Tracer.ERROR, ex );
			}
		}
		
		private void PatternPropertyGrid_PropertyValueChanged( object s, PropertyValueChangedEventArgs e )
		{
			
		}
		
		/// <summary>
		/// Each filter combo box handler rebuilds the list with the new conditions; failures are
		/// traced as in SyncBtn_Click.
		/// </summary>
		private void cbxCategory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				FillPatternList();
			}
			catch ( Exception ex )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR )
					Tracer.Trace( Tracer.ERROR, ex );
			}
		}
		
		private void cbxRegister_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				FillPatternList();
			}
			catch ( Exception ex )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR )
					Tracer.Trace( Tracer.ERROR, ex );
			}
		}
		
		private void cbxShapeType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				FillPatternList();
			}
			catch ( Exception ex )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR )
					Tracer.Trace( Tracer.ERROR, ex );
			}
		}
		
		private void cbxDiagram_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				FillPatternList();
			}
			catch ( Exception ex )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR )
					Tracer.Trace( Tracer.ERROR, ex );
			}
		}
		
		private void cbx_Language_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				FillPatternList();
			}
			catch ( Exception ex )
			{
				if ( Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.ERROR )
					Tracer.Trace( Tracer.ERROR, ex );
			}
		}
		
		#region Load Resources
		
		/// <summary>
		/// Overwrites texts loaded from the form resources with DPResources strings, so it must run
		/// after InitializeComponent.
		/// </summary>
		private void LoadResources()
		{
			OkBtn.Text = DPResources.GetString("$dlg_pattern_registry_ok");
			CancelBtn.Text = DPResources.GetString("$dlg_pattern_registry_cancel");
			SyncBtn.Text = DPResources.GetString("$dlg_pattern_registry_synchronize");
			
			columnPatternName.Text = DPResources.GetString("$dlg_pattern_registry_col_name");
			columnPatternType.Text = DPResources.GetString("$dlg_pattern_registry_col_type");
			label3.Text = DPResources.GetString("$dlg_pattern_registry_table");
			label2.Text = DPResources.GetString("$dlg_pattern_registry_property");
			label4.Text = DPResources.GetString("$dlg_pattern_registry_filter_diagram");
			lblShapeType.Text = DPResources.GetString("$dlg_pattern_registry_filter_container");
			lblRegister.Text = DPResources.GetString("$dlg_pattern_registry_filter_register");
			lblCategory.Text = DPResources.GetString("$dlg_pattern_registry_filter_category");
			label1.Text = DPResources.GetString("$dlg_pattern_registry_filters");
			
			this.Text = DPResources.GetString("$dlg_pattern_registry_title");
		}
		
		#endregion

		private void SetDescription(IPatternRegistryItem regItem)
		{
			// A null item yields an empty string, which takes the HTML conversion path.
			string text = (regItem == null ? "" : regItem.Description);
			this.ShortcutDescription.Clear();
			// Text that already begins with an RTF header is loaded as-is; anything else is
			// treated as HTML and converted into the box.
			if(text.StartsWith("{\\rtf1\\"))
			{
				this.ShortcutDescription.Rtf = text;
				return;
			}
			HtmlUtil.convertHtmlText2Rtf(text,this.ShortcutDescription);
		}
		
		private void ShowHelp()
		{
			// When the IDE offers no help service, the request is silently ignored.
			IOTAHelpServices helpService = ElreviaIDE.GetService(typeof(IOTAHelpServices)) as IOTAHelpServices;
			if(helpService!=null)
			{
				helpService.ShowContextHelp(15009);
			}
		}
		
		/// <summary>
		/// F1 on the dialog shows the same context help, and Handled stops the event from being
		/// passed further.
		/// </summary>
		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			ShowHelp();
			hevent.Handled = true;
		}
		
		/// <summary>
		/// Also wired to the context menu's single item, so both routes show the same help.
		/// </summary>
		private void btn_Help_Click(object sender, System.EventArgs e)
		{
			ShowHelp();
		}
	}
}
