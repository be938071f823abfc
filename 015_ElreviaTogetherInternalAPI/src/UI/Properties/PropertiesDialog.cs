using System;
using System.Drawing;
using System.Windows.Forms;

using Elrevia.Together.OpenAPI3.Inspector;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.InternalAPI.UI.Properties
{
	/// <summary>
	/// Modal dialog editing groups of properties of one element in a property grid, one category per
	/// group. Add and Remove call the derived dialog, which rebuilds <see cref="PropertyHolder"/>;
	/// <see cref="InitPropertyHolder"/> keeps a copy of the holder as it was given, so the derived
	/// dialog can tell what was deleted, changed or added.
	/// </summary>
	public abstract class PropertiesDialog : Form
	{
		private PropertyGrid myPropertyGrid;
		private Button myButtonAdd;
		private Button myButtonRemove;
		private Button myButtonOK;
		private Button myButtonCancel;
		private Button myButtonHelp;

		private PropertyHolder myPropertyHolder;
		private PropertyHolder myInitPropertyHolder;
		private Entity myInspectableElement;
		private int myHelpKeyword;

		protected PropertiesDialog(PropertyHolder propertyHolder, Entity entity)
		{
			myInspectableElement = entity;
			myInitPropertyHolder = (PropertyHolder)propertyHolder.Copy();
			myPropertyHolder = propertyHolder;
			InitializeComponent();
			Reset();
		}

		/// <summary>
		/// The element whose properties are edited.
		/// </summary>
		protected Entity InspectableElement
		{
			get { return myInspectableElement; }
		}

		/// <summary>
		/// The properties as the dialog started with them.
		/// </summary>
		protected PropertyHolder InitPropertyHolder
		{
			get { return myInitPropertyHolder; }
		}

		/// <summary>
		/// The properties shown; setting it shows the new holder.
		/// </summary>
		protected PropertyHolder PropertyHolder
		{
			get { return myPropertyHolder; }
			set
			{
				myPropertyHolder = value;
				Reset();
			}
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
		/// A read-only dialog offers no Add and Remove.
		/// </summary>
		protected virtual bool IsReadonly
		{
			get { return false; }
		}

		/// <summary>
		/// Adds a new group to <see cref="PropertyHolder"/>.
		/// </summary>
		protected abstract void AddPropertyGroup();

		/// <summary>
		/// Takes the group whose category is shown as <paramref name="gropId"/> out of
		/// <see cref="PropertyHolder"/>.
		/// </summary>
		protected abstract void RemovePropertyGroup(string gropId);

		/// <summary>
		/// Shows the current holder again.
		/// </summary>
		protected void Reset()
		{
			myPropertyGrid.SelectedObject = new ElementWrapper(myInspectableElement, myPropertyHolder);
			myPropertyGrid.ExpandAllGridItems();
			UpdateButtons();
		}

		private string SelectedGroup
		{
			get
			{
				GridItem item = myPropertyGrid.SelectedGridItem;
				while (item != null && item.GridItemType != GridItemType.Category)
				{
					item = item.Parent;
				}
				return item != null ? item.Label : null;
			}
		}

		private void UpdateButtons()
		{
			myButtonAdd.Enabled = !IsReadonly;
			myButtonRemove.Enabled = !IsReadonly && SelectedGroup != null;
		}

		private void OnButtonAdd(object sender, EventArgs e)
		{
			AddPropertyGroup();
		}

		private void OnButtonRemove(object sender, EventArgs e)
		{
			string group = SelectedGroup;
			if (group != null)
			{
				RemovePropertyGroup(group);
				Reset();
			}
		}

		private void OnSelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
		{
			UpdateButtons();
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

		private void InitializeComponent()
		{
			myPropertyGrid = new PropertyGrid();
			myButtonAdd = new Button();
			myButtonRemove = new Button();
			myButtonOK = new Button();
			myButtonCancel = new Button();
			myButtonHelp = new Button();
			SuspendLayout();

			myPropertyGrid.Name = "myPropertyGrid";
			myPropertyGrid.Location = new Point(8, 8);
			myPropertyGrid.Size = new Size(376, 328);
			myPropertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			myPropertyGrid.ToolbarVisible = false;
			myPropertyGrid.PropertySort = PropertySort.Categorized;
			myPropertyGrid.SelectedGridItemChanged += new SelectedGridItemChangedEventHandler(OnSelectedGridItemChanged);

			myButtonAdd.Name = "myButtonAdd";
			myButtonAdd.Text = "Add";
			myButtonAdd.Location = new Point(392, 8);
			myButtonAdd.Size = new Size(75, 23);
			myButtonAdd.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			myButtonAdd.Click += new EventHandler(OnButtonAdd);

			myButtonRemove.Name = "myButtonRemove";
			myButtonRemove.Text = "Remove";
			myButtonRemove.Location = new Point(392, 40);
			myButtonRemove.Size = new Size(75, 23);
			myButtonRemove.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			myButtonRemove.Click += new EventHandler(OnButtonRemove);

			myButtonOK.Name = "myButtonOK";
			myButtonOK.Text = "OK";
			myButtonOK.DialogResult = DialogResult.OK;
			myButtonOK.Location = new Point(230, 348);
			myButtonOK.Size = new Size(75, 23);
			myButtonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			myButtonCancel.Name = "myButtonCancel";
			myButtonCancel.Text = "Cancel";
			myButtonCancel.DialogResult = DialogResult.Cancel;
			myButtonCancel.Location = new Point(311, 348);
			myButtonCancel.Size = new Size(75, 23);
			myButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			myButtonHelp.Name = "myButtonHelp";
			myButtonHelp.Text = "Help";
			myButtonHelp.Location = new Point(392, 348);
			myButtonHelp.Size = new Size(75, 23);
			myButtonHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			myButtonHelp.Click += new EventHandler(OnButtonHelpClick);

			AcceptButton = myButtonOK;
			CancelButton = myButtonCancel;
			ClientSize = new Size(475, 380);
			Controls.Add(myPropertyGrid);
			Controls.Add(myButtonAdd);
			Controls.Add(myButtonRemove);
			Controls.Add(myButtonOK);
			Controls.Add(myButtonCancel);
			Controls.Add(myButtonHelp);
			FormBorderStyle = FormBorderStyle.Sizable;
			MinimizeBox = false;
			MaximizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "PropertiesDialog";
			ResumeLayout(false);
		}
	}
}
