using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.ModelView;
using Elrevia.Together.InternalAPI.UI.Trees;

namespace Elrevia.Together.InternalAPI.UI.Choosers
{
	/// <summary>
	/// Dialog with the model tree on the left and a list of chosen items on the right. Add moves the
	/// elements selected in the tree to the list, Remove takes the selected list items out. Items the
	/// list started with are remembered, so <see cref="AddedItems"/> and <see cref="RemovedItems"/>
	/// tell what changed.
	/// </summary>
	public abstract class AdvancedChooserDialog : Form
	{
		protected TabControl myContentTabControl;
		protected TabPage myModelElementsTabPage;
		protected TabControl mySelectedTabControl;
		protected TabPage mySelectedTabPage;
		protected AdvancedListBox myListBox;
		protected Button myButtonAdd;
		protected Button myButtonRemove;
		protected Button myButtonOK;
		protected Button myButtonCancel;
		protected Button myButtonHelp;

		private ElementTreeView myModelTree;
		private int myHelpKeyword;
		private ArrayList myInitialItems = new ArrayList();

		protected AdvancedChooserDialog() : this(new ModelTreeView(true, null))
		{
		}

		/// <param name="anchor">Element whose project limits the model tree. May be null.</param>
		protected AdvancedChooserDialog(Element anchor) : this(new ModelTreeView(true, anchor))
		{
		}

		/// <param name="tree">Tree showing the elements to choose from; null gives the model tree.</param>
		protected AdvancedChooserDialog(ElementTreeView tree)
		{
			myModelTree = tree != null ? tree : new ModelTreeView();
			InitializeComponent();
			myModelTree.SelectionChanged += new SelectionEventHandler(OnTreeSelectionChanged);
			myModelTree.ElementDoubleClicked += new ElementDoubleClickHandler(OnTreeElementDoubleClicked);
		}

		#region Members for derived dialogs

		/// <summary>
		/// The tree showing the model.
		/// </summary>
		protected IModelElementTree ModelTree
		{
			get { return myModelTree; }
		}

		/// <summary>
		/// A help keyword for dialog help (F1).
		/// </summary>
		protected int HelpKeyword
		{
			get { return myHelpKeyword; }
			set { myHelpKeyword = value; }
		}

		/// <summary>
		/// All items now in the list.
		/// </summary>
		protected ICollection SelectedItems
		{
			get { return new ArrayList(myListBox.Items); }
		}

