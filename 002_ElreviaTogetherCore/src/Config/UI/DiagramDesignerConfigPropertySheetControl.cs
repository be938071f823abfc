/*
 * Hosts a property sheet page that edits the designer settings of the current diagram. Two
 * read-only boxes name the current project and diagram, and a property grid shows the diagram's
 * DesignerConfig wrapped for one category. ReInitialize pulls the current context from m_UIHelper
 * and rebuilds the grid, and the chooser buttons rerun it after a new project or diagram is
 * picked. Non-client paint messages refresh the disabled-by-parent label, and Save writes the
 * config back once one has been loaded.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using static Elrevia.Together.OpenAPI3.Resources.ResourcesAccess;

namespace Elrevia.Together.Core.Config.UI
{
    public class DiagramDesignerConfigPropertySheetControl : System.Windows.Forms.UserControl, ISavable
    {
        /// <summary>
        /// Does nothing until ReInitialize has loaded a config, so saving a page whose context
        /// lacked a project or diagram is a no-op.
        /// </summary>
        public void Save()
        {
            if (m_CurrentMaskedConfig != null)
            {
                m_CurrentMaskedConfig.DesignerConfig.Save();
            }
        }

        private const uint WM_NCPAINT = 0x0085;

        internal DiagramDesignerConfigPropertySheetControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // Each label keeps its designer text when the resource lookup returns null.
            String mColor = ResManager.CallerResourceProvider().GetString("config.ui.disabled.by.parent");
            if (null != mColor)
            {
                this.m_DisabledLabel.Text = mColor;
            }
            mColor = ResManager.CallerResourceProvider().GetString("config.ui.project");
            if (null != mColor)
            {
                this.m_ProjectNameLabel.Text = mColor;
            }
            mColor = ResManager.CallerResourceProvider().GetString("config.ui.diagram");
            if (null != mColor)
            {
                this.m_DiagramLabel.Text = mColor;
            }
  
        }

        /// <summary>
        /// m_Category and m_UIHelper must be set before ReInitialize, which reads both. The
        /// parameterless constructor only builds and localizes the controls.
        /// </summary>
        public DiagramDesignerConfigPropertySheetControl(string Category) : this()
        {
            m_Category = Category;
            m_UIHelper = DesignerConfigContextHelperFactory.createHelper();
            this.ReInitialize();
        }

        #region Windows.Forms.Designer
        private void InitializeComponent()
        {
            this.SuspendLayout();
            //
            // Diagram label
            //
            this.m_DiagramLabel = new System.Windows.Forms.Label();
            this.m_DiagramLabel.Location = new System.Drawing.Point(0, 32);
            this.m_DiagramLabel.Name = "m_DiagramLabel";
            this.m_DiagramLabel.Size = new System.Drawing.Size(96, 23);
            this.m_DiagramLabel.TabIndex = 6;
            this.m_DiagramLabel.Text = "Diagram";
            //
            // Diagram Name Text Box
            //
            this.m_DiagramNameTextBox = new System.Windows.Forms.TextBox();
            this.m_DiagramNameTextBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.m_DiagramNameTextBox.Location = new System.Drawing.Point(104, 32);
            this.m_DiagramNameTextBox.Name = "m_DiagramNameTextBox";
            this.m_DiagramNameTextBox.ReadOnly = true;
            this.m_DiagramNameTextBox.Size = new System.Drawing.Size(440, 20);
            this.m_DiagramNameTextBox.TabIndex = 7;
            this.m_DiagramNameTextBox.Text = "";
            //
            // Choose Diagram Button
            //
            this.m_ChooseDiagramButton = new System.Windows.Forms.Button();
            this.m_ChooseDiagramButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.m_ChooseDiagramButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_ChooseDiagramButton.Location = new System.Drawing.Point(552, 32);
            this.m_ChooseDiagramButton.Name = "m_ChooseDiagramButton";
            this.m_ChooseDiagramButton.Size = new System.Drawing.Size(24, 20);
            this.m_ChooseDiagramButton.TabIndex = 8;
            this.m_ChooseDiagramButton.Text = "...";
            this.m_ChooseDiagramButton.Click += new System.EventHandler(this.ChooseDiagramButton_Click);
            //
            // Property grid
            //
            this.m_PropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.m_PropertyGrid.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.m_PropertyGrid.CommandsVisibleIfAvailable = true;
            this.m_PropertyGrid.LargeButtons = false;
            this.m_PropertyGrid.LineColor = System.Drawing.SystemColors.ScrollBar;
            this.m_PropertyGrid.Location = new System.Drawing.Point(0, 72);
            this.m_PropertyGrid.Name = "m_PropertyGrid";
            this.m_PropertyGrid.Size = new System.Drawing.Size(584, 288);
            this.m_PropertyGrid.TabIndex = 9;
            this.m_PropertyGrid.Text = "PropertyGrid";
            this.m_PropertyGrid.ViewBackColor = System.Drawing.SystemColors.Window;
            this.m_PropertyGrid.ViewForeColor = System.Drawing.SystemColors.WindowText;
            //
            // Project label
            //
            this.m_ProjectNameLabel = new System.Windows.Forms.Label();
            this.m_ProjectNameLabel.Location = new System.Drawing.Point(0, 0);
            this.m_ProjectNameLabel.Name = "m_ProjectNameLabel";
            this.m_ProjectNameLabel.Size = new System.Drawing.Size(96, 23);
            this.m_ProjectNameLabel.TabIndex = 14;
            this.m_ProjectNameLabel.Text = "Project";
            //
            // Project Name Text Box
            //
            this.m_ProjectNameTextBox = new System.Windows.Forms.TextBox();
            this.m_ProjectNameTextBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.m_ProjectNameTextBox.Location = new System.Drawing.Point(104, 0);
            this.m_ProjectNameTextBox.Name = "m_ProjectNameTextBox";
            this.m_ProjectNameTextBox.ReadOnly = true;
            this.m_ProjectNameTextBox.Size = new System.Drawing.Size(440, 20);
            this.m_ProjectNameTextBox.TabIndex = 15;
            this.m_ProjectNameTextBox.Text = "";
            //
            // Choose Project Button
            //
            this.m_ChooseProjectButton = new System.Windows.Forms.Button();
            this.m_ChooseProjectButton.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.m_ChooseProjectButton.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.m_ChooseProjectButton.Location = new System.Drawing.Point(552, 0);
            this.m_ChooseProjectButton.Name = "m_ChooseProjectButton";
            this.m_ChooseProjectButton.Size = new System.Drawing.Size(24, 20);
            this.m_ChooseProjectButton.TabIndex = 16;
            this.m_ChooseProjectButton.Text = "...";
            this.m_ChooseProjectButton.Click += new System.EventHandler(this.ChooseProjectButton_Click);
            //
            // Disable Label
            //
            this.m_DisabledLabel = new System.Windows.Forms.Label();
            this.m_DisabledLabel.AutoSize = true;
            this.m_DisabledLabel.ForeColor = System.Drawing.Color.Red;
            this.m_DisabledLabel.Location = new System.Drawing.Point(0, 56);
            this.m_DisabledLabel.Name = "m_DisabledLabel";
            this.m_DisabledLabel.Size = new System.Drawing.Size(98, 16);
            this.m_DisabledLabel.TabIndex = 17;
            this.m_DisabledLabel.Text = "Disabled by parent";
            this.m_DisabledLabel.Visible = false;
            //
            // Control
            //
            this.Controls.Add(this.m_DisabledLabel);
            this.Controls.Add(this.m_ChooseProjectButton);
            this.Controls.Add(this.m_ProjectNameTextBox);
            this.Controls.Add(this.m_ProjectNameLabel);
            this.Controls.Add(this.m_PropertyGrid);
            this.Controls.Add(this.m_ChooseDiagramButton);
            this.Controls.Add(this.m_DiagramNameTextBox);
            this.Controls.Add(this.m_DiagramLabel);
            this.Name = "DiagramDesignerConfigPropertySheetControl";
            this.Size = new System.Drawing.Size(584, 360);
            this.ResumeLayout(false);

            ldr.b.load_resources(this);
        }

        #endregion Windows.Forms.Designer

        protected void ReInitialize()
        {
            try
            {
                DesignerConfigContextInfo projectInfo = m_UIHelper.GetProjectInfo();
                DesignerConfigContextInfo diagramInfo = m_UIHelper.GetDiagramInfo();

                // Both contexts are needed to fill the page. If either is missing, the chooser
                // buttons are disabled and the grid keeps whatever it showed before.
                if (projectInfo != null && diagramInfo != null)
                {
                    this.m_ProjectNameTextBox.Text = projectInfo.DisplayName;
                    this.m_DiagramNameTextBox.Text = diagramInfo.DisplayName;
                    // The descriptor wraps the diagram's config with m_Category and "Diagram". It
                    // is stored so Save and WndProc can reach the underlying DesignerConfig.
                    this.m_CurrentMaskedConfig = new MaskedDesignerConfigTypeDescriptor((DesignerConfig)diagramInfo.DesignerConfig, m_Category, "Diagram");
                    this.m_PropertyGrid.SelectedObject = this.m_CurrentMaskedConfig;

                    // Walks up from the current selection to the root so the first top-level item
                    // can be selected. When that item is a category heading, its first property is
                    // selected instead.
                    GridItem rootGridItem = this.m_PropertyGrid.SelectedGridItem;
                    while (System.Windows.Forms.GridItemType.Root != rootGridItem.GridItemType)
                    {
                        rootGridItem = rootGridItem.Parent;
                    }
                    if (0 < rootGridItem.GridItems.Count)
                    {
                        GridItem firstChild = rootGridItem.GridItems[0];
                        if (null != firstChild)
                        {
                            if (System.Windows.Forms.GridItemType.Category != firstChild.GridItemType)
                            {
                                firstChild.Select();
                            }
                            else
                            {
                                if (null != firstChild.GridItems[0])
                                {
                                    firstChild.GridItems[0].Select();
                                }
                            }
                        }
                    }

                    //Invoke a manual attribute repainting
                    this.m_PropertyGrid.Refresh();
                }
                else
                {
                    //Disable
                    this.m_ChooseProjectButton.Enabled = false;
                    this.m_ChooseDiagramButton.Enabled = false;
                }
            }
            catch (System.Exception e)
            {
                // Failures while reading the context or building the grid are traced and
                // swallowed, which can leave the page partly filled.
                DebugMonitor.TraceException(this, e);
            }
        }

        private void ChooseDiagramButton_Click(object sender, System.EventArgs e)
        {
            // Rebuilds only when the helper's chooser returns true; otherwise the page stays as it
            // was.
            if (this.m_UIHelper.ShowDiagramChooser())
            {
                ReInitialize();
            }
        }

        private void ChooseProjectButton_Click(object sender, System.EventArgs e)
        {
            if (this.m_UIHelper.ShowProjectChooser())
            {
                ReInitialize();
            }
        }

        protected override void WndProc(ref Message m)
        {
            // On each non-client paint, the disabled label is synced with IsBlockedByParent and
            // the grid is redrawn, so both track the config's current state. Base handling runs
            // for every message, including this one.
            if (WM_NCPAINT == m.Msg)
            {
                try
                {
                    //Label status refresh - needed for the V repainting problems on the Diag property page
                    if (m_CurrentMaskedConfig != null)
                    {
                        this.m_DisabledLabel.Visible = m_CurrentMaskedConfig.DesignerConfig.IsBlockedByParent;
                        this.m_PropertyGrid.Refresh();
                    }
                }
                catch(Exception e)
                {
                    DebugMonitor.TraceException(this, e);
                }
                
            }
            base.WndProc(ref m);
        }

        /// <summary>
        /// Category passed to the descriptor; it is set once by the public constructor.
        /// </summary>
        protected string m_Category;
        internal DesignerConfigContextHelper m_UIHelper;
        /// <summary>
        /// Null until ReInitialize finds both contexts; Save and WndProc check for null before
        /// using it.
        /// </summary>
        internal MaskedDesignerConfigTypeDescriptor m_CurrentMaskedConfig;
        private System.Windows.Forms.Label m_DiagramLabel;
        private System.Windows.Forms.TextBox m_DiagramNameTextBox;
        private System.Windows.Forms.PropertyGrid m_PropertyGrid;
        private System.Windows.Forms.Label m_ProjectNameLabel;
        private System.Windows.Forms.TextBox m_ProjectNameTextBox;
        private System.Windows.Forms.Button m_ChooseProjectButton;
        private System.Windows.Forms.Label m_DisabledLabel;
        private System.Windows.Forms.Button m_ChooseDiagramButton;
    }
}
