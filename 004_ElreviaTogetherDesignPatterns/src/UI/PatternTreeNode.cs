using System;
using System.Windows.Forms;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;
using System.Drawing;

namespace Elrevia.Together.DesignPatterns.UI
{
    /// <summary>
    /// Tree node for one pattern shortcut item, whose icon and text colour are set by
    /// UpdateSettings.
    /// </summary>
    class PatternTreeNode : TreeNode
    {
        private IPatternShortcutItem m_objShortcutItem;

        public PatternTreeNode(IPatternShortcutItem objItem)
        {
            Text = objItem.Name;
            // Tag holds the same item, so code that gets the node as a plain TreeNode can still
            // reach it.
            this.Tag = objItem;
            this.m_objShortcutItem = objItem;
            UpdateSettings();  // Update the display setting parameters depending on the item
        }

        public void UpdateSettings()   // Update icons and ForeColor of the node
        {
            if (m_objShortcutItem.Type != PatternShortcutType.Category)
                ImageIndex = 2;
            else
            {
                // IsExpanded is read at call time, so the icon only switches after UpdateSettings
                // is called again.
                if (IsExpanded)
                    ImageIndex = 1;
                else
                    ImageIndex = 0;
            }
            // Matching the selected icon keeps it from changing when the node is selected.
            SelectedImageIndex = ImageIndex;
            // Only items with a registry item that fail CheckLicense turn gray.
            if (m_objShortcutItem.RegistryItem != null && !DPResources.CheckLicense(m_objShortcutItem.RegistryItem.UPID))
                ForeColor = SystemColors.GrayText;
        }
    }
}
