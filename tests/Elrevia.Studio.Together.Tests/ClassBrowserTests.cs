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

        private static IEnumerable<string> Expanded(TreeNodeCollection nodes)
        {
            foreach (TreeNode node in nodes)
            {
                node.Expand();
                yield return node.Text;
                foreach (string text in Expanded(node.Nodes))
                    yield return text;
            }
        }

        [Fact]
        public void TheClassBrowserTheHostShowsListsTheClassesOfTheOpenedProjectsUnit()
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

            Assert.Contains("TShape", Expanded(tree.Nodes).ToList());
        }
    }
}
