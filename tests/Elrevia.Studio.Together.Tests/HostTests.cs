using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Elrevia.Studio.ToolsAPI;
using Xunit;

namespace Elrevia.Studio.Together.Tests
{
    /// <summary>The host doing the IDE's part on the started plug-in: its menus, tabs and editor.</summary>
    [Collection("Start")]
    public class HostTests
    {
        private readonly Start start;

        public HostTests(Start start)
        {
            this.start = start;
        }

        /// <summary>The items of a menu of the host's menu bar as it shows them when opened.</summary>
        private ToolStripItemCollection Opened(string menu)
        {
            // A menu opens on a window that is showing.
            start.Host.Show();
            ToolStripMenuItem item = (ToolStripMenuItem)start.Host.MainMenuStrip.Items[menu];
            item.ShowDropDown();
            item.HideDropDown();
            return item.DropDownItems;
        }

        private ToolStripItemCollection ProjectMenu()
        {
            start.Host.ProjectTree.SelectedNode = start.Host.ProjectTree.Nodes[0];
            ContextMenuStrip menu = start.Host.ProjectTree.ContextMenuStrip;
            menu.Show(start.Host, 0, 0);
            menu.Close();
            return menu.Items;
        }

        [Fact]
        public void WithTheLicenceRefusedTheMenusHoldTheAlwaysAddedItemsAndNoModellingItem()
        {
            ToolStripItemCollection project = Opened("ProjectMenu");
            Assert.True(project["mnuFormatProjectSources"].Enabled);
            Assert.Null(project["mnuSupportDialog"]);
            // The refactorings the plug-in registers with the IDE's refactoring list, for the Delphi project.
            List<string> refactorings = Opened("RefactorMenu").Cast<ToolStripItem>().Select(i => i.Name).ToList();
            Assert.Contains("$refactoring.tools.InlineVariable", refactorings);
            Assert.Contains("$refactoring.tools.IntroduceVariable", refactorings);
            Assert.Null(Opened("FileMenu")["mnuTgSaveAsImage"]);
        }

        [Fact]
        public void TheProjectNodesContextMenuOffersFormattingOfTheSelectedProject()
        {
            ToolStripItemCollection items = ProjectMenu();

            Assert.Equal(new[] { "Format Project Sources..." }, items.Cast<ToolStripItem>().Select(i => i.Text).ToArray());
            IOTAProjectManager manager = (IOTAProjectManager)ElreviaIDE.GetService(typeof(IOTAProjectManager));
            Assert.Equal(start.ProjectFile, manager.CurrentSelectionProject.FileName);
        }

        [Fact]
        public void FormatProjectSourcesFormatsTheProjectsUnitOnceTheQuestionIsAnsweredOk()
        {
            string text = File.ReadAllText(start.Unit);
            // The visibility section out of its indentation, which the Delphi formatter gives back.
            File.WriteAllText(start.Unit, text.Replace("  public\n", "public\n"));
            // The host's window is up, as the IDE's: the progress window is parented to it.
            start.Host.Show();
            string question = null;
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"));
                if (box == null) return;
                question = box.Text;
                box.DialogResult = DialogResult.OK;
                box.Close();
            };
            answer.Start();
            string written;
            try
            {
                ProjectMenu().Cast<ToolStripItem>().Single().PerformClick();
                written = File.ReadAllText(start.Unit).Replace("\r\n", "\n");
            }
            finally
            {
                answer.Stop();
                File.WriteAllText(start.Unit, text);
            }

            Assert.Equal("Project sources formatting", question);
            Assert.Contains("  TShape = class\n  public\n", written);
        }

        [Fact]
        public void AUnitOpenedFromTheProjectTreeShowsInAnEditorTabWhereFormatSourceIsOffered()
        {
            start.Host.OpenEditor(start.Unit);
            Assert.Equal(start.Unit, ElreviaIDE.ModuleServices.CurrentModule.FileName);
            TextBox box = (TextBox)start.Host.Tabs.SelectedTab.Controls[0];
            Assert.Contains("TShape = class", box.Text);
            Assert.True(Opened("EditMenu")["EditFormatSourceItem"].Available);
            start.Host.CloseDockable(start.Unit);
        }

