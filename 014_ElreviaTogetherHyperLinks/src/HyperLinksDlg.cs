/*
 * Builds a chooser dialog that edits the hyperlinks attached to one model element, either to other
 * model elements picked from the tree or to external URLs. The constructor loads the element's
 * current links and a recently-used URL list that is shared by every instance. An extra tab lets
 * the user enter a URL or reselect earlier ones. The Add button, the Add handler and double-click
 * choose between model-tree and URL handling according to the active tab. On OK the URL strings of
 * added and removed items are collected, and the caller reads them through AddedUrls and
 * RemovedUrls.
 */
using System;
using System.IO;
using System.Drawing;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.ModelPerformers.Basics;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.InternalAPI.UI.Choosers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.HyperLinks {
	public class HyperLinksDlg : AdvancedChooserDialog
	{	
		public HyperLinksDlg(Element element)
		{		
			this.myElement = element;
			// The entity is kept so candidate targets and the project path can be compared against
			// it later.
			this.myEntity = ModelSearchHelper.GetEntity(element);
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			string elementName = this.myElement.getUniqueName().getName();
			MetaInfo metaInfo = MetaInfoUtils.GetMetaInfo(myElement);
			// The title prefix depends on whether the element's meta category is a diagram; the
			// element's name is appended to either prefix.
			if (metaInfo.TheMetaCategory == "Category_Diagram")
			{
				this.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("HyperlinkDlg.Title.Diagram");
			}
			else
			{
				this.Text = ResourcesAccess.ResManager.CallerResourceProvider().GetString("HyperlinkDlg.Title.Element");
			}
			this.Text += elementName;
			base.HelpKeyword = 15033;
			FillHyperLinksList();
			FillRecentlyUsedHyperLinksList();
			this.ModelTree.Rebuild();
            // OK is disabled after SetButtonStates so that it starts off regardless of what that
            // method set; nothing has changed yet.
            SetButtonStates();
            myButtonOK.Enabled = false;	
		}//ctor

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Private Methods
		
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HyperLinksDlg));
			this.tpExternalDoc = new System.Windows.Forms.TabPage();
			this.btnClear = new System.Windows.Forms.Button();
			this.btnUrl = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.lbRecentlyUsed = new Elrevia.Together.InternalAPI.UI.Choosers.AdvancedListBox();
			this.tpExternalDoc.SuspendLayout();
			this.SuspendLayout();
			// 
			// myContentTabControl
			// 
			this.myContentTabControl.Controls.Add(this.tpExternalDoc);
			this.myContentTabControl.SelectedIndexChanged += new System.EventHandler(this.OnSelectedTabIndexChanged);
			// 
			// tpExternalDoc
			// 
			this.tpExternalDoc.AccessibleDescription = resources.GetString("tpExternalDoc.AccessibleDescription");
			this.tpExternalDoc.AccessibleName = resources.GetString("tpExternalDoc.AccessibleName");
			this.tpExternalDoc.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tpExternalDoc.Anchor")));
			this.tpExternalDoc.AutoScroll = ((bool)(resources.GetObject("tpExternalDoc.AutoScroll")));
			this.tpExternalDoc.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tpExternalDoc.AutoScrollMargin")));
			this.tpExternalDoc.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tpExternalDoc.AutoScrollMinSize")));
			this.tpExternalDoc.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tpExternalDoc.BackgroundImage")));
			this.tpExternalDoc.Controls.Add(this.btnClear);
			this.tpExternalDoc.Controls.Add(this.btnUrl);
			this.tpExternalDoc.Controls.Add(this.label1);
			this.tpExternalDoc.Controls.Add(this.lbRecentlyUsed);
			this.tpExternalDoc.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tpExternalDoc.Dock")));
			this.tpExternalDoc.Enabled = ((bool)(resources.GetObject("tpExternalDoc.Enabled")));
			this.tpExternalDoc.Font = ((System.Drawing.Font)(resources.GetObject("tpExternalDoc.Font")));
			this.tpExternalDoc.ImageIndex = ((int)(resources.GetObject("tpExternalDoc.ImageIndex")));
			this.tpExternalDoc.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tpExternalDoc.ImeMode")));
			this.tpExternalDoc.Location = ((System.Drawing.Point)(resources.GetObject("tpExternalDoc.Location")));
			this.tpExternalDoc.Name = "tpExternalDoc";
			this.tpExternalDoc.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tpExternalDoc.RightToLeft")));
			this.tpExternalDoc.Size = ((System.Drawing.Size)(resources.GetObject("tpExternalDoc.Size")));
			this.tpExternalDoc.TabIndex = ((int)(resources.GetObject("tpExternalDoc.TabIndex")));
			this.tpExternalDoc.Text = resources.GetString("tpExternalDoc.Text");
			this.tpExternalDoc.ToolTipText = resources.GetString("tpExternalDoc.ToolTipText");
			this.tpExternalDoc.Visible = ((bool)(resources.GetObject("tpExternalDoc.Visible")));
			// 
			// btnClear
			// 
			this.btnClear.AccessibleDescription = resources.GetString("btnClear.AccessibleDescription");
			this.btnClear.AccessibleName = resources.GetString("btnClear.AccessibleName");
			this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnClear.Anchor")));
			this.btnClear.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClear.BackgroundImage")));
			this.btnClear.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnClear.Dock")));
			this.btnClear.Enabled = ((bool)(resources.GetObject("btnClear.Enabled")));
			this.btnClear.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnClear.FlatStyle")));
			this.btnClear.Font = ((System.Drawing.Font)(resources.GetObject("btnClear.Font")));
			this.btnClear.Image = ((System.Drawing.Image)(resources.GetObject("btnClear.Image")));
			this.btnClear.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnClear.ImageAlign")));
			this.btnClear.ImageIndex = ((int)(resources.GetObject("btnClear.ImageIndex")));
			this.btnClear.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnClear.ImeMode")));
			this.btnClear.Location = ((System.Drawing.Point)(resources.GetObject("btnClear.Location")));
			this.btnClear.Name = "btnClear";
			this.btnClear.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnClear.RightToLeft")));
			this.btnClear.Size = ((System.Drawing.Size)(resources.GetObject("btnClear.Size")));
			this.btnClear.TabIndex = ((int)(resources.GetObject("btnClear.TabIndex")));
			this.btnClear.Text = resources.GetString("btnClear.Text");
			this.btnClear.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnClear.TextAlign")));
			this.btnClear.Visible = ((bool)(resources.GetObject("btnClear.Visible")));
			this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
			// 
			// btnUrl
			// 
			this.btnUrl.AccessibleDescription = resources.GetString("btnUrl.AccessibleDescription");
			this.btnUrl.AccessibleName = resources.GetString("btnUrl.AccessibleName");
			this.btnUrl.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnUrl.Anchor")));
			this.btnUrl.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnUrl.BackgroundImage")));
			this.btnUrl.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnUrl.Dock")));
			this.btnUrl.Enabled = ((bool)(resources.GetObject("btnUrl.Enabled")));
			this.btnUrl.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnUrl.FlatStyle")));
			this.btnUrl.Font = ((System.Drawing.Font)(resources.GetObject("btnUrl.Font")));
			this.btnUrl.Image = ((System.Drawing.Image)(resources.GetObject("btnUrl.Image")));
			this.btnUrl.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnUrl.ImageAlign")));
			this.btnUrl.ImageIndex = ((int)(resources.GetObject("btnUrl.ImageIndex")));
			this.btnUrl.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnUrl.ImeMode")));
			this.btnUrl.Location = ((System.Drawing.Point)(resources.GetObject("btnUrl.Location")));
			this.btnUrl.Name = "btnUrl";
			this.btnUrl.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnUrl.RightToLeft")));
			this.btnUrl.Size = ((System.Drawing.Size)(resources.GetObject("btnUrl.Size")));
			this.btnUrl.TabIndex = ((int)(resources.GetObject("btnUrl.TabIndex")));
			this.btnUrl.Text = resources.GetString("btnUrl.Text");
			this.btnUrl.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnUrl.TextAlign")));
			this.btnUrl.Visible = ((bool)(resources.GetObject("btnUrl.Visible")));
			this.btnUrl.Click += new System.EventHandler(this.btnUrl_Click);
			// 
			// label1
			// 
			this.label1.AccessibleDescription = resources.GetString("label1.AccessibleDescription");
			this.label1.AccessibleName = resources.GetString("label1.AccessibleName");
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
			// lbRecentlyUsed
			// 
			this.lbRecentlyUsed.AccessibleDescription = resources.GetString("lbRecentlyUsed.AccessibleDescription");
			this.lbRecentlyUsed.AccessibleName = resources.GetString("lbRecentlyUsed.AccessibleName");
			this.lbRecentlyUsed.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lbRecentlyUsed.Anchor")));
			this.lbRecentlyUsed.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbRecentlyUsed.BackgroundImage")));
			this.lbRecentlyUsed.ColumnWidth = ((int)(resources.GetObject("lbRecentlyUsed.ColumnWidth")));
			this.lbRecentlyUsed.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lbRecentlyUsed.Dock")));
			this.lbRecentlyUsed.Enabled = ((bool)(resources.GetObject("lbRecentlyUsed.Enabled")));
			this.lbRecentlyUsed.Font = ((System.Drawing.Font)(resources.GetObject("lbRecentlyUsed.Font")));
			this.lbRecentlyUsed.HorizontalExtent = ((int)(resources.GetObject("lbRecentlyUsed.HorizontalExtent")));
			this.lbRecentlyUsed.HorizontalScrollbar = ((bool)(resources.GetObject("lbRecentlyUsed.HorizontalScrollbar")));
			this.lbRecentlyUsed.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lbRecentlyUsed.ImeMode")));
			this.lbRecentlyUsed.IntegralHeight = ((bool)(resources.GetObject("lbRecentlyUsed.IntegralHeight")));
			this.lbRecentlyUsed.Location = ((System.Drawing.Point)(resources.GetObject("lbRecentlyUsed.Location")));
			this.lbRecentlyUsed.Name = "lbRecentlyUsed";
			this.lbRecentlyUsed.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lbRecentlyUsed.RightToLeft")));
			this.lbRecentlyUsed.ScrollAlwaysVisible = ((bool)(resources.GetObject("lbRecentlyUsed.ScrollAlwaysVisible")));
			this.lbRecentlyUsed.Size = ((System.Drawing.Size)(resources.GetObject("lbRecentlyUsed.Size")));
			this.lbRecentlyUsed.TabIndex = ((int)(resources.GetObject("lbRecentlyUsed.TabIndex")));
			this.lbRecentlyUsed.Visible = ((bool)(resources.GetObject("lbRecentlyUsed.Visible")));
			this.lbRecentlyUsed.GotFocus += new System.EventHandler(this.RecentlyUsedOnFocusGotten);
			this.lbRecentlyUsed.SelectedIndexChanged += new System.EventHandler(this.OnRecentlyUsedSelectedChanged);
			this.lbRecentlyUsed.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lbRecentlyUsed.DoubleClick += new System.EventHandler(this.OnRecentlyUsedDoubleClick);
			this.tpExternalDoc.ResumeLayout(false);
			this.ResumeLayout(false);
			ldr.f.load_resources(this);
		}//InitializeComponent()

		private void FillHyperLinksList()
		{
			// With no element there are no existing links to load, and the list stays empty.
			if (myElement == null)
			{
				return;
			}
			IUrlItemEnumeration urls = HyperlinkManagerAccess.HyperlinkManager.GetHyperlinks(myElement);
			while (urls.hasMoreElements())
			{
				IUrlItem url = urls.next();
				AddToListBox(url, true);
			}
		}//FillHyperLinksList()

		private void FillRecentlyUsedHyperLinksList()
		{
			// Refills the new dialog's list from the static collection, so URLs entered in earlier
			// dialogs reappear.
			for (int i = 0; i < ourRecentlyUsed.Count; i++)
			{
				IUrlItem item = ourRecentlyUsed[i] as IUrlItem;
				lbRecentlyUsed.AddItem(item);
			}
		}

		/// <summary>
		/// A model element is accepted only if the base allows it, it has a different entity from
		/// the edited one, and it is not an auto dependency link. Neither side may be a link. The
		/// element must also have a parent Project without a "$libraryImport" value; if no project
		/// is found, the result is false.
		/// </summary>
		protected override bool CanAddToSelected(Element element)
		{
			bool retValue = false;
			if (base.CanAddToSelected(element))
			{
				Entity elementEntity = ModelSearchHelper.GetEntity(element);
				if (!myEntity.Equals(elementEntity) && !SciUtils.IsAutoDependencyLink(element)
					&& !LinkHelper.IsLink(myEntity) && !LinkHelper.IsLink(element))
				{
					Entity elementProject = ModelSearchHelper.FindParentByMetaclass(ModelSearchHelper.GetEntity(element), "Project", true);
					if (elementProject != null)
					{
						retValue = (elementProject.getPropertyValue("$libraryImport") == null);
					}
				}
			}
			return retValue;
		}//CanAddToSelected()

		/// <summary>
		/// Returns true only when at least one item is selected and none of the selected items is
		/// already in the chosen list. For example, selecting [a, b] where b is already chosen
		/// gives false, and an empty selection also gives false.
		/// </summary>
		private bool CanAddExternalHyperLink()
		{
			bool canAdd = false;
			IEnumerator selectedItems = lbRecentlyUsed.SelectedItems.GetEnumerator();
			while (selectedItems.MoveNext())
			{
				IUrlItem url = selectedItems.Current as IUrlItem;
				if (!IsSelected(url))
				{
					canAdd = true;
				}
				else
				{
					canAdd = false;
					break;
				}
			}
			return canAdd;
		}//CanAddExternalHyperLink()

		protected override IAdvancedListBoxItem CreateListBoxItem(Element element)
		{
			return HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem(GetEntity(element));
		}//CreateListBoxItem()

		/// <summary>
		/// The model tab uses the base rule; any other tab uses the recently-used selection.
		/// </summary>
		protected override bool IsAddButtonEnabled()
		{
			if (myContentTabControl.SelectedTab == myModelElementsTabPage)
			{
				return base.IsAddButtonEnabled();
			}
			else
			{
				return CanAddExternalHyperLink();
			}
		}//IsAddButtonEnabled()

		protected override void OnButtonAddClick(object sender, EventArgs e)
		{
			// Clicks on any tab other than these two do nothing.
			if (myContentTabControl.SelectedTab == myModelElementsTabPage)
			{
				base.OnButtonAddClick(sender, e);
			}
			else if (myContentTabControl.SelectedTab == this.tpExternalDoc)
			{
				DoAddExtenalHyperlink();
			}
		}//OnButtonAddClick()

		private void DoAddExtenalHyperlink()
		{
			// The selection is checked again because double-click reaches this method without
			// passing through the Add button's enabled state.
			if (CanAddExternalHyperLink())
			{
				IEnumerator selectedItems = lbRecentlyUsed.SelectedItems.GetEnumerator();
				while (selectedItems.MoveNext())
				{
					IUrlItem url = selectedItems.Current as IUrlItem;
					if (url != null)
					{
						AddToListBox(url, false);
					}
				}
				SetButtonStates();
			}
		}//DoAddExtenalHyperlink()

		private void OnRecentlyUsedSelectedChanged(object sender, EventArgs args)
		{
			myButtonAdd.Enabled = CanAddExternalHyperLink();
		}//OnRecentlyUsedSelectedChanged()

		private void RecentlyUsedOnFocusGotten(object sender, EventArgs args)
		{
			myButtonAdd.Enabled = CanAddExternalHyperLink();
		}//RecentlyUsedOnFocusGotten()

		protected override void OnButtonOKClick(object sender, EventArgs e)
		{
			// The base handler runs first; the added and removed item sets are then read and
			// reduced to their Url strings.
			base.OnButtonOKClick(sender, e);
			IEnumerator addedItems = AddedItems.GetEnumerator();
			while (addedItems.MoveNext())
			{
				IUrlItem urlItem = addedItems.Current as IUrlItem;
				if (urlItem != null)
				{
					myAddedUrls.Add(urlItem.Url);
				}
			}
			IEnumerator removedItems = RemovedItems.GetEnumerator();
			while (removedItems.MoveNext())
			{
				IUrlItem urlItem = removedItems.Current as IUrlItem;
				if (urlItem != null)
				{
					myRemovedUrls.Add(urlItem.Url);
				}
			}
		}//OnButtonOKClick()

		private void btnUrl_Click(object sender, System.EventArgs e)
		{
			InputUrlDialog dialog = new InputUrlDialog(HyperlinkManager.GetProjectPath(myEntity));
			
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				// The URL is classed as File when the manager recognises it as a file URL, and as
				// Web otherwise.
				UrlType type = HyperlinkManager.isFileUrlEx(dialog.Url)?UrlType.File:UrlType.Web;
				IUrlItem url = HyperlinkManagerAccess.HyperlinkManager.CreateUrlItem(dialog.Url, type);
				if (url != null)
				{
					AddToRecentlyUsed(url);
				}
				SetButtonStates();
			}
		}//btnUrl_Click()

		private void btnClear_Click(object sender, System.EventArgs e)
		{
			// Clearing also empties the static list, so later dialogs open with no recent URLs.
			lbRecentlyUsed.ClearItems();
			ourRecentlyUsed.Clear();
			SetButtonStates();
		}//btnClear_Click()

		private void AddToRecentlyUsed(IUrlItem url)
		{
			// Duplicates are skipped, with equality decided by the item's Equals.
			if (!ourRecentlyUsed.Contains(url))
			{
				ourRecentlyUsed.Add(url);
				// Everything is deselected before the new item is added and selected, so the new
				// URL is the only selection.
				for (int i = 0; i < lbRecentlyUsed.Items.Count; i++)
				{
					lbRecentlyUsed.SetSelected(i, false);
				}
				lbRecentlyUsed.AddItem(url);
				lbRecentlyUsed.SetSelected(lbRecentlyUsed.Items.Count - 1, true);
				// A newly entered URL is also placed in the chosen list right away, without a
				// separate Add.
				AddToListBox(url, false);
			}
		}//AddToRecentlyUsed();

		#endregion

		#region Properties

		/// <summary>
		/// Empty until OK has been clicked, because the list is filled only in OnButtonOKClick.
		/// </summary>
		public StringEnumeration AddedUrls
		{
			get
			{
				return EnumerationConverter.CreateStringEnumeration(myAddedUrls);
			}
		}//AddedUrls

		public StringEnumeration RemovedUrls
		{
			get 
			{
				return EnumerationConverter.CreateStringEnumeration(myRemovedUrls);
			}
		}//RemovedUrls

		#endregion

		/// <summary>
		/// Static, so it is shared by every dialog instance for the life of the process; it holds
		/// IUrlItem objects.
		/// </summary>
		private static ArrayList ourRecentlyUsed = new ArrayList();

		private Element myElement;
		private ArrayList myAddedUrls = new ArrayList();
		private ArrayList myRemovedUrls = new ArrayList();

		private Entity     myEntity;
		private Hashset    myBannedMetaTypes = new Hashset();

		//Controls constructed by the designer
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.TabPage tpExternalDoc;
		private System.Windows.Forms.Button btnClear;
		private System.Windows.Forms.Button btnUrl;
		private Elrevia.Together.InternalAPI.UI.Choosers.AdvancedListBox lbRecentlyUsed;
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Button states are recomputed on every tab switch because the Add rule differs per tab.
		/// </summary>
		private void OnSelectedTabIndexChanged(object sender, System.EventArgs e)
		{
			SetButtonStates();
		}//OnSelectedTabIndexChanged()

		/// <summary>
		/// Double-click follows the same path as the Add button on the URL tab.
		/// </summary>
		private void OnRecentlyUsedDoubleClick(object sender, System.EventArgs e)
		{
			DoAddExtenalHyperlink();
		}//OnRecentlyUsedDoubleClick

	}//class HyperLinksDlg
}//namespace
