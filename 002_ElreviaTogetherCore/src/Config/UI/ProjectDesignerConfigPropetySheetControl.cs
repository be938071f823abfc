/*
 * Shows a project's designer configuration in a property grid for editing. The category
 * constructor gets a helper from a factory and calls ReInitialize, which asks the helper for the
 * current project. That project's config is wrapped in a masked type descriptor for the category
 * and shown in the grid. The checkbox writes the children-blocked flag into that config, the
 * chooser button reloads after a new pick, and Save persists the config. The red disabled label is
 * refreshed on non-client paint messages.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.Core.Config.UI
{
	public class ProjectDesignerConfigPropetySheetControl : System.Windows.Forms.UserControl, ISavable
	{
		
		/// <summary>
		/// Does nothing until ReInitialize has found a project; otherwise it saves the wrapped
		/// config, which holds both grid and checkbox edits.
		/// </summary>
		public void Save()
		{
			if (null != this.m_CurrentMaskedConfig)
				this.m_CurrentMaskedConfig.DesignerConfig.Save();
		}
		
		public ProjectDesignerConfigPropetySheetControl()
		{
			this.InitializeComponent();

			// Each localized string replaces the designer text only when the resource lookup
			// returns non-null.
			string DisableSubLevelsLabel = 
				ResManager.CallerResourceProvider().GetString("config.ui.disable.sublevels");
			if (null != DisableSubLevelsLabel)
			{
				this.m_DisableChildsCheckBox.Text = 
					DisableSubLevelsLabel;
			}
			
			string DisabledLabel =
				ResManager.CallerResourceProvider().GetString("config.ui.disabled.by.parent");
			if (null != DisabledLabel)
			{
				this.m_DisabledLabel.Text = DisabledLabel;
			}

			string ProjectLabel =
				ResManager.CallerResourceProvider().GetString("config.ui.project");
			if(null != ProjectLabel)
			{
				this.m_ProjectNameLabel.Text = ProjectLabel;
			}
		}

		/// <summary>
		/// The parameterless constructor runs first, so the controls exist before ReInitialize
		/// fills them.
		/// </summary>
		public ProjectDesignerConfigPropetySheetControl(System.String Category) : this()
		{			
			this.m_Category = Category;
			this.m_UIHelper = DesignerConfigContextHelperFactory.createHelper();
			
			this.ReInitialize();
		}

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProjectDesignerConfigPropetySheetControl));
			this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
			this.m_DisableChildsCheckBox = new System.Windows.Forms.CheckBox();
			this.m_ProjectNameTextBox = new System.Windows.Forms.TextBox();
			this.m_ProjectNameLabel = new System.Windows.Forms.Label();
			this.m_ChooseProjectButton = new System.Windows.Forms.Button();
			this.m_DisabledLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_PropertyGrid
			// 
			resources.ApplyResources(this.m_PropertyGrid, "m_PropertyGrid");
			this.m_PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.m_PropertyGrid.Name = "m_PropertyGrid";
			// 
			// m_DisableChildsCheckBox
			// 
			resources.ApplyResources(this.m_DisableChildsCheckBox, "m_DisableChildsCheckBox");
			this.m_DisableChildsCheckBox.Name = "m_DisableChildsCheckBox";
			this.m_DisableChildsCheckBox.CheckedChanged += new System.EventHandler(this.DisableChildsCheckBox_CheckedChanged);
			// 
			// m_ProjectNameTextBox
			// 
			resources.ApplyResources(this.m_ProjectNameTextBox, "m_ProjectNameTextBox");
			this.m_ProjectNameTextBox.Name = "m_ProjectNameTextBox";
			this.m_ProjectNameTextBox.ReadOnly = true;
			// 
			// m_ProjectNameLabel
			// 
			resources.ApplyResources(this.m_ProjectNameLabel, "m_ProjectNameLabel");
			this.m_ProjectNameLabel.Name = "m_ProjectNameLabel";
			// 
			// m_ChooseProjectButton
			// 
			resources.ApplyResources(this.m_ChooseProjectButton, "m_ChooseProjectButton");
			this.m_ChooseProjectButton.Name = "m_ChooseProjectButton";
			this.m_ChooseProjectButton.Click += new System.EventHandler(this.ChooseProjectButton_Click);
			// 
			// m_DisabledLabel
			// 
			resources.ApplyResources(this.m_DisabledLabel, "m_DisabledLabel");
			this.m_DisabledLabel.ForeColor = System.Drawing.Color.Red;
			this.m_DisabledLabel.Name = "m_DisabledLabel";
			// 
			// ProjectDesignerConfigPropetySheetControl
			// 
			this.Controls.Add(this.m_DisabledLabel);
			this.Controls.Add(this.m_ChooseProjectButton);
			this.Controls.Add(this.m_ProjectNameLabel);
			this.Controls.Add(this.m_ProjectNameTextBox);
			this.Controls.Add(this.m_DisableChildsCheckBox);
			this.Controls.Add(this.m_PropertyGrid);
			this.Name = "ProjectDesignerConfigPropetySheetControl";
			resources.ApplyResources(this, "$this");
			this.ResumeLayout(false);
			this.PerformLayout();
			ldr.b.load_resources(this);
		}

		protected void ReInitialize()
		{
			try
			{
				DesignerConfigContextInfo PrjInfo = 
					this.m_UIHelper.GetProjectInfo();
				
				// With no project, the checkbox and chooser button are disabled and the grid stays
				// empty.
				if(null == PrjInfo)
				{
					this.m_DisableChildsCheckBox.Enabled = false;
					this.m_ChooseProjectButton.Enabled = false;
				}
				else
				{
					this.m_ProjectNameTextBox.Text = PrjInfo.DisplayName;

					this.m_CurrentMaskedConfig = 
						new MaskedDesignerConfigTypeDescriptor(
							(DesignerConfig)PrjInfo.DesignerConfig, this.m_Category, 
							"Project");
					this.m_PropertyGrid.SelectedObject = 
						this.m_CurrentMaskedConfig;

					// Walks parent links up to the grid's root item, then selects its first child,
					// or that child's first property when it is a category.
					GridItem TempGridItem = this.m_PropertyGrid.SelectedGridItem;
					for (
						;
						GridItemType.Root != TempGridItem.GridItemType;
						TempGridItem = TempGridItem.Parent)
					{}
					if (0 < TempGridItem.GridItems.Count)
					{
						GridItem FirstCat = TempGridItem.GridItems[0];
						if (null != FirstCat)
						{
							if (GridItemType.Category != FirstCat.GridItemType)
								FirstCat.Select();
							else if(null != FirstCat.GridItems[0])
								FirstCat.GridItems[0].Select();
						}
					}
					
					DesignerConfig TheConfig = PrjInfo.DesignerConfig as DesignerConfig;
					// If this changes the box, CheckedChanged fires and writes the same value back
					// to the wrapped config.
					this.m_DisableChildsCheckBox.Checked = TheConfig.IsChildrenBlocked;
				}
			}
			catch(System.Exception ex)
			{
				// Any failure during loading is traced, and the control keeps whatever state it
				// had reached.
				DebugMonitor.TraceException(
					this, ex);
			}
		}

		protected void DisableChildsCheckBox_CheckedChanged(
			object sender, System.EventArgs e)
		{
			this.m_CurrentMaskedConfig.DesignerConfig.IsChildrenBlocked 
				= this.m_DisableChildsCheckBox.Checked;
		}

		protected void ChooseProjectButton_Click(object sender, System.EventArgs e)
		{
			// Reloads only when the chooser returns true.
			if(this.m_UIHelper.ShowProjectChooser())
				this.ReInitialize();
		}

		private const uint WM_NCPAINT = 133;
		protected override void WndProc(ref System.Windows.Forms.Message m)
		{
			// Non-client paints refresh the parent-blocked warning; base.WndProc runs for every
			// message regardless.
			if (WM_NCPAINT == m.Msg)
			{
				try
				{
					//do the Dsable update
					if (null != this.m_CurrentMaskedConfig)
					{
						this.m_DisabledLabel.Visible = this.m_CurrentMaskedConfig.DesignerConfig.IsBlockedByParent;
					}
				}
				catch (System.Exception ex)
				{
					DebugMonitor.TraceException(
						this, ex);
				}
			}
			base.WndProc(ref m);
		}
		
		protected CheckBox m_DisableChildsCheckBox;
		protected TextBox m_ProjectNameTextBox;
		protected Label m_ProjectNameLabel;
		protected Button m_ChooseProjectButton;
		protected PropertyGrid m_PropertyGrid;
		private Label m_DisabledLabel;
		protected System.ComponentModel.Container components;
		protected string m_Category;
		internal DesignerConfigContextHelper m_UIHelper;
		/// <summary>
		/// Stays null until ReInitialize finds a project; Save and WndProc test for this.
		/// </summary>
		internal MaskedDesignerConfigTypeDescriptor m_CurrentMaskedConfig;
	}
}
