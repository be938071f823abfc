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
    }
}
