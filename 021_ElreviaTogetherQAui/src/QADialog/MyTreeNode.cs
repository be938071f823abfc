/*
 * Tree node bound to an AuditItem through Tag, showing the item's Enabled flag as its check box
 * and graying unchecked nodes. A MyTreeNode parent that reads as disabled makes every node below
 * it read as disabled and unable to be checked. setupFolderColor derives a folder's check and
 * colour from its direct children.
 */
using System.Windows.Forms;
using System.Drawing;
using Elrevia.Together.QAui.Core.Registry;

namespace Elrevia.Together.QAui.QADialog
{
	public class MyTreeNode : TreeNode
	{
		private bool enabled = true;
        

		/// <summary>
		/// In the constructor the node has no parent and enabled is still true, so the check copies
		/// audit.Enabled whatever skuEnabled is. MyEnabled is applied afterwards and does not
		/// uncheck the node.
		/// </summary>
		internal MyTreeNode(AuditItem item,bool skuEnabled) : base(item.Name)
		{
			this.Tag = item;

			restoreEnabledAuditParameter(skuEnabled);
			this.MyEnabled = skuEnabled;
		}

		/// <summary>
		/// Method makes audid item enabled when user checks the node. <para></para>
		/// If user unchecks the node it marks audit item is disabled.
		/// </summary>
		internal void setEnabledAuditParameter()
		{
			// The check state is copied back into the item, so this must be called after the user
			// toggles the node.
			AuditItem audit = this.Tag as AuditItem;

			if (audit != null)
			{
				audit.Enabled = this.MyChecked;
			}
		}

		/// <summary>
		/// Method restores state of the node before grid is initialized.
		/// </summary>
		private void restoreEnabledAuditParameter(bool skuEnabled)
		{
			bool enabled = false;
            
			AuditItem audit = this.Tag  as AuditItem;
            
			if (audit != null)
			{
				audit.SkuEnabled = skuEnabled;
				enabled = audit.Enabled;
			}

			this.MyChecked = enabled;

		}

		internal bool MyEnabled
		{
			set
			{
				// Because the parent's getter checks its own parent, a disabled node anywhere
				// above disables this one.
				if (this.Parent is MyTreeNode && !((MyTreeNode) this.Parent).MyEnabled)
				{
					this.enabled = false;
				}
				else
				{
					this.enabled = value;
				}
			}

			get
			{
				if (this.Parent is MyTreeNode && !((MyTreeNode) this.Parent).MyEnabled)
				{
					return false;
				}

				return this.enabled;
			}
		}

		internal bool MyChecked
		{
			set
			{
				// A disabled node is always left unchecked.
				this.Checked = this.MyEnabled ? value : false;

				if (this.Checked)
				{
					this.ForeColor = SystemColors.ControlText;
				}
				else
				{
					this.ForeColor = SystemColors.GrayText;
				}
			}

			get
			{
				// Only leaves are recoloured here, while folders get their colour from
				// setupFolderColor.
				if (this.Nodes.Count == 0)
				{
					if (this.Checked)
					{
						this.ForeColor = SystemColors.ControlText;
					}
					else
					{
						this.ForeColor = SystemColors.GrayText;
					}
				}

				return this.Checked;
			}
		}

		internal void setupFolderColor()
		{
			if (this.Nodes.Count > 0)
			{
				TreeNodeCollection col = this.Nodes;

				if (col != null)
				{
					// Bit 2 marks a checked child and bit 4 an unchecked one. 6 means mixed, and 0
					// means no MyTreeNode children.
					int type = 0;

					for (int i=0;i<col.Count;i++)
					{
						MyTreeNode node = col[i] as MyTreeNode;

						if (node != null)
						{
							if (node.MyChecked)
							{
								type |= 2;
							}
							else
							{
								type |= 4;
							}
						}
					}

					// Mixed children leave the folder checked but gray, overriding the ControlText
					// that the MyChecked setter applies.
					if (type == 6)
					{
						if (!this.MyChecked)
						{
							this.MyChecked  = true;
						}

						this.ForeColor = SystemColors.GrayText;
					}

					if (type == 2)
					{
						if (!this.MyChecked)
						{
							this.MyChecked  = true;
						}

						this.ForeColor = SystemColors.ControlText;
						return;
					}

					// With all children unchecked, or none countable, the folder is unchecked and
					// gray.
					if (type == 4 || type == 0)
					{
						if (this.MyChecked)
						{
							this.MyChecked  = false;
						}

						this.ForeColor = SystemColors.GrayText;
					}
				}
			}
		}
	}
}
