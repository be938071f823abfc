/*
 * Shows the C++ class browser: project files are parsed on a background thread, each result is
 * folded into the shared NanoPool and mirrored into the tree, and the member list follows the
 * selected node. Parse callbacks arrive on the worker thread, so every tree change is marshalled
 * to the UI thread with treeView1.Invoke. A refresh clears the tree and the timestamp cache before
 * parsing, while focus changes reparse only files whose write time changed. After each project
 * pass, a summary of the pool is written to a file and shown in a top node named "metrics".
 */
using Elrevia.Together.InternalAPI.IDEInterop;
using com.elrevia.cbuilder.parser;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using ClassBrowser.impl.view;

namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
    class ClassTreeParser : global::ClassBrowser.impl.view.ClassTree
    {
        /// <summary>
        /// Counters for the current dump, replaced at the start of each dump.
        /// </summary>
        private MetricsCounter metrics;
        /// <summary>
        /// Summary of the last successful dump, returned when a dump is skipped or fails.
        /// </summary>
        private String lastMetricsString = String.Empty;

        private ParserInterface parserInterface;

        private ParserTreeUpdater updater;

        public ClassTreeParser(ClassBrowserFacade facade)
            : base(facade)
        {
            // wire up the corrext events
            this.treeView1.BeforeExpand += new TreeViewCancelEventHandler(treeView1_BeforeExpand);
            this.treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);

            this.treeView1.GotFocus += new EventHandler(treeView1_GotFocus);
            this.treeView1.LostFocus += new EventHandler(treeView1_LostFocus);
            this.listViewMembers.GotFocus += new EventHandler(listViewMembers_GotFocus);

            this.updater = new ParserTreeUpdater(this.treeView1, this.Facade);

            this.parserInterface = new ParserInterface();
            // Runs on the parser thread once per parsed file. Invoke waits for the UI thread, so
            // results are applied one file at a time, in parse order.
            this.parserInterface.OnFileParsed += (sm) =>
            {
                MethodInvoker i = () => { this.updater.update(sm); };
                this.treeView1.Invoke(i);
            };
            this.parserInterface.OnProjectParsed += (_duration) =>
            {
                MethodInvoker i = () =>
                {
                    String diag = dumpEverything("c:\\classbrowser-structurepane.txt");

                    // The summary node is found by name and is created and placed first only once.
                    // After that, only its text changes.
                    TreeNode[] md_nodes = this.treeView1.Nodes.Find("metrics", false);
                    TreeNode md_node = (md_nodes.Length > 0) ? md_nodes[0] : null;
                    if (null == md_node)
                    {
                        md_node = new ParserTreeNode_Metrics();
                        md_node.Name = "metrics";
                        this.treeView1.Nodes.Insert(0, md_node);
                        this.treeView1.Sort();
                    }

                    md_node.Text = diag;
                };

                this.treeView1.Invoke(i);
            };
            // Registers itself as NanoPool.Instance, which the updater and the namespace nodes
            // rely on once parse results arrive.
            new NanoPool();
        }

        /// <summary>
        /// Once set, later project passes reuse lastMetricsString; only a refresh with no IDE
        /// project clears it.
        /// </summary>
        private bool dumpedFlag;

        private void treeView1_AfterSelect(Object sender, EventArgs e)
        {
            this.updateMemberView();
            this.treeView1.Focus();
        }


        private void treeView1_BeforeExpand(Object sender, TreeViewCancelEventArgs e)
        {
            ParserTreeNode pn = e.Node as ParserTreeNode;
            fetchAndExpand(pn);
        }

        /// <summary>
        /// Fills a node lazily the first time it is opened. Only a node that TVUtil still reports
        /// as unexpanded is touched: its children are cleared and fetched anew, and each child is
        /// made expandable and collapsed so that its own first expansion fetches in turn.
        /// </summary>
        internal void fetchAndExpand(ParserTreeNode pn)
        {
            if (global::ClassBrowser.impl.view.TVUtil.isUnexpanded(pn))
            {
                this.treeView1.BeginUpdate();
                pn.Nodes.Clear();
                pn.FetchChildNodes();
                foreach (ParserTreeNode tn in pn.Nodes)
                {
                    global::ClassBrowser.impl.view.TVUtil.makeExpandable(tn);
                    tn.Collapse();
                }
                this.treeView1.EndUpdate();
            }
        }

        private void treeView1_GotFocus(Object sender, EventArgs e)
        {
            updateOnGotFocus();
        }

        private void treeView1_LostFocus(Object sender, EventArgs e)
        {
        }

        private void listViewMembers_GotFocus(Object sender, EventArgs e)
        {
            updateOnGotFocus();
        }

        /// <summary>
        /// Full rebuild: the tree is emptied and totalUpdate drops all timestamps before parsing,
        /// so every file counts as changed. Without a project, nothing is parsed and the dump flag
        /// is cleared.
        /// </summary>
        protected override void doRefreshClassView()
        {
            if (null != this.Facade.IdeProject)
            {
                this.ensureImageListsLoaded();
                this.treeView1.BeginUpdate();
                this.treeView1.Nodes.Clear();
                this.parserInterface.totalUpdate();
                this.parserInterface.startParsing(this.Facade.IdeProject);
                this.treeView1.EndUpdate();
            }
            else
            {
                dumpedFlag = false;
            }
        }

        protected override void updateMemberView()
        {
            this.listViewMembers.BeginUpdate();
            // ListView.Clear also removes the columns, so they are added again below to match the
            // item's three cells.
            this.listViewMembers.Clear();
            if (this.getSelectedElement() != null)
            {
                // Only the first declaration's members are listed, and only when that declaration
                // is a scope declaration.
                IBaseDecl decl = getSelectedElement().ParserDecl[0];
                List<ParserMemberListItem> items;
                if (decl is CPPScopeDecl)
                    items = members2List((CPPScopeDecl)decl);
                else
                    items = null;

                if (null != items)
                {
                    // These widths are placeholders; each column is fitted to its content once the
                    // items are in.
                    ColumnHeader raca = this.listViewMembers.Columns.Add("", 20);
                    ColumnHeader accessibility = this.listViewMembers.Columns.Add("", 20);
                    ColumnHeader cabecalho = this.listViewMembers.Columns.Add("", 0);

                    items.ForEach(i => { this.listViewMembers.Items.Add(i); });

                    raca.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    accessibility.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    cabecalho.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                }
            }

            this.listViewMembers.EndUpdate();
        }

        /// <summary>
        /// Collects the direct member declarations of one scope, in declaration order, whose flags
        /// share a bit with 0x0FC00000. Anything else is skipped, and no match gives an empty list.
        /// </summary>
        private List<ParserMemberListItem> members2List(CPPScopeDecl scope)
        {
            List<ParserMemberListItem> items = new List<ParserMemberListItem>();
            int count = scope.getDeclarationCount();
            for (int i = 0; i < count; ++i)
            {
                IBaseDecl decl = scope.getDeclaration(i);
                if (decl is CPPMemberDecl && (0 != (decl.getFlags() & 0x0FC00000)))
                {
                    items.Add(new ParserMemberListItem((CPPMemberDecl)decl));
                }
            }
            return items;
        }

        private NanoContainer getSelectedElement()
        {
            if (null == this.treeView1.SelectedNode)
                return null;
            return ((ParserTreeNode)this.treeView1.SelectedNode).NanoContainer;
        }

        protected override void createPopupMenuActions()
        {
        }

        /// <summary>
        /// Each focus gain starts an incremental parse, which returns at once if a parse is still
        /// running.
        /// </summary>
        protected override void updateOnGotFocus()
        {
            base.updateOnGotFocus();
            this.treeView1.BeginUpdate();
            this.parserInterface.startParsing(this.Facade.IdeProject);
            this.treeView1.EndUpdate();
        }

        protected override void memberList_DoubleClick(object sender, EventArgs e)
        {
            ParserMemberListItem items = (ParserMemberListItem)this.listViewMembers.SelectedItems[0];
            invokeDefaultAction(items);
        }

        protected override void treeView_DoubleClick(object sender, EventArgs e)
        {
            invokeDefaultAction(this.getSelectedElement());
        }

        /// <summary>
        /// Opens the file of the first parser declaration at its start line; a null context does
        /// nothing.
        /// </summary>
        private void invokeDefaultAction(NanoParticle context)
        {
            if (null == context)
                return;
            String file = context.ParserDecl[0].getFile().getPath();
            IdeService.Instance.OpenSourceFile(file, context.ParserDecl[0].getStartLine());
        }

        /// <summary>
        /// A single right click selects the node under the pointer, which fires AfterSelect and
        /// rebuilds the member list.
        /// </summary>
        protected override void treeView_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                global::ClassBrowser.impl.view.CBTreeNode cbtn = treeView1.GetNodeAt(e.X, e.Y) as global::ClassBrowser.impl.view.CBTreeNode;
                if (null != cbtn)
                {
                    if (e.Button == MouseButtons.Right &&
                        e.Clicks == 1)
                    {
                        treeView1.SelectedNode = cbtn as TreeNode;
                    }
                }
            }
            catch (Exception exc)
            {
            }
        }

        protected override void treeView1_KeyDown(object sender, KeyEventArgs e)
        {
        }

        protected override void listViewMembers_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Writes each pooled namespace and, recursively, its classes and members, one per line,
        /// and returns a summary such as "2 namespaces; 5 classes; 31 members". The pool's lock,
        /// which is also taken around its dictionary inserts, is held while the namespaces are
        /// copied and dumped. An IO or access failure returns the previous summary and leaves the
        /// flag unset, so the next pass tries again.
        /// </summary>
        public String dumpEverything(String filename)
        {
            if (this.dumpedFlag)
                return this.lastMetricsString;
            try
            {
                using (StreamWriter writer = new StreamWriter(filename))
                {
                    writer.WriteLine("Gruuuu...");

                    metrics = new MetricsCounter();

                    lock (NanoPool.Instance)
                    {
                        List<NanoNamespace> nl = new List<NanoNamespace>();
                        foreach (NanoNamespace c in NanoPool.Instance.Namespaces)
                        {
                            nl.Add(c);
                        }
                        foreach (NanoNamespace n in nl)
                        {
                            this.dump(writer, n);
                        }
                    }
                }
            }
            catch (IOException)
            {
                return this.lastMetricsString;
            }
            catch (UnauthorizedAccessException)
            {
                return this.lastMetricsString;
            }
            this.dumpedFlag = true;

            return lastMetricsString = String.Format("{0} namespaces; {1} classes; {2} members", metrics.namespaces, metrics.classes, metrics.members);
        }

        private class MetricsCounter
        {
            public int namespaces, classes, members;

            public MetricsCounter()
            {
                namespaces = classes = members = 0;
            }
        }

        /// <summary>
        /// Works depth-first: it counts the container by type, writes its line, writes and counts
        /// the listed members of each of its scope declarations, then recurses into its children.
        /// </summary>
        private void dump(StreamWriter writer, NanoContainer n)
        {
            if (n is NanoClass)
                ++metrics.classes;
            if (n is NanoNamespace)
                ++metrics.namespaces;

            writer.WriteLine(n.ToString());
            foreach (IBaseDecl decl in n.ParserDecl)
            {
                List<ParserMemberListItem> items;
                if (decl is CPPScopeDecl)
                {
                    CPPScopeDecl scope = (CPPScopeDecl)decl;
                    items = this.members2List(scope);
                }
                else
                    items = null;

                if (null != items)
                {
                    foreach (ParserMemberListItem item in items)
                    {
                        writer.WriteLine(item.ToString());
                        ++metrics.members;
                    }
                }
            }

            foreach (NanoContainer c in n.Children)
            {
                this.dump(writer, c);
            }
        }
    }
}
