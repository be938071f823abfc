/*
 * Runs a modal dialog that applies one registered design pattern to the model element selected in
 * the IDE. The constructor finds the selected entity and any class diagram, shows the pattern
 * description, then creates and prepares the pattern and embeds the settings control the pattern
 * supplies. The pattern is created once and cached in m_objCurrentPattern, with the selected
 * element and diagram IDs passed in as "$container" and "$class_diagram". When the dialog closes
 * with OK, the pattern is checked and applied. If that fails, the close is cancelled and the
 * errors the pattern reports are written into the errors tab.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Resources;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.DesignPatterns;

namespace Elrevia.Together.DesignPatterns.UI
{
	public class PatternActionWizard : System.Windows.Forms.Form
	{
		internal PatternActionWizard(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternRegistryItem item, Elrevia.Together.OpenAPI3.Actions.IActionContext objContext)
		{
			m_Item = item;

			//
			// Required for Windows Form Designer support
			//

			Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale(); 
			InitializeComponent();
			
			// The loaders after this line read designer-created controls, so InitializeComponent
			// must run first.
			LoadResources();
			// This must come before LoadPatternUIControl, because GetSelectedPattern only creates
			// a pattern once m_objSelectedElement is known. Without it the pattern stays null and
			// OK stays disabled.
			FindSelectedElement(objContext);
			SetDescription();
			LoadPatternUIControl();
		}

		private void FindSelectedElement(Elrevia.Together.OpenAPI3.Actions.IActionContext objContext)
		{
			m_objSelectedElement = null;
			// A Reference is resolved to its target entity. Any other subject leaves the selection
			// null, and no pattern is then created.
			if (objContext.Subject is Entity)
			{
				m_objSelectedElement = objContext.Subject as Entity;
			}
			else if (objContext.Subject is Elrevia.Together.OpenAPI3.Model.Elements.Reference)
			{
				m_objSelectedElement = (objContext.Subject as Elrevia.Together.OpenAPI3.Model.Elements.Reference).getEntity();
			}

			if (objContext.Diagram != null)
			{
				string sRegClass = objContext.DiagramRegistrationClass;
				// A diagram is kept only if its registration class marks it as a class diagram, so
				// other diagram kinds never reach "$class_diagram".
				if (Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsClassDiagram(sRegClass))
				{					
					m_objDiagram = objContext.Diagram;
				}
			}

			Entity objProject = ModelSearchHelper.FindParentByMetaclass(m_objSelectedElement, "Project", true);
			if (objProject != null)
			{
				// m_sLanguage keeps its initial "" when no Project ancestor is found.
				m_sLanguage = objProject.getPropertyValue("$language");
			}
		}

		private void PatternWizard_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancel, or any result other than OK, closes the dialog without applying anything.
			if (DialogResult != DialogResult.OK)
			{								
				return;
			}

			IPattern objPattern = GetSelectedPattern();
			bool bResult = false;
			if (objPattern != null && m_objSelectedElement != null)
			{
				if (!objPattern.CanApply())
				{
					if (Tracer.Debug && Tracer.MIN_LEVEL >= Tracer.INFO)
					{
						Tracer.Trace(Tracer.INFO, "<<Aplay", "Pattern cannot be applied.");
					}
				}                
				else
				{
					// This is set before Apply runs, so OK is disabled even when Apply returns
					// false.
					isDoApply = true;
					bResult = objPattern.Apply();
				}
			}

			// This shows whatever the pattern left in "$out_errors" after CanApply or Apply. When
			// no pattern exists, there is nothing to report, but the close is still cancelled.
			if (!bResult && objPattern != null)
			{
				SetErrorsInfo(objPattern);
			}

			if (isDoApply)
			{
				BtnOk.Enabled = false;
			}
			// A failed or skipped apply keeps the dialog open so the user can read the errors tab.
			e.Cancel = !bResult;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(PatternActionWizard));
			this.BkgrPanel = new System.Windows.Forms.Panel();
			this.pnlPatternProperties = new System.Windows.Forms.Panel();
			this.horizSplitter = new System.Windows.Forms.Splitter();
			this.DescrPanel = new System.Windows.Forms.Panel();
			this.tabctrlInfo = new System.Windows.Forms.TabControl();
			this.tabpageDescription = new System.Windows.Forms.TabPage();
			this.rtbxDescription = new System.Windows.Forms.RichTextBox();
			this.tabpageErrors = new System.Windows.Forms.TabPage();
			this.rtbxErrors = new System.Windows.Forms.RichTextBox();
			this.PnlBottom = new System.Windows.Forms.Panel();
			this.BtnCancel = new System.Windows.Forms.Button();
			this.BtnOk = new System.Windows.Forms.Button();
			this.divider = new System.Windows.Forms.GroupBox();
			this.BkgrPanel.SuspendLayout();
			this.DescrPanel.SuspendLayout();
			this.tabctrlInfo.SuspendLayout();
			this.tabpageDescription.SuspendLayout();
			this.tabpageErrors.SuspendLayout();
			this.PnlBottom.SuspendLayout();
			this.SuspendLayout();
			// 
			// BkgrPanel
			// 
			this.BkgrPanel.AccessibleDescription = resources.GetString("BkgrPanel.AccessibleDescription");
			this.BkgrPanel.AccessibleName = resources.GetString("BkgrPanel.AccessibleName");
			this.BkgrPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BkgrPanel.Anchor")));
			this.BkgrPanel.AutoScroll = ((bool)(resources.GetObject("BkgrPanel.AutoScroll")));
			this.BkgrPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("BkgrPanel.AutoScrollMargin")));
			this.BkgrPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("BkgrPanel.AutoScrollMinSize")));
			this.BkgrPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BkgrPanel.BackgroundImage")));
			this.BkgrPanel.Controls.Add(this.pnlPatternProperties);
			this.BkgrPanel.Controls.Add(this.horizSplitter);
			this.BkgrPanel.Controls.Add(this.DescrPanel);
			this.BkgrPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BkgrPanel.Dock")));
			this.BkgrPanel.DockPadding.Bottom = 11;
			this.BkgrPanel.Enabled = ((bool)(resources.GetObject("BkgrPanel.Enabled")));
			this.BkgrPanel.Font = ((System.Drawing.Font)(resources.GetObject("BkgrPanel.Font")));
			this.BkgrPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BkgrPanel.ImeMode")));
			this.BkgrPanel.Location = ((System.Drawing.Point)(resources.GetObject("BkgrPanel.Location")));
			this.BkgrPanel.Name = "BkgrPanel";
			this.BkgrPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BkgrPanel.RightToLeft")));
			this.BkgrPanel.Size = ((System.Drawing.Size)(resources.GetObject("BkgrPanel.Size")));
			this.BkgrPanel.TabIndex = ((int)(resources.GetObject("BkgrPanel.TabIndex")));
			this.BkgrPanel.Text = resources.GetString("BkgrPanel.Text");
			this.BkgrPanel.Visible = ((bool)(resources.GetObject("BkgrPanel.Visible")));
			// 
			// pnlPatternProperties
			// 
			this.pnlPatternProperties.AccessibleDescription = resources.GetString("pnlPatternProperties.AccessibleDescription");
			this.pnlPatternProperties.AccessibleName = resources.GetString("pnlPatternProperties.AccessibleName");
			this.pnlPatternProperties.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pnlPatternProperties.Anchor")));
			this.pnlPatternProperties.AutoScroll = ((bool)(resources.GetObject("pnlPatternProperties.AutoScroll")));
			this.pnlPatternProperties.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("pnlPatternProperties.AutoScrollMargin")));
			this.pnlPatternProperties.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("pnlPatternProperties.AutoScrollMinSize")));
			this.pnlPatternProperties.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlPatternProperties.BackgroundImage")));
			this.pnlPatternProperties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pnlPatternProperties.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pnlPatternProperties.Dock")));
			this.pnlPatternProperties.Enabled = ((bool)(resources.GetObject("pnlPatternProperties.Enabled")));
			this.pnlPatternProperties.Font = ((System.Drawing.Font)(resources.GetObject("pnlPatternProperties.Font")));
			this.pnlPatternProperties.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pnlPatternProperties.ImeMode")));
			this.pnlPatternProperties.Location = ((System.Drawing.Point)(resources.GetObject("pnlPatternProperties.Location")));
			this.pnlPatternProperties.Name = "pnlPatternProperties";
			this.pnlPatternProperties.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pnlPatternProperties.RightToLeft")));
			this.pnlPatternProperties.Size = ((System.Drawing.Size)(resources.GetObject("pnlPatternProperties.Size")));
			this.pnlPatternProperties.TabIndex = ((int)(resources.GetObject("pnlPatternProperties.TabIndex")));
			this.pnlPatternProperties.Text = resources.GetString("pnlPatternProperties.Text");
			this.pnlPatternProperties.Visible = ((bool)(resources.GetObject("pnlPatternProperties.Visible")));
			// 
			// horizSplitter
			// 
			this.horizSplitter.AccessibleDescription = resources.GetString("horizSplitter.AccessibleDescription");
			this.horizSplitter.AccessibleName = resources.GetString("horizSplitter.AccessibleName");
			this.horizSplitter.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("horizSplitter.Anchor")));
			this.horizSplitter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("horizSplitter.BackgroundImage")));
			this.horizSplitter.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("horizSplitter.Dock")));
			this.horizSplitter.Enabled = ((bool)(resources.GetObject("horizSplitter.Enabled")));
			this.horizSplitter.Font = ((System.Drawing.Font)(resources.GetObject("horizSplitter.Font")));
			this.horizSplitter.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("horizSplitter.ImeMode")));
			this.horizSplitter.Location = ((System.Drawing.Point)(resources.GetObject("horizSplitter.Location")));
			this.horizSplitter.MinExtra = ((int)(resources.GetObject("horizSplitter.MinExtra")));
			this.horizSplitter.MinSize = ((int)(resources.GetObject("horizSplitter.MinSize")));
			this.horizSplitter.Name = "horizSplitter";
			this.horizSplitter.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("horizSplitter.RightToLeft")));
			this.horizSplitter.Size = ((System.Drawing.Size)(resources.GetObject("horizSplitter.Size")));
			this.horizSplitter.TabIndex = ((int)(resources.GetObject("horizSplitter.TabIndex")));
			this.horizSplitter.TabStop = false;
			this.horizSplitter.Visible = ((bool)(resources.GetObject("horizSplitter.Visible")));
			// 
			// DescrPanel
			// 
			this.DescrPanel.AccessibleDescription = resources.GetString("DescrPanel.AccessibleDescription");
			this.DescrPanel.AccessibleName = resources.GetString("DescrPanel.AccessibleName");
			this.DescrPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("DescrPanel.Anchor")));
			this.DescrPanel.AutoScroll = ((bool)(resources.GetObject("DescrPanel.AutoScroll")));
			this.DescrPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("DescrPanel.AutoScrollMargin")));
			this.DescrPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("DescrPanel.AutoScrollMinSize")));
			this.DescrPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("DescrPanel.BackgroundImage")));
			this.DescrPanel.Controls.Add(this.tabctrlInfo);
			this.DescrPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("DescrPanel.Dock")));
			this.DescrPanel.Enabled = ((bool)(resources.GetObject("DescrPanel.Enabled")));
			this.DescrPanel.Font = ((System.Drawing.Font)(resources.GetObject("DescrPanel.Font")));
			this.DescrPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("DescrPanel.ImeMode")));
			this.DescrPanel.Location = ((System.Drawing.Point)(resources.GetObject("DescrPanel.Location")));
			this.DescrPanel.Name = "DescrPanel";
			this.DescrPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("DescrPanel.RightToLeft")));
			this.DescrPanel.Size = ((System.Drawing.Size)(resources.GetObject("DescrPanel.Size")));
			this.DescrPanel.TabIndex = ((int)(resources.GetObject("DescrPanel.TabIndex")));
			this.DescrPanel.Text = resources.GetString("DescrPanel.Text");
			this.DescrPanel.Visible = ((bool)(resources.GetObject("DescrPanel.Visible")));
			// 
			// tabctrlInfo
			// 
			this.tabctrlInfo.AccessibleDescription = resources.GetString("tabctrlInfo.AccessibleDescription");
			this.tabctrlInfo.AccessibleName = resources.GetString("tabctrlInfo.AccessibleName");
			this.tabctrlInfo.Alignment = ((System.Windows.Forms.TabAlignment)(resources.GetObject("tabctrlInfo.Alignment")));
			this.tabctrlInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabctrlInfo.Anchor")));
			this.tabctrlInfo.Appearance = ((System.Windows.Forms.TabAppearance)(resources.GetObject("tabctrlInfo.Appearance")));
			this.tabctrlInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabctrlInfo.BackgroundImage")));
			this.tabctrlInfo.Controls.Add(this.tabpageDescription);
			this.tabctrlInfo.Controls.Add(this.tabpageErrors);
			this.tabctrlInfo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabctrlInfo.Dock")));
			this.tabctrlInfo.Enabled = ((bool)(resources.GetObject("tabctrlInfo.Enabled")));
			this.tabctrlInfo.Font = ((System.Drawing.Font)(resources.GetObject("tabctrlInfo.Font")));
			this.tabctrlInfo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabctrlInfo.ImeMode")));
			this.tabctrlInfo.ItemSize = ((System.Drawing.Size)(resources.GetObject("tabctrlInfo.ItemSize")));
			this.tabctrlInfo.Location = ((System.Drawing.Point)(resources.GetObject("tabctrlInfo.Location")));
			this.tabctrlInfo.Name = "tabctrlInfo";
			this.tabctrlInfo.Padding = ((System.Drawing.Point)(resources.GetObject("tabctrlInfo.Padding")));
			this.tabctrlInfo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabctrlInfo.RightToLeft")));
			this.tabctrlInfo.SelectedIndex = 0;
			this.tabctrlInfo.ShowToolTips = ((bool)(resources.GetObject("tabctrlInfo.ShowToolTips")));
			this.tabctrlInfo.Size = ((System.Drawing.Size)(resources.GetObject("tabctrlInfo.Size")));
			this.tabctrlInfo.TabIndex = ((int)(resources.GetObject("tabctrlInfo.TabIndex")));
			this.tabctrlInfo.Text = resources.GetString("tabctrlInfo.Text");
			this.tabctrlInfo.Visible = ((bool)(resources.GetObject("tabctrlInfo.Visible")));
			// 
			// tabpageDescription
			// 
			this.tabpageDescription.AccessibleDescription = resources.GetString("tabpageDescription.AccessibleDescription");
			this.tabpageDescription.AccessibleName = resources.GetString("tabpageDescription.AccessibleName");
			this.tabpageDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabpageDescription.Anchor")));
			this.tabpageDescription.AutoScroll = ((bool)(resources.GetObject("tabpageDescription.AutoScroll")));
			this.tabpageDescription.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabpageDescription.AutoScrollMargin")));
			this.tabpageDescription.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabpageDescription.AutoScrollMinSize")));
			this.tabpageDescription.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabpageDescription.BackgroundImage")));
			this.tabpageDescription.Controls.Add(this.rtbxDescription);
			this.tabpageDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabpageDescription.Dock")));
			this.tabpageDescription.Enabled = ((bool)(resources.GetObject("tabpageDescription.Enabled")));
			this.tabpageDescription.Font = ((System.Drawing.Font)(resources.GetObject("tabpageDescription.Font")));
			this.tabpageDescription.ImageIndex = ((int)(resources.GetObject("tabpageDescription.ImageIndex")));
			this.tabpageDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabpageDescription.ImeMode")));
			this.tabpageDescription.Location = ((System.Drawing.Point)(resources.GetObject("tabpageDescription.Location")));
			this.tabpageDescription.Name = "tabpageDescription";
			this.tabpageDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabpageDescription.RightToLeft")));
			this.tabpageDescription.Size = ((System.Drawing.Size)(resources.GetObject("tabpageDescription.Size")));
			this.tabpageDescription.TabIndex = ((int)(resources.GetObject("tabpageDescription.TabIndex")));
			this.tabpageDescription.Text = resources.GetString("tabpageDescription.Text");
			this.tabpageDescription.ToolTipText = resources.GetString("tabpageDescription.ToolTipText");
			this.tabpageDescription.Visible = ((bool)(resources.GetObject("tabpageDescription.Visible")));
			// 
			// rtbxDescription
			// 
			this.rtbxDescription.AccessibleDescription = resources.GetString("rtbxDescription.AccessibleDescription");
			this.rtbxDescription.AccessibleName = resources.GetString("rtbxDescription.AccessibleName");
			this.rtbxDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rtbxDescription.Anchor")));
			this.rtbxDescription.AutoSize = ((bool)(resources.GetObject("rtbxDescription.AutoSize")));
			this.rtbxDescription.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rtbxDescription.BackgroundImage")));
			this.rtbxDescription.BulletIndent = ((int)(resources.GetObject("rtbxDescription.BulletIndent")));
			this.rtbxDescription.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rtbxDescription.Dock")));
			this.rtbxDescription.Enabled = ((bool)(resources.GetObject("rtbxDescription.Enabled")));
			this.rtbxDescription.Font = ((System.Drawing.Font)(resources.GetObject("rtbxDescription.Font")));
			this.rtbxDescription.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rtbxDescription.ImeMode")));
			this.rtbxDescription.Location = ((System.Drawing.Point)(resources.GetObject("rtbxDescription.Location")));
			this.rtbxDescription.MaxLength = ((int)(resources.GetObject("rtbxDescription.MaxLength")));
			this.rtbxDescription.Multiline = ((bool)(resources.GetObject("rtbxDescription.Multiline")));
			this.rtbxDescription.Name = "rtbxDescription";
			this.rtbxDescription.RightMargin = ((int)(resources.GetObject("rtbxDescription.RightMargin")));
			this.rtbxDescription.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rtbxDescription.RightToLeft")));
			this.rtbxDescription.ScrollBars = ((System.Windows.Forms.RichTextBoxScrollBars)(resources.GetObject("rtbxDescription.ScrollBars")));
			this.rtbxDescription.Size = ((System.Drawing.Size)(resources.GetObject("rtbxDescription.Size")));
			this.rtbxDescription.TabIndex = ((int)(resources.GetObject("rtbxDescription.TabIndex")));
			this.rtbxDescription.Text = resources.GetString("rtbxDescription.Text");
			this.rtbxDescription.Visible = ((bool)(resources.GetObject("rtbxDescription.Visible")));
			this.rtbxDescription.WordWrap = ((bool)(resources.GetObject("rtbxDescription.WordWrap")));
			this.rtbxDescription.ZoomFactor = ((float)(resources.GetObject("rtbxDescription.ZoomFactor")));
			// 
			// tabpageErrors
			// 
			this.tabpageErrors.AccessibleDescription = resources.GetString("tabpageErrors.AccessibleDescription");
			this.tabpageErrors.AccessibleName = resources.GetString("tabpageErrors.AccessibleName");
			this.tabpageErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabpageErrors.Anchor")));
			this.tabpageErrors.AutoScroll = ((bool)(resources.GetObject("tabpageErrors.AutoScroll")));
			this.tabpageErrors.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabpageErrors.AutoScrollMargin")));
			this.tabpageErrors.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabpageErrors.AutoScrollMinSize")));
			this.tabpageErrors.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabpageErrors.BackgroundImage")));
			this.tabpageErrors.Controls.Add(this.rtbxErrors);
			this.tabpageErrors.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabpageErrors.Dock")));
			this.tabpageErrors.Enabled = ((bool)(resources.GetObject("tabpageErrors.Enabled")));
			this.tabpageErrors.Font = ((System.Drawing.Font)(resources.GetObject("tabpageErrors.Font")));
			this.tabpageErrors.ImageIndex = ((int)(resources.GetObject("tabpageErrors.ImageIndex")));
			this.tabpageErrors.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabpageErrors.ImeMode")));
			this.tabpageErrors.Location = ((System.Drawing.Point)(resources.GetObject("tabpageErrors.Location")));
			this.tabpageErrors.Name = "tabpageErrors";
			this.tabpageErrors.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabpageErrors.RightToLeft")));
			this.tabpageErrors.Size = ((System.Drawing.Size)(resources.GetObject("tabpageErrors.Size")));
			this.tabpageErrors.TabIndex = ((int)(resources.GetObject("tabpageErrors.TabIndex")));
			this.tabpageErrors.Text = resources.GetString("tabpageErrors.Text");
			this.tabpageErrors.ToolTipText = resources.GetString("tabpageErrors.ToolTipText");
			this.tabpageErrors.Visible = ((bool)(resources.GetObject("tabpageErrors.Visible")));
			// 
			// rtbxErrors
			// 
			this.rtbxErrors.AccessibleDescription = resources.GetString("rtbxErrors.AccessibleDescription");
			this.rtbxErrors.AccessibleName = resources.GetString("rtbxErrors.AccessibleName");
			this.rtbxErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rtbxErrors.Anchor")));
			this.rtbxErrors.AutoSize = ((bool)(resources.GetObject("rtbxErrors.AutoSize")));
			this.rtbxErrors.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rtbxErrors.BackgroundImage")));
			this.rtbxErrors.BulletIndent = ((int)(resources.GetObject("rtbxErrors.BulletIndent")));
			this.rtbxErrors.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rtbxErrors.Dock")));
			this.rtbxErrors.Enabled = ((bool)(resources.GetObject("rtbxErrors.Enabled")));
			this.rtbxErrors.Font = ((System.Drawing.Font)(resources.GetObject("rtbxErrors.Font")));
			this.rtbxErrors.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rtbxErrors.ImeMode")));
			this.rtbxErrors.Location = ((System.Drawing.Point)(resources.GetObject("rtbxErrors.Location")));
			this.rtbxErrors.MaxLength = ((int)(resources.GetObject("rtbxErrors.MaxLength")));
			this.rtbxErrors.Multiline = ((bool)(resources.GetObject("rtbxErrors.Multiline")));
			this.rtbxErrors.Name = "rtbxErrors";
			this.rtbxErrors.ReadOnly = true;
			this.rtbxErrors.RightMargin = ((int)(resources.GetObject("rtbxErrors.RightMargin")));
			this.rtbxErrors.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rtbxErrors.RightToLeft")));
			this.rtbxErrors.ScrollBars = ((System.Windows.Forms.RichTextBoxScrollBars)(resources.GetObject("rtbxErrors.ScrollBars")));
			this.rtbxErrors.Size = ((System.Drawing.Size)(resources.GetObject("rtbxErrors.Size")));
			this.rtbxErrors.TabIndex = ((int)(resources.GetObject("rtbxErrors.TabIndex")));
			this.rtbxErrors.Text = resources.GetString("rtbxErrors.Text");
			this.rtbxErrors.Visible = ((bool)(resources.GetObject("rtbxErrors.Visible")));
			this.rtbxErrors.WordWrap = ((bool)(resources.GetObject("rtbxErrors.WordWrap")));
			this.rtbxErrors.ZoomFactor = ((float)(resources.GetObject("rtbxErrors.ZoomFactor")));
			// 
			// PnlBottom
			// 
			this.PnlBottom.AccessibleDescription = resources.GetString("PnlBottom.AccessibleDescription");
			this.PnlBottom.AccessibleName = resources.GetString("PnlBottom.AccessibleName");
			this.PnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("PnlBottom.Anchor")));
			this.PnlBottom.AutoScroll = ((bool)(resources.GetObject("PnlBottom.AutoScroll")));
			this.PnlBottom.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("PnlBottom.AutoScrollMargin")));
			this.PnlBottom.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("PnlBottom.AutoScrollMinSize")));
			this.PnlBottom.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PnlBottom.BackgroundImage")));
			this.PnlBottom.Controls.Add(this.BtnCancel);
			this.PnlBottom.Controls.Add(this.BtnOk);
			this.PnlBottom.Controls.Add(this.divider);
			this.PnlBottom.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("PnlBottom.Dock")));
			this.PnlBottom.Enabled = ((bool)(resources.GetObject("PnlBottom.Enabled")));
			this.PnlBottom.Font = ((System.Drawing.Font)(resources.GetObject("PnlBottom.Font")));
			this.PnlBottom.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("PnlBottom.ImeMode")));
			this.PnlBottom.Location = ((System.Drawing.Point)(resources.GetObject("PnlBottom.Location")));
			this.PnlBottom.Name = "PnlBottom";
			this.PnlBottom.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("PnlBottom.RightToLeft")));
			this.PnlBottom.Size = ((System.Drawing.Size)(resources.GetObject("PnlBottom.Size")));
			this.PnlBottom.TabIndex = ((int)(resources.GetObject("PnlBottom.TabIndex")));
			this.PnlBottom.Text = resources.GetString("PnlBottom.Text");
			this.PnlBottom.Visible = ((bool)(resources.GetObject("PnlBottom.Visible")));
			// 
			// BtnCancel
			// 
			this.BtnCancel.AccessibleDescription = resources.GetString("BtnCancel.AccessibleDescription");
			this.BtnCancel.AccessibleName = resources.GetString("BtnCancel.AccessibleName");
			this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnCancel.Anchor")));
			this.BtnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnCancel.BackgroundImage")));
			this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.BtnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnCancel.Dock")));
			this.BtnCancel.Enabled = ((bool)(resources.GetObject("BtnCancel.Enabled")));
			this.BtnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnCancel.FlatStyle")));
			this.BtnCancel.Font = ((System.Drawing.Font)(resources.GetObject("BtnCancel.Font")));
			this.BtnCancel.Image = ((System.Drawing.Image)(resources.GetObject("BtnCancel.Image")));
			this.BtnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnCancel.ImageAlign")));
			this.BtnCancel.ImageIndex = ((int)(resources.GetObject("BtnCancel.ImageIndex")));
			this.BtnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnCancel.ImeMode")));
			this.BtnCancel.Location = ((System.Drawing.Point)(resources.GetObject("BtnCancel.Location")));
			this.BtnCancel.Name = "BtnCancel";
			this.BtnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnCancel.RightToLeft")));
			this.BtnCancel.Size = ((System.Drawing.Size)(resources.GetObject("BtnCancel.Size")));
			this.BtnCancel.TabIndex = ((int)(resources.GetObject("BtnCancel.TabIndex")));
			this.BtnCancel.Text = resources.GetString("BtnCancel.Text");
			this.BtnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnCancel.TextAlign")));
			this.BtnCancel.Visible = ((bool)(resources.GetObject("BtnCancel.Visible")));
			// 
			// BtnOk
			// 
			this.BtnOk.AccessibleDescription = resources.GetString("BtnOk.AccessibleDescription");
			this.BtnOk.AccessibleName = resources.GetString("BtnOk.AccessibleName");
			this.BtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("BtnOk.Anchor")));
			this.BtnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnOk.BackgroundImage")));
			this.BtnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.BtnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("BtnOk.Dock")));
			this.BtnOk.Enabled = ((bool)(resources.GetObject("BtnOk.Enabled")));
			this.BtnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("BtnOk.FlatStyle")));
			this.BtnOk.Font = ((System.Drawing.Font)(resources.GetObject("BtnOk.Font")));
			this.BtnOk.Image = ((System.Drawing.Image)(resources.GetObject("BtnOk.Image")));
			this.BtnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnOk.ImageAlign")));
			this.BtnOk.ImageIndex = ((int)(resources.GetObject("BtnOk.ImageIndex")));
			this.BtnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("BtnOk.ImeMode")));
			this.BtnOk.Location = ((System.Drawing.Point)(resources.GetObject("BtnOk.Location")));
			this.BtnOk.Name = "BtnOk";
			this.BtnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("BtnOk.RightToLeft")));
			this.BtnOk.Size = ((System.Drawing.Size)(resources.GetObject("BtnOk.Size")));
			this.BtnOk.TabIndex = ((int)(resources.GetObject("BtnOk.TabIndex")));
			this.BtnOk.Text = resources.GetString("BtnOk.Text");
			this.BtnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("BtnOk.TextAlign")));
			this.BtnOk.Visible = ((bool)(resources.GetObject("BtnOk.Visible")));
			// 
			// divider
			// 
			this.divider.AccessibleDescription = resources.GetString("divider.AccessibleDescription");
			this.divider.AccessibleName = resources.GetString("divider.AccessibleName");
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
			// PatternActionWizard
			// 
			this.AcceptButton = this.BtnOk;
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.CancelButton = this.BtnCancel;
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.PnlBottom);
			this.Controls.Add(this.BkgrPanel);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximizeBox = false;
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.MinimizeBox = false;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "PatternActionWizard";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Closing += new System.ComponentModel.CancelEventHandler(this.PatternWizard_Closing);
			this.BkgrPanel.ResumeLayout(false);
			this.DescrPanel.ResumeLayout(false);
			this.tabctrlInfo.ResumeLayout(false);
			this.tabpageDescription.ResumeLayout(false);
			this.tabpageErrors.ResumeLayout(false);
			this.PnlBottom.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region custom code
		private void LoadPatternUIControl()
		{
			this.isDoApply = false;
			pnlPatternProperties.Controls.Clear();
			IPattern objPattern = GetSelectedPattern();
			if (objPattern != null)
			{
				// Prepare runs before "$ui" is read, so the pattern can build its settings control
				// and report preparation errors.
				objPattern.Prepare();

				Control objCtrl = objPattern.GetProperties()["$ui"] as Control;
				if (objCtrl != null)
				{					
					objCtrl.Dock = DockStyle.Fill;
					pnlPatternProperties.Controls.Add(objCtrl);
					pnlPatternProperties.Invalidate();
				}				

				SetErrorsInfo(objPattern);
			}

			// OK is enabled only when a pattern exists and SetErrorsInfo found no preparation
			// errors.
			BtnOk.Enabled = (m_objCurrentPattern != null && !m_bHasErrors);
		}

		private void SetDescription()
		{
			rtbxDescription.Clear();
			// Text that starts with an RTF header is loaded as RTF directly. Anything else is
			// treated as HTML and converted.
			if (m_Item.Description.StartsWith("{\\rtf1\\"))
			{
				rtbxDescription.Rtf = m_Item.Description;
			}
			else
			{
				Elrevia.Together.DesignPatterns.Model.Utils.HtmlUtil.convertHtmlText2Rtf(m_Item.Description, rtbxDescription); 							
			}

			tabctrlInfo.SelectedTab = tabpageDescription;
		}

		private IPattern GetSelectedPattern()
		{
			// The pattern is created only on the first call that has a selected element. Later
			// calls return the same instance, so its properties are set only once.
			if (m_objCurrentPattern == null && m_objSelectedElement != null)
			{
				m_objCurrentPattern = PatternManagerAccess.Manager.GetPattern(m_Item.UPID);
				m_objCurrentPattern.GetProperties()["$container"] = m_objSelectedElement.getUniqueName().getID();
				if (m_objDiagram != null)
				{
					string sRegClass = m_objDiagram.getPropertyValue("$registrationClass");
					if (Elrevia.Together.DesignPatterns.Core.Code.SourceMetaclasses.IsClassDiagram(sRegClass))
					{
						m_objCurrentPattern.GetProperties()["$class_diagram"] = m_objDiagram.getUniqueName().getID();
					}
				}
			}

			return m_objCurrentPattern;
		}

		private void SetErrorsInfo(IPattern objPattern)
		{
			m_bHasErrors = false;
			rtbxErrors.Clear();
			// Errors are read from the pattern's "$out_errors" list. A missing list leaves the box
			// empty and m_bHasErrors false.
			ArrayList arrErrors = objPattern.GetProperties()["$out_errors"] as ArrayList;
			if (arrErrors != null)
			{
				for (int i = 0; i < arrErrors.Count; i++)
				{
					Elrevia.Together.OpenAPI3.DesignPatterns.IPatternError objError = arrErrors[i] as Elrevia.Together.OpenAPI3.DesignPatterns.IPatternError;
					
					Font stageFont = new Font(rtbxErrors.Font.FontFamily, rtbxErrors.Font.Size, FontStyle.Bold | FontStyle.Underline);
					
					Font labelFont = new Font(rtbxErrors.Font.FontFamily, rtbxErrors.Font.Size, FontStyle.Regular);
					Font valueFont = new Font(rtbxErrors.Font.FontFamily, rtbxErrors.Font.Size, FontStyle.Regular);

					// Each write sets SelectionFont and then SelectedText, which inserts at the
					// caret; after Clear, that builds the text in order. An error with a stage
					// other than the four listed gets no heading text, only the blank line.
					rtbxErrors.SelectionFont = stageFont;
					if (objError.Stage == PatternErrorStage.Stage_Load)
					{
						rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_stage_load") + " \n";
					}
					else if (objError.Stage == PatternErrorStage.Stage_Prepare)
					{
						rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_stage_prepare") + " \n";
					}
					else if (objError.Stage == PatternErrorStage.Stage_Check)
					{
						rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_stage_check") + " \n";
					}
					else if (objError.Stage == PatternErrorStage.Stage_Execute)
					{
						rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_stage_execute") + " \n";
					}
					rtbxErrors.SelectedText = "\n";


					rtbxErrors.SelectionFont = labelFont;
					rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_message");
					rtbxErrors.SelectionFont = valueFont;
					rtbxErrors.SelectedText = "\t" + objError.Message + "\n";
					
					rtbxErrors.SelectionFont = labelFont;
                    rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_source");
					rtbxErrors.SelectionFont = valueFont;
					rtbxErrors.SelectedText = "\t" + objError.Source + "\n";

					// A null or empty Detail skips the whole details row.
					if (objError.Detail != null && objError.Detail.Length > 0)
					{
						rtbxErrors.SelectionFont = labelFont;
						rtbxErrors.SelectedText = DPResources.GetString("$error_pattern_details");
						rtbxErrors.SelectionFont = valueFont;
						rtbxErrors.SelectedText = "\t" + objError.Detail + "\n";
					}
				}

				// The list is emptied after display so the same errors are not shown again on the
				// next call.
				arrErrors.Clear();
			}

			// Any written text switches to the errors tab and sets m_bHasErrors, which
			// LoadPatternUIControl uses to disable OK.
			if (rtbxErrors.Text.Length > 0)
			{
				tabctrlInfo.SelectedTab = tabpageErrors;
				m_bHasErrors = true;
			}
		}

		private void LoadResources()
		{
			// These localized strings replace the captions loaded by InitializeComponent, so this
			// must run after it.
			tabpageErrors.Text = DPResources.GetString("$dlg_pattern_action_errors");
			tabpageDescription.Text = DPResources.GetString("$dlg_pattern_action_description");
			BtnCancel.Text = DPResources.GetString("$dlg_pattern_action_cancel");
			BtnOk.Text = DPResources.GetString("$dlg_pattern_action_ok");
			this.Text = DPResources.GetString("$dlg_pattern_action_title");
		}
		#endregion

		#region variables
		private Panel BkgrPanel;
		private Splitter horizSplitter;
		private Panel DescrPanel;
		private TabControl tabctrlInfo;
		private TabPage tabpageDescription;
		private RichTextBox rtbxDescription;
		private TabPage tabpageErrors;
		private RichTextBox rtbxErrors;
		private Panel PnlBottom;
		private Button BtnCancel;
		private Button BtnOk;		
		private GroupBox divider;
		
		private Panel pnlPatternProperties;
		
		/// <summary>
		/// This becomes true once Apply has been attempted in the closing handler, and it then
		/// keeps OK disabled.
		/// </summary>
		private bool isDoApply = false;

		private IPattern m_objCurrentPattern = null;

		private Entity m_objSelectedElement = null;
		private Entity m_objDiagram = null;
		
		private bool m_bHasErrors = false;
		private Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternRegistryItem m_Item;
		private string m_sLanguage = "";

		#endregion
	}
}