        [Fact]
        public void FormatSourceLeavesABookmarkExactlyOnTheTextItWasSetOn()
        {
            AssertBookmarkStaysOnItsText("EditMenu", "EditFormatSourceItem", dialog =>
            {
                if (dialog.GetType().Name == "ConfirmDialog")
                    dialog.Controls.OfType<Button>().Single(b => b.Text == "Yes").PerformClick();
            });
        }

        [Fact]
        public void FormatProjectSourcesLeavesTheOpenUnitsBookmarkOnTheTextItWasSetOn()
        {
            string text = File.ReadAllText(start.Unit);
            // The unit formatted before the open one changes too: its edits are no edits of the open unit.
            File.WriteAllText(start.Unit, text.Replace("  public\n", "public\n"));
            try
            {
                AssertBookmarkStaysOnItsText("ProjectMenu", "mnuFormatProjectSources", dialog =>
                {
                    if (!dialog.GetType().Name.Contains("MessageBox"))
                        return;
                    dialog.DialogResult = DialogResult.OK;
                    dialog.Close();
                });
            }
            finally
            {
                File.WriteAllText(start.Unit, text);
            }
        }

        /// <summary>
        /// Sets bookmark 2 on a statement of the second unit moved out of its indentation, clicks the menu item (the
        /// question it asks answered) and asserts that the mark is on the re-indented statement.
        /// </summary>
        private void AssertBookmarkStaysOnItsText(string menu, string item, System.Action<Form> answerQuestion)
        {
            // What the plug-in asked the host to show before is shown first.
            Application.DoEvents();
            start.Host.OpenEditor(start.SecondUnit);
            TextBox box = (TextBox)start.Host.Tabs.SelectedTab.Controls[0];
            // A statement out of its indentation, below non-ASCII text, which the formatter moves two columns left.
            box.Text = box.Text.Replace("  FSize := 0;", "    FSize := 0;");
            int line = box.Text.Substring(0, box.Text.IndexOf("FSize := 0;")).Split('\n').Length;
            IOTAEditView view = ((IOTASourceEditor)ElreviaIDE.ModuleServices.CurrentModule.CurrentEditor).GetEditView(0);
            view.CursorPos = new OTAEditPos(5, line);
            view.BookmarkToggle(2);
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 100 };
            answer.Tick += (s, e) =>
            {
                foreach (Form dialog in Application.OpenForms.Cast<Form>().ToArray())
                    answerQuestion(dialog);
            };
            answer.Start();
            try
            {
                Opened(menu)[item].PerformClick();

                OTACharPos mark = view.GetBookmarkPos(2);
                Assert.Equal("  FSize := 0;", box.Text.Split('\n')[mark.Line - 1].TrimEnd('\r'));
                Assert.Equal(2, mark.CharIndex);
            }
            finally
            {
                answer.Stop();
                view.ClearAllBookmarks();
                start.Host.CloseDockable(start.SecondUnit);
            }
        }

        [Fact]
        public void WhileAUnitIsEditedTheClassBrowserStaysBesideItAndExploreClassSelectsTheClassAtTheCaret()
        {
            TreeView browser = (TreeView)start.Host.Interop.GetClassBrowser().Control.Controls.Find("treeView1", true).Single();
            // The project's source model loads in the background.
            for (int i = 0; i < 200 && (browser.Nodes.Count == 0 || browser.Nodes[0].Nodes.Count == 0); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            start.Host.OpenEditor(start.Unit);
            TextBox box = (TextBox)start.Host.Tabs.SelectedTab.Controls[0];
            box.SelectionStart = box.Text.IndexOf("TShape = class") + 2;
            try
            {
                ToolStripItem explore = Opened("SearchMenu")["SearchExploreClassItem"];
                Assert.True(explore.Available);
                explore.PerformClick();

                Assert.StartsWith("TShape", browser.SelectedNode.Text);
            }
            finally
            {
                start.Host.CloseDockable(start.Unit);
            }
        }
    }
}
