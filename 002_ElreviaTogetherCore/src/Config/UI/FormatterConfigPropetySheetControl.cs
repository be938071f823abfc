/*
 * Shows one category and level of a designer configuration in a property grid and keeps a static
 * table of controls keyed by "Category,Level". Construction registers the control, wraps the
 * configuration in a MaskedDesignerConfigTypeDescriptor and preselects the first property.
 * ReInitialize repeats that selection and redraws the grid for code that reaches the control
 * through Instances. Save persists the configuration.
 */
namespace Elrevia.Together.Core.Config.UI
{
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using Elrevia.Together.InternalAPI.Diagnostics;
    using Elrevia.Together.InternalAPI.IDEInterop;
    using Elrevia.Together.OpenAPI3.Config;

    public class FormatterConfigPropetySheetControl : System.Windows.Forms.UserControl, ISavable
    {
        /// <summary>
        /// Gives other code in the assembly the shared table; this class never removes entries, and
        /// a later control with the same key replaces the earlier one.
        /// </summary>
        internal static Hashtable Instances
        {
            get { return FormatterConfigPropetySheetControl.instances; }
        }

        #region Variables

        private System.Windows.Forms.PropertyGrid	m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
        private MaskedDesignerConfigTypeDescriptor	m_CurrentMaskedConfig = null;
        private static Hashtable instances = new Hashtable();

        #endregion
        
        #region Constructors

        public FormatterConfigPropetySheetControl(IDesignerConfig DesignerConfig, string Category, string Level)
        {
            // Adding a char to a string yields a string, so Category "A" and Level "B" give the
            // key "A,B".
            string key = Category + ',' + Level;
            // Registration happens before InitializeComponent, so the entry exists even if the
            // rest of construction throws.
            FormatterConfigPropetySheetControl.instances[key] = this;
            this.InitializeComponent();
            // A null configuration leaves the grid empty and m_CurrentMaskedConfig null, so Save
            // later does nothing.
            if (null != DesignerConfig)
            {
                this.m_CurrentMaskedConfig = new MaskedDesignerConfigTypeDescriptor((Elrevia.Together.Core.Config.DesignerConfig) DesignerConfig, Category, Level);
                this.m_PropertyGrid.SelectedObject = this.m_CurrentMaskedConfig;

                // Mark first category item as selected
                GridItem tmpGridItem = m_PropertyGrid.SelectedGridItem;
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
            }
        }

        #endregion

        /// <summary>
        /// Any failure during reselection, such as an empty grid with no selected item, is traced
        /// through DebugMonitor and swallowed instead of reaching the caller.
        /// </summary>
        internal void ReInitialize()
        {
            try
            {
                // Mark first category item as selected
                GridItem tmpGridItem = m_PropertyGrid.SelectedGridItem;
                // Same walk as in the constructor: go up to the root, then select the first
                // property or the first child of a leading category.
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
                // Redraws the grid so it shows current values from the underlying configuration.
                this.m_PropertyGrid.Refresh();
            }
            catch (System.Exception ex)
            {
                DebugMonitor.TraceException(this, ex);
            }
        }

        #region ISavable Members

        /// <summary>
        /// Persists through the wrapped configuration; with none bound this is a no-op.
        /// </summary>
        public void Save()
        {
            if (null != this.m_CurrentMaskedConfig)
                this.m_CurrentMaskedConfig.DesignerConfig.Save();
        }

        #endregion

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Elrevia.Together.Core.Config.UI.FormatterConfigPropetySheetControl));
            this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // m_PropertyGrid
            // 
            resources.ApplyResources(this.m_PropertyGrid, "m_PropertyGrid");
            this.m_PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.m_PropertyGrid.Name = "m_PropertyGrid";
            // 
            // FormatterConfigPropetySheetControl
            // 
            this.Controls.Add(this.m_PropertyGrid);
            this.Name = "FormatterConfigPropetySheetControl";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
            ldr.b.load_resources(this);
        }

    }
}
