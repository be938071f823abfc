/*
 * Shows one level of a designer configuration in a property grid, along with a checkbox that
 * blocks child levels and a red label that appears when a parent level blocks this one. The
 * constructor wraps the given configuration in a MaskedDesignerConfigTypeDescriptor scoped to the
 * category and level, binds it to the grid and preselects the first property. The checkbox writes
 * straight through to the configuration, and Save persists it. The label's visibility is refreshed
 * whenever the window receives a non-client paint message.
 */
namespace Elrevia.Together.Core.Config.UI
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Elrevia.Together.InternalAPI.Diagnostics;
    using Elrevia.Together.InternalAPI.IDEInterop;
    using Elrevia.Together.OpenAPI3.Config;
    using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

    public class DesignerConfigPropetySheetControl : System.Windows.Forms.UserControl, ISavable
    {

        #region Variables

        /// <summary>
        /// Windows message number for painting the non-client area; WndProc uses it as the trigger
        /// to refresh the disabled label.
        /// </summary>
        private const uint WM_NCPAINT = 0x0085;

        private System.Windows.Forms.PropertyGrid     m_PropertyGrid          = new System.Windows.Forms.PropertyGrid();
        private System.Windows.Forms.CheckBox         m_DisableChildsCheckBox;
        private System.Windows.Forms.Label            m_DisabledLabel;
        /// <summary>
        /// Stays null when the control is built without a configuration, which is why Save and
        /// WndProc test it first.
        /// </summary>
        private MaskedDesignerConfigTypeDescriptor    m_CurrentMaskedConfig = null;

        #endregion
        
        #region ISavable Members

        public void Save()
        {
            if (null != this.m_CurrentMaskedConfig)
                this.m_CurrentMaskedConfig.DesignerConfig.Save();
        }

        #endregion

        #region Constructors

        public DesignerConfigPropetySheetControl(IDesignerConfig DesignerConfig, string Category, string Level)
        {
            this.InitializeComponent();

            // A localized text replaces the designer default only when the lookup returns a
            // string; a null result keeps the text applied by InitializeComponent.
            string resDisableChildsCbText = ResManager.CallerResourceProvider().GetString("config.ui.disable.sublevels");
            if (null != resDisableChildsCbText)
                this.m_DisableChildsCheckBox.Text = resDisableChildsCbText;

            string resDisabledLabelText = ResManager.CallerResourceProvider().GetString("config.ui.disabled.by.parent");
            if (null != resDisabledLabelText)
                this.m_DisabledLabel.Text = resDisabledLabelText;
            
            // With no configuration the grid stays empty and the checkbox is disabled, so the user
            // cannot trigger its handler, which dereferences m_CurrentMaskedConfig.
            if (null == DesignerConfig)
            {
                this.m_DisableChildsCheckBox.Enabled = false;
                return;
            }

            // The cast requires the argument to be the concrete DesignerConfig class; any other
            // IDesignerConfig implementation throws InvalidCastException here.
            this.m_CurrentMaskedConfig = new MaskedDesignerConfigTypeDescriptor((Elrevia.Together.Core.Config.DesignerConfig) DesignerConfig, Category, Level);
            this.m_PropertyGrid.SelectedObject = this.m_CurrentMaskedConfig;

            // Mark first category item as selected
			GridItem tmpGridItem = m_PropertyGrid.SelectedGridItem;
			// Climbs from whatever item the grid selected up to the root, so the choice always
			// starts at the top; if the first top-level item is a category header, its first child
			// property is selected instead.
			while (tmpGridItem.GridItemType != GridItemType.Root)
				tmpGridItem = tmpGridItem.Parent;
			if (tmpGridItem.GridItems.Count > 0)
			{
				GridItem firstItem = tmpGridItem.GridItems[0];
				if (firstItem != null)
				{
					if (GridItemType.Category != firstItem.GridItemType)
					{
						firstItem.Select();
					}
					else
						if (firstItem.GridItems[0] != null)
						firstItem.GridItems[0].Select();
				}
			}

            // Checked is set after the grid is bound; if this changes the value, CheckedChanged
            // fires and writes the same value back to the configuration.
            this.m_DisableChildsCheckBox.Checked = this.m_CurrentMaskedConfig.DesignerConfig.IsChildrenBlocked;
        }

        #endregion

        private void DisableChildsCheckBox_CheckedChanged(object sender, System.EventArgs e)
        {
            this.m_CurrentMaskedConfig.DesignerConfig.IsChildrenBlocked = this.m_DisableChildsCheckBox.Checked;
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(DesignerConfigPropetySheetControl));
            this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.m_DisableChildsCheckBox = new System.Windows.Forms.CheckBox();
            this.m_DisabledLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_PropertyGrid
            // 
            resources.ApplyResources(this.m_PropertyGrid, "m_PropertyGrid");
            this.m_PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.m_PropertyGrid.Name = "m_PropertyGrid";
            this.m_PropertyGrid.Click += new System.EventHandler(this.m_PropertyGrid_Click);
            // 
            // m_DisableChildsCheckBox
            // 
            resources.ApplyResources(this.m_DisableChildsCheckBox, "m_DisableChildsCheckBox");
            this.m_DisableChildsCheckBox.Name = "m_DisableChildsCheckBox";
            this.m_DisableChildsCheckBox.CheckedChanged += new System.EventHandler(this.DisableChildsCheckBox_CheckedChanged);
            // 
            // m_DisabledLabel
            // 
            resources.ApplyResources(this.m_DisabledLabel, "m_DisabledLabel");
            this.m_DisabledLabel.ForeColor = System.Drawing.Color.Red;
            this.m_DisabledLabel.Name = "m_DisabledLabel";
            // 
            // DesignerConfigPropetySheetControl
            // 
            this.Controls.Add(this.m_DisabledLabel);
            this.Controls.Add(this.m_DisableChildsCheckBox);
            this.Controls.Add(this.m_PropertyGrid);
            this.Name = "DesignerConfigPropetySheetControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.b.load_resources(this);
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // On each non-client paint the label follows IsBlockedByParent; exceptions are traced
            // rather than rethrown, and base.WndProc still runs so normal painting continues.
            if (WM_NCPAINT == (long) m.Msg)
            {
                try
                {
                    if (null != this.m_CurrentMaskedConfig)
                        this.m_DisabledLabel.Visible = this.m_CurrentMaskedConfig.DesignerConfig.IsBlockedByParent;
                }
                catch (System.Exception ex)
                {
                    DebugMonitor.TraceException(this, ex);
                }
            }
            base.WndProc (ref m);
        }

        private void m_PropertyGrid_Click(object sender, System.EventArgs e)
        {
        }

    }
}
