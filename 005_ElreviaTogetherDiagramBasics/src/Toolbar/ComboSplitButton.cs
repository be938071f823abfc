/*
 * Toolbar split button whose drop-down either lists options that copy their text onto the button
 * when clicked, or, in check style, lists checkable items whose clicks leave the button text
 * alone. OptionButton carries an arbitrary value alongside its menu text. BooleanOptionMenuButton
 * stores its boolean as the check state and flips it on each click.
 */
using System;
using System.Windows.Forms;

namespace Elrevia.Together.Diagram.Basics.Toolbar
{
	public class ComboSplitButton : ToolStripSplitButton
	{
		private ToolStripItem mySelectedItem;
		private bool myCheckStyle;

		public ComboSplitButton(bool checkStyle)
		{
			myCheckStyle = checkStyle;
			var dropDown = new ToolStripDropDownMenu();
			dropDown.ShowImageMargin = false;
			this.DropDown = dropDown;
			// The check margin shows only in check style; the image margin never shows.
			dropDown.ShowCheckMargin = checkStyle;
			this.DropDownDirection = ToolStripDropDownDirection.Default;
		}

		public void addItem (ToolStripItem item)
		{
			this.DropDown.Items.Add(item);
			// In check style the button text stays fixed and the items handle their own clicks.
			if (!myCheckStyle)
			{
				item.Click += new EventHandler(itemClick);
			}
		}

		private void itemClick(object sender, EventArgs e)
		{
			mySelectedItem = (ToolStripItem) sender;
			Text = mySelectedItem.Text;
		}
	}

	public class OptionButton : System.Windows.Forms.ToolStripMenuItem
	{
		private object myValue;
		public OptionButton(object value, string displayName)
		{
			myValue = value;
			Text = displayName;
		}

		public object Value
		{
			get
			{
				return myValue;
			}
		}
	}

	public class BooleanOptionMenuButton : System.Windows.Forms.ToolStripMenuItem
	{
		public BooleanOptionMenuButton (string name, string displayName, bool value)
		{
			Name = name;
			Text = displayName;
			Value = value;
			this.Click += new EventHandler(OnClick);
		}

		public bool Value
		{
			get
			{
				// Only Checked reads as true; Indeterminate reads as false.
				return CheckState == System.Windows.Forms.CheckState.Checked;
			}
			set
			{
				if (value)
				{
					CheckState = System.Windows.Forms.CheckState.Checked;
				}
				else
				{
					CheckState = System.Windows.Forms.CheckState.Unchecked;
				}
			}
		}

		private void OnClick (object sender, EventArgs e)
		{
			// Unchecked becomes true; Checked or Indeterminate becomes false.
			Value = CheckState == System.Windows.Forms.CheckState.Unchecked ? true : false;
		}
	}
}