		/// <summary>
		/// Items in the list that it did not start with.
		/// </summary>
		protected ICollection AddedItems
		{
			get
			{
				ArrayList result = new ArrayList();
				foreach (object item in myListBox.Items)
				{
					if (!myInitialItems.Contains(item))
					{
						result.Add(item);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Items the list started with that are no longer in it.
		/// </summary>
		protected ICollection RemovedItems
		{
			get
			{
				ArrayList result = new ArrayList();
				foreach (object item in myInitialItems)
				{
					if (!myListBox.Items.Contains(item))
					{
						result.Add(item);
					}
				}
				return result;
			}
		}

		/// <summary>
		/// Creates the list item that stands for a model element.
		/// </summary>
		protected abstract IAdvancedListBoxItem CreateListBoxItem(Element element);

		protected Entity GetEntity(Element element)
		{
			return ModelSearchHelper.GetEntity(element);
		}

		protected void AddToListBox(Element element, bool initial)
		{
			AddToListBox(CreateListBoxItem(element), initial);
		}

		/// <summary>
		/// Adds an item unless an equal one is listed already.
		/// </summary>
		/// <param name="initial">True for the items the list starts with.</param>
		protected void AddToListBox(IAdvancedListBoxItem item, bool initial)
		{
			if (item == null || IsSelected(item))
			{
				return;
			}
			myListBox.AddItem(item);
			if (initial && !myInitialItems.Contains(item))
			{
				myInitialItems.Add(item);
			}
		}

		protected virtual void RemoveFromListBox(IAdvancedListBoxItem item)
		{
			myListBox.RemoveItem(item);
		}

		protected bool IsSelected(IAdvancedListBoxItem item)
		{
			return item != null && myListBox.Items.Contains(item);
		}

		/// <summary>
		/// Whether an element may go to the list: it exists and is not listed yet.
		/// </summary>
		protected virtual bool CanAddToSelected(Element element)
		{
			return element != null && !element.isDeleted() && !IsSelected(CreateListBoxItem(element));
		}

		/// <summary>
		/// Add is enabled when an element selected in the tree may be added.
		/// </summary>
		protected virtual bool IsAddButtonEnabled()
		{
			IIdEnumerator selIds = ModelTree.Selection.SelectedElementIds.IdEnumerator;
			while (selIds.MoveNext())
			{
				if (CanAddToSelected(ModelAccess.getInstance().findElement(selIds.CurrentId)))
				{
					return true;
				}
			}
			return false;
		}

		protected virtual bool IsRemoveButtonEnabled()
		{
			return myListBox.SelectedItems.Count > 0;
		}

		protected void SetButtonStates()
		{
			myButtonAdd.Enabled = IsAddButtonEnabled();
			myButtonRemove.Enabled = IsRemoveButtonEnabled();
			myButtonOK.Enabled = AddedItems.Count > 0 || RemovedItems.Count > 0;
		}

		protected virtual void OnButtonAddClick(object sender, EventArgs e)
		{
			IIdEnumerator selIds = ModelTree.Selection.SelectedElementIds.IdEnumerator;
			while (selIds.MoveNext())
			{
				Element element = ModelAccess.getInstance().findElement(selIds.CurrentId);
				if (CanAddToSelected(element))
				{
					AddToListBox(element, false);
				}
			}
			SetButtonStates();
		}

		protected virtual void OnButtonRemoveClick(object sender, EventArgs e)
		{
			ArrayList toRemove = new ArrayList(myListBox.SelectedItems);
			foreach (IAdvancedListBoxItem item in toRemove)
			{
				RemoveFromListBox(item);
			}
			SetButtonStates();
		}

		protected virtual void OnButtonOKClick(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		#endregion

		#region Event handlers

		private void OnTreeSelectionChanged(IIdCollection deltaElemIds)
		{
			SetButtonStates();
		}

		private void OnTreeElementDoubleClicked(int elementId)
		{
			if (myContentTabControl.SelectedTab == myModelElementsTabPage &&
			    CanAddToSelected(ModelAccess.getInstance().findElement(elementId)))
			{
				OnButtonAddClick(this, EventArgs.Empty);
			}
		}

		private void OnListSelectedIndexChanged(object sender, EventArgs e)
		{
			SetButtonStates();
		}

		private void OnListDoubleClick(object sender, EventArgs e)
		{
			if (IsRemoveButtonEnabled())
			{
				OnButtonRemoveClick(sender, e);
			}
		}

		private void OnButtonAdd(object sender, EventArgs e)
		{
			OnButtonAddClick(sender, e);
		}

		private void OnButtonRemove(object sender, EventArgs e)
		{
			OnButtonRemoveClick(sender, e);
		}

		private void OnButtonOK(object sender, EventArgs e)
		{
			OnButtonOKClick(sender, e);
		}

		private void OnButtonHelpClick(object sender, EventArgs e)
		{
			ShowHelp();
		}

		protected override void OnHelpRequested(HelpEventArgs hevent)
		{
			ShowHelp();
			hevent.Handled = true;
		}

		private void ShowHelp()
		{
			Elrevia.Studio.ToolsAPI.IOTAHelpServices helpServices = (Elrevia.Studio.ToolsAPI.IOTAHelpServices)Elrevia.Studio.ToolsAPI.ElreviaIDE.GetService(typeof(Elrevia.Studio.ToolsAPI.IOTAHelpServices));
			if (helpServices != null)
			{
				helpServices.ShowContextHelp(myHelpKeyword);
			}
		}

		#endregion

		private void InitializeComponent()
		{
			myContentTabControl = new TabControl();
			myModelElementsTabPage = new TabPage();
			mySelectedTabControl = new TabControl();
			mySelectedTabPage = new TabPage();
			myListBox = new AdvancedListBox();
			myButtonAdd = new Button();
			myButtonRemove = new Button();
			myButtonOK = new Button();
			myButtonCancel = new Button();
			myButtonHelp = new Button();
			SuspendLayout();

			myModelTree.Dock = DockStyle.Fill;
			myModelTree.Name = "myModelTree";
			myModelElementsTabPage.Text = "Model elements";
			myModelElementsTabPage.Name = "myModelElementsTabPage";
			myModelElementsTabPage.Controls.Add(myModelTree);
			myContentTabControl.Name = "myContentTabControl";
			myContentTabControl.Location = new Point(8, 8);
			myContentTabControl.Size = new Size(260, 330);
			myContentTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			myContentTabControl.Controls.Add(myModelElementsTabPage);

			myButtonAdd.Name = "myButtonAdd";
			myButtonAdd.Text = "Add >>";
			myButtonAdd.Location = new Point(276, 130);
			myButtonAdd.Size = new Size(88, 23);
			myButtonAdd.Click += new EventHandler(OnButtonAdd);

			myButtonRemove.Name = "myButtonRemove";
			myButtonRemove.Text = "<< Remove";
			myButtonRemove.Location = new Point(276, 162);
			myButtonRemove.Size = new Size(88, 23);
			myButtonRemove.Click += new EventHandler(OnButtonRemove);

			myListBox.Name = "myListBox";
			myListBox.Dock = DockStyle.Fill;
			myListBox.SelectionMode = SelectionMode.MultiExtended;
			myListBox.SelectedIndexChanged += new EventHandler(OnListSelectedIndexChanged);
			myListBox.DoubleClick += new EventHandler(OnListDoubleClick);
			mySelectedTabPage.Text = "Selected elements";
			mySelectedTabPage.Name = "mySelectedTabPage";
			mySelectedTabPage.Controls.Add(myListBox);
			mySelectedTabControl.Name = "mySelectedTabControl";
			mySelectedTabControl.Location = new Point(372, 8);
			mySelectedTabControl.Size = new Size(260, 330);
			mySelectedTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			mySelectedTabControl.Controls.Add(mySelectedTabPage);

			myButtonOK.Name = "myButtonOK";
			myButtonOK.Text = "OK";
			myButtonOK.DialogResult = DialogResult.OK;
			myButtonOK.Location = new Point(388, 348);
			myButtonOK.Size = new Size(75, 23);
			myButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			myButtonOK.Click += new EventHandler(OnButtonOK);

			myButtonCancel.Name = "myButtonCancel";
			myButtonCancel.Text = "Cancel";
			myButtonCancel.DialogResult = DialogResult.Cancel;
			myButtonCancel.Location = new Point(472, 348);
			myButtonCancel.Size = new Size(75, 23);
			myButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			myButtonHelp.Name = "myButtonHelp";
			myButtonHelp.Text = "Help";
			myButtonHelp.Location = new Point(556, 348);
			myButtonHelp.Size = new Size(75, 23);
			myButtonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			myButtonHelp.Click += new EventHandler(OnButtonHelpClick);

			AcceptButton = myButtonOK;
			CancelButton = myButtonCancel;
			ClientSize = new Size(640, 380);
			MinimumSize = new Size(500, 300);
			FormBorderStyle = FormBorderStyle.Sizable;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Controls.Add(myContentTabControl);
			Controls.Add(myButtonAdd);
			Controls.Add(myButtonRemove);
			Controls.Add(mySelectedTabControl);
			Controls.Add(myButtonOK);
			Controls.Add(myButtonCancel);
			Controls.Add(myButtonHelp);
			Name = "AdvancedChooserDialog";
			ResumeLayout(false);
		}
	}
}
