using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Elrevia.Studio.Together.Tests
{
    [Collection("Start")]
    public class ClassBrowserTests
    {
        private readonly Start start;

        public ClassBrowserTests(Start start)
        {
            this.start = start;
        }

        private static IEnumerable<TreeNode> Expanded(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.Expand();
                yield return node;
                foreach (TreeNode child in Expanded(node.Nodes))
                    yield return child;
            }
        }

        private TreeView Tree()
        {
            Control browser = start.Host.Interop.GetClassBrowser().Control;
            TreeView tree = (TreeView)browser.Controls.Find("treeView1", true).Single();
            // The project's source model loads in the background; a timer tick after it replaces the
            // loading node by the expandable roots.
            for (int i = 0; i < 200 && (tree.Nodes.Count == 0 || tree.Nodes[0].Nodes.Count == 0); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return tree;
        }

        [Fact]
        public void TheClassBrowserTheHostShowsListsTheClassesOfTheOpenedProjectsUnit()
        {
            Assert.Contains("TShape", Expanded(Tree().Nodes).Select(node => node.Text).ToList());
        }

        [Fact]
        public void OnlyAFunctionsLabelInTheMemberListEndsWithItsReturnType()
        {
            TreeView tree = Tree();
            tree.SelectedNode = Expanded(tree.Nodes).First(node => node.Text == "TShape");
            ListView members = (ListView)start.Host.Interop.GetClassBrowser().Control.Controls.Find("listViewMembers", true).Single();
            for (int i = 0; i < 100 && members.Items.Count == 0; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }

            Assert.Equal(new[] { "Create(ARadius: Double)", "Grow", "Area:Double" },
                members.Items.Cast<ListViewItem>().Select(item => item.SubItems[2].Text).ToArray());
        }

        [Fact]
        public void GoToDeclarationOnAMemberPutsTheEditorsCaretOnItsDeclarationBelowNonAsciiText()
        {
            TreeView tree = Tree();
            tree.SelectedNode = Expanded(tree.Nodes).First(node => node.Text == "TLabel");
            ListView members = (ListView)start.Host.Interop.GetClassBrowser().Control.Controls.Find("listViewMembers", true).Single();
            for (int i = 0; i < 100 && members.Items.Count == 0; i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            members.Items.Cast<ListViewItem>().Single(item => item.SubItems[2].Text == "Grow").Selected = true;
            // The menu acts on the member list's selection while the list has the focus.
            start.Host.Show();
            members.Focus();
            Application.DoEvents();
            ContextMenuStrip menu = members.ContextMenuStrip;
            menu.Show(members, 0, 0);
            menu.Close();
            try
            {
                menu.Items.Cast<ToolStripItem>().Single(item => item.Text == "Go to Declaration").PerformClick();

                // The host shows the file once the plug-in's call is done.
                Application.DoEvents();
                TextBox box = (TextBox)start.Host.Tabs.SelectedTab.Controls[0];
                Assert.Equal(box.Text.IndexOf("procedure Grow;"), box.SelectionStart);
            }
            finally
            {
                start.Host.CloseDockable(start.SecondUnit);
            }
        }
    }
}
