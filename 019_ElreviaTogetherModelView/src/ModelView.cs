/*
 * A user control that holds a ModelTree and a ToolStrip. The constructor configures both from the
 * type's resources, registers a new TreeSelectionContext with the selection manager, and rebuilds
 * the tree. The toolbar has no buttons until LoadToolbar runs. LoadToolbar tags each button with
 * its action id, and OnToolbarRefresh uses that tag to enable or disable the matching button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using Elrevia.Together.OpenAPI3.Actions;
using Elrevia.Together.OpenAPI3.Actions.Toolbar;
using Elrevia.Together.InternalAPI.UI.Trees;

namespace Elrevia.Together.ModelView
{
	/// <summary>
	/// Represents the ModelView control
	/// </summary>
	internal class ModelView:UserControl {
		private ToolStrip myToolbar;
		private IActionToolbar myActionToolbar;
		private ModelTree myTreeView;
		
		/// <summary>
		/// Default constructor.
		/// </summary>
		public ModelView() {
			this.SuspendLayout();
			Elrevia.Together.InternalAPI.IDEInterop.IdeService.Instance.InitLocale();
			InitializeComponent();
			this.ResumeLayout(false);
			
			//enable selection
			myTreeView.SelectionContext = new TreeSelectionContext();
			// The context is assigned to the tree before registration, so the manager and the tree
			// share the same instance.
			Elrevia.Together.OpenAPI3.Selection.SelectionManagerAccess.Manager.registerContext( myTreeView.SelectionContext );

			//build the tree
			myTreeView.Rebuild();
		}

		/// <summary>
		/// Provides acces to the ModelTree control in the current ModelView
		/// </summary>
		public ModelTree ModelTree {
			get {
				return myTreeView;
			}
		}

		/// <summary>
		/// Removes all content in the tree.
		/// </summary>
		internal void ClearContent() {
			myTreeView.Clear();
		}
		
		private void InitializeComponent()
		{
			ResourceManager resources = new ResourceManager(typeof(ModelView));
			myTreeView = new Elrevia.Together.ModelView.ModelTree ();
			myToolbar = new System.Windows.Forms.ToolStrip ();
			
			// 
			// myTreeView
			// 
			myTreeView.AccessibleDescription = ((string)(resources.GetObject ("myTreeView.AccessibleDescription")));
			myTreeView.AccessibleName = ((string)(resources.GetObject ("myTreeView.AccessibleName")));
			myTreeView.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject ("myTreeView.Anchor")));
			myTreeView.BackgroundImage = ((System.Drawing.Image)(resources.GetObject ("myTreeView.BackgroundImage")));
			myTreeView.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject ("myTreeView.Dock")));
			myTreeView.Enabled = ((bool)(resources.GetObject ("myTreeView.Enabled")));
			myTreeView.Font = ((System.Drawing.Font)(resources.GetObject ("myTreeView.Font")));
			myTreeView.ImageIndex = ((int)(resources.GetObject ("myTreeView.ImageIndex")));
			myTreeView.ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
			myTreeView.ImageList.ImageSize = ((System.Drawing.Size)(resources.GetObject ("ImageList.ImageSize")));
			myTreeView.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject ("myTreeView.ImeMode")));
			myTreeView.Indent = ((int)(resources.GetObject ("myTreeView.Indent")));
			myTreeView.ItemHeight = ((int)(resources.GetObject ("myTreeView.ItemHeight")));
			myTreeView.Location = ((System.Drawing.Point)(resources.GetObject ("myTreeView.Location")));
			myTreeView.Name = "myTreeView";
			myTreeView.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject ("myTreeView.RightToLeft")));
			myTreeView.SelectedImageIndex = ((int)(resources.GetObject ("myTreeView.SelectedImageIndex")));
			myTreeView.Size = ((System.Drawing.Size)(resources.GetObject ("myTreeView.Size")));
			myTreeView.TabIndex = ((int)(resources.GetObject ("myTreeView.TabIndex")));
			myTreeView.Text = resources.GetString ("myTreeView.Text");
			myTreeView.Visible = ((bool)(resources.GetObject ("myTreeView.Visible")));
			// 
			// myToolbar
			// 
			myToolbar.ImageList = new ImageList();
			this.myToolbar.Size = new System.Drawing.Size(300, 26);
			this.myToolbar.Name = "toolBar1";
			//
			//create a custom renderer for the Toolbar, Rounded Edges, custom colors
			//
			ProfessionalColorTable pct = new PCT();
			ToolStripProfessionalRenderer tspr = new ToolStripProfessionalRenderer(pct);
			tspr.RoundedEdges = true;
			myToolbar.Renderer = tspr;
			this.myToolbar.LayoutStyle = ToolStripLayoutStyle.Flow;
			myToolbar.ImageList.ColorDepth = ColorDepth.Depth8Bit;
			myToolbar.ImageList.ImageSize = new Size(15, 16);
			myToolbar.ImageList.TransparentColor = Color.Lime;
			// 
			// ModelView
			// 
			this.AccessibleDescription = ((string)(resources.GetObject ("$this.AccessibleDescription")));
			this.AccessibleName = ((string)(resources.GetObject ("$this.AccessibleName")));
			this.AutoScroll = ((bool)(resources.GetObject ("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject ("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject ("$this.AutoScrollMinSize")));
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject ("$this.BackgroundImage")));
			this.Enabled = ((bool)(resources.GetObject ("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject ("$this.Font")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject ("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject ("$this.Location")));
			this.Name = "ModelView";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject ("$this.RightToLeft")));
			this.Size = ((System.Drawing.Size)(resources.GetObject ("$this.Size")));
			this.Controls.Add(myTreeView);
			this.Controls.Add(myToolbar);
			ldr.Ldr.LoadResources(this);
		}

		/// <summary>
		/// add toolbar buttons
		/// </summary>
		internal void LoadToolbar() {
			IActionContext actcontext = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ContextCreator.
				CreateContext(ActionUseArea.MODEL_VIEW_TOOLBAR, true);
			myActionToolbar = Elrevia.Together.OpenAPI3.Actions.ActionsAccess.ToolbarBuilder.
				BuildToolbar(actcontext);

			// Button i can use image index i because each item adds exactly one icon; this holds
			// only while the image list starts empty.
			for (int i = 0; i < myActionToolbar.Count; i ++) {
				IActionToolbarItem item = myActionToolbar[i];

				ToolStripButton tb = new ToolStripButton();
				myToolbar.ImageList.Images.Add(item.Icon);
				tb.ImageIndex = i;
				tb.ToolTipText = item.Tooltip;
				tb.Tag = item.Action.Id;
				myToolbar.Items.Add(tb);
			}
			// Clicks go to the action toolbar's own handler. RefreshActionsState below then sets
			// the initial button states through OnToolbarRefresh.
			myToolbar.ItemClicked += myActionToolbar.ToolStripItemClickedEventHandler;
			myActionToolbar.OnRefreshActionsState += new OnRefreshActionsStateHandler(OnToolbarRefresh);
			myActionToolbar.RefreshActionsState();
		}

		/// <summary>
		/// Finds the first button whose Tag equals the action id set in LoadToolbar and changes
		/// only that button; if no button matches, nothing changes.
		/// </summary>
		private void OnToolbarRefresh(IActionToolbar sender, IAction action, bool enabled) {
			int count = myToolbar.Items.Count;
			for (int i = 0; i < count; i++) {
				ToolStripItem item = myToolbar.Items[i];
				if (item.Tag.Equals(action.Id)) {
					item.Enabled = enabled;
					break;
				}
			}
		}

		private class PCT : ProfessionalColorTable
		{
			public override System.Drawing.Color ToolStripGradientBegin
			{
				get
				{
					return SystemColors.ControlLightLight;
				}
			}

			public override System.Drawing.Color ToolStripGradientEnd
			{
				get
				{
					return SystemColors.Control;
				}
			}
		}
	}	
}
