/*
 * Hosts a class tree above a member list and adds an incremental name lookup to the tree. Typing
 * in the lookup bar restarts a half-second timer. When the timer fires, a CoopLookup walks the
 * project's namespaces and classes breadth-first. It does this in short timer-driven slices on the
 * UI thread, inserting each match into the tree through the subclass-supplied Updater. Matches
 * collect in a FoundSelection that is sorted, highlighted and cycled with Space. Subclasses fill
 * the tree and member list through the virtual hooks the base class calls.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;

using System.Drawing;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Resources;
using ClassBrowser.impl.actions;
using ResourceLoading;

namespace ClassBrowser.impl.view {
    // Base class with a single TreeView control to be used by ClassTree
    // subclasses.  Implements most of IClassTree.

    public class ClassTree : UserControl, Elrevia.Together.ClassBrowser.IClassTree {
        /// <summary>
        /// Half a second, the same value the lookup bar's debounce timer is given in
        /// lookupBarTextChanged.
        /// </summary>
        public const int LOOKUP_TIMER_INTERVAL = 500;

        public delegate void TickerDelegate ();

        /// <summary>
        /// Installed as the TreeView's node sorter; ordering is whatever CBTreeNode.CompareTo
        /// defines.
        /// </summary>
        private class TreeNodeComparer : Comparer<CBTreeNode> {
            public override int Compare(CBTreeNode x,CBTreeNode y) {
                return x.CompareTo(y);
            }
        }

        private ClassBrowserFacade myFacade;
        protected CBMenuAction defaultAction;
        protected CBMenuAction shiftDefaultAction;
        private ClassTreeTooltip myToolTip;

        /// <summary>
        /// Zero means the member panel is showing; any other value is the splitter distance saved
        /// when the panel was collapsed by a double click.
        /// </summary>
        private int panel2height = 0;

        private Timer highlightTimer;

        /// <summary>
        /// Bit flags for eventMask; a cleared bit tells handlers to ignore that event, and the
        /// default 255 has every bit set.
        /// </summary>
        protected struct EventMask {
            public const int AfterSelect=1;
            public const int BeforeExpand=2;
            public const int GotFocus=4;
            public const int LostFocus=8;
        }

        protected int eventMask = 255;
        #region lookup/highlight

        /// <summary>
        /// Runs one lookup in slices driven by a WinForms timer so the UI stays responsive; each
        /// Tick pulls matches from a lazy enumerator for up to 180 ms, then yields back to the
        /// message loop.
        /// </summary>
        private class CoopLookup {
            private IEnumerator<SciElement> foundEnumerator;
            private FoundSelection foundSelection;
            private Timer coopTimer = new Timer();
            private System.Action<object> finishedAction;
            private System.Action<object> tickAction;
            private ClassTreeUpdater updater;
            private SciTreeNode first; 

            public CoopLookup(IEnumerable<SciElement> elements, FoundSelection foundSelection,
                ClassTreeUpdater updater, System.Action<object> finished, System.Action<object> tick) {
                this.foundSelection = foundSelection;
                this.updater = updater;
                this.finishedAction = finished;
                tickAction = tick;
                // The shared selection is emptied here, so results of any earlier lookup are
                // dropped before the first tick.
                foundSelection.clear();
                foundEnumerator = elements.GetEnumerator();
                coopTimer.Interval = 250;
                coopTimer.Tick += new EventHandler(tock);
                coopTimer.Start();
            }

            public void Stop() {
                coopTimer.Stop();
            }

            /// <summary>
            /// The timer is stopped before each step and restarted only after an element was
            /// handled, so once the enumerator is exhausted it stays stopped and finishedAction
            /// runs exactly once.
            /// </summary>
            private void tock(object sender, EventArgs e) {
                DateTime start = System.DateTime.Now;

                if(tickAction!=null) tickAction(null);

                while ((System.DateTime.Now - start).TotalMilliseconds < 180) {
                    coopTimer.Stop();
                    if (foundEnumerator.MoveNext()) {
                        SciElement sciElement = foundEnumerator.Current;
                        
                        // Inserting may yield several nodes for one element; each is recorded and
                        // tinted the same pale yellow that highlight mode 1 uses.
                        SciTreeNode[] found = updater.insertNode(sciElement);
                        foreach (SciTreeNode tn in found) {
                            if(first==null) first = tn;
                            foundSelection.Add(tn);
                            tn.BackColor = Color.FromArgb(255, 255, 180);
                        }
                        coopTimer.Start();
                    }
                    else {
                        coopTimer.Stop();
                        foundSelection.Sort();
                        finishedAction(null);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Ordered list of matched nodes plus a cursor; current is -1 while the list is empty and
        /// an index into elements otherwise.
        /// </summary>
        private class FoundSelection {
            public List<TreeNode> elements = new List<TreeNode>();
            private int current = -1;

            public void clear() {
                elements.Clear();
                current = -1;
            }
            public void Add(TreeNode tn) {
                elements.Add(tn);
                if (current < 0) current = 0;
            }

            /// <summary>
            /// Sorts by qualified name, ignoring case, with '@' swapped for ']' first, so at any
            /// position '@' sorts after letters and digits rather than before them. Every node must
            /// be a SciTreeNode or the cast fails.
            /// </summary>
            private static Comparison<TreeNode> scitNodeNameCompare = 
                delegate(TreeNode t1, TreeNode t2) {
                    return
                    string.Compare(((SciTreeNode)t1).SciElement.QualifiedName.Replace('@', ']'),
                    ((SciTreeNode)t2).SciElement.QualifiedName.Replace('@', ']'), StringComparison.OrdinalIgnoreCase);
                }; 

            public void Sort() {
                elements.Sort(scitNodeNameCompare);
                current = (elements.Count == 0) ? -1 : 0;
            }
            public bool IsEmpty {
                get { return (elements.Count == 0); }
            }
            public int CurrentIndex {
                get {
                    return current;
                }
            }
            public TreeNode Current {
                get {
                    return (current < 0) ? null : elements[current];
                }
            }
            /// <summary>
            /// Moves the cursor with wraparound: with 3 elements, 2 advanced by 1 gives 0, and 0
            /// advanced by -1 gives 2. The modulo needs a non-empty list, which the Space handler
            /// checks first.
            /// </summary>
            public void advanceCurrent(int by) {
                current = ((current + by) < 0) ?
                    elements.Count - 1 : (current + by) % elements.Count;
            }
        }

        /// <summary>
        /// Depth-first, eager collection of the root and every nested class and namespace whose
        /// name contains text; this comparison is case-sensitive, unlike isLookupMatch.
        /// </summary>
        private List<SciElement> findSciElements(SciElement root, string text){
            List<SciElement> found=new List<SciElement>();
            
            if(root.Name != null && root.Name.IndexOf(text)!=-1) found.Add(root);

            foreach (SciElement tempRoot in Utils.getClassesAndNamespaces(root)) {
                found.AddRange(findSciElements(tempRoot, text));
            }

            return found;
        }

        private bool isLookupMatch(string test, string pattern) {
            return (test.IndexOf(pattern, System.StringComparison.InvariantCultureIgnoreCase)!=-1);
        }

        /// <summary>
        /// Lazy breadth-first search: the root is tested first, then each level of classes and
        /// namespaces in turn. Nothing is computed until the caller calls MoveNext, which lets
        /// CoopLookup spread the work over timer ticks.
        /// </summary>
        private IEnumerable<SciElement> cooperativeFindSciElements(SciElement root, string text) {
            List<SciElement> pendingElements = new List<SciElement>();
            List<SciElement> childElements = new List<SciElement>();

            if (root.Name != null && isLookupMatch(root.Name, text)) {
                yield return root;
            }
            foreach (SciElement tempRoot in Utils.getClassesAndNamespaces(root)) {
                pendingElements.Add(tempRoot);
            }

            // childElements gathers the next level while pendingElements is iterated, because the
            // list being enumerated cannot be modified inside the foreach.
            while (pendingElements.Count > 0) {
                foreach (SciElement parentElement in pendingElements) {
                    if (isLookupMatch(parentElement.Name, text)) yield return parentElement;
                    foreach (SciElement tempRoot in Utils.getClassesAndNamespaces(parentElement)) {
                        childElements.Add(tempRoot);
                    }
                }
                pendingElements.Clear();
                pendingElements.AddRange(childElements);
                childElements.Clear();
            }
        }

        /// <summary>
        /// Synchronous form of the lookup: it clears old highlights, finds all matches at once,
        /// inserts and sorts them, then highlights them with mode 1 inside one
        /// BeginUpdate/EndUpdate pair.
        /// </summary>
        protected void lookupNodesByText(string text) {
            decorateHighlight(foundSelection, 0);
            foundSelection.clear();
            text = text.Trim();
            // Queries shorter than two characters after trimming only clear the previous
            // highlight.
            if (text.Length < 2) return;
            try {
                // The Regex is built only to reject text that does not parse as a pattern; the
                // search itself uses plain substring tests.
                Regex r=new Regex(text);
            } catch (Exception) {
                return;
            }
            List<SciElement> found = findSciElements(Facade.SciProject.RootNamespace, text);
 
            treeView1.BeginUpdate();

            SciTreeNode selectMe = null;

            foreach (SciElement sciElement in found) {
                SciTreeNode[] nodes = Updater.insertNode(sciElement);
                foreach (SciTreeNode tn in nodes) {
                    if (selectMe == null) selectMe = tn;
                    foundSelection.Add(tn);
                }
            }
            foundSelection.Sort();

            decorateHighlight(foundSelection, 1);
            treeView1.EndUpdate();
        }


		/// <summary>
		/// Lookup used by the lookup bar: cancels any running CoopLookup, resets highlights and
		/// starts a new one. Highlighting and the return of focus to the lookup bar happen in the
		/// finished callback, after the last element is processed.
		/// </summary>
		protected void lookupNodesByText_coop(string text) {
            if (coopLookup != null) {
                coopLookup.Stop();
                coopLookup = null;
            }
            decorateHighlight(foundSelection, 0);
            foundSelection.clear();
            text = text.Trim();
			if(text.Length < 2) return;
            try 
            {
                Regex r=new Regex(text,RegexOptions.IgnoreCase);
            } catch (Exception) {
                return;
            }
            // Without a loaded project no lookup starts, and coopLookup stays null after the
            // cancel above.
            if(Facade.SciProject!=null)
            {
                IEnumerable<SciElement> enumerable = cooperativeFindSciElements(Facade.SciProject.RootNamespace, text);
                coopLookup = new CoopLookup(enumerable, foundSelection, Updater,
                    delegate { 	
                        treeView1.BeginUpdate();
                        decorateHighlight(foundSelection, 1);
                        treeView1.EndUpdate();
                        lookupBar.Focus();
                    },
                    new System.Action<object>(animateLookup));
            }
        }

        /// <summary>
        /// Selects a node with the AfterSelect bit cleared so selection handlers that check
        /// eventMask skip it, then restores the previous mask and refreshes the member list itself.
        /// A null node leaves the selection unchanged but still refreshes the members.
        /// </summary>
        protected void selectClassTreeNodeQuietly(TreeNode tn) {
            int oldMask=eventMask;
            eventMask &= ~EventMask.AfterSelect;
            if (tn != null) {
                treeView1.SelectedNode=tn;
                treeView1.SelectedNode.EnsureVisible();
            }
            eventMask = oldMask;
            updateMemberView();
        }

        /// <summary>
        /// Mode 0 restores the window background, 1 tints pale yellow and scrolls each node into
        /// view, 2 and 3 use stronger yellows. Any non-zero mode also selects the selection's
        /// current node quietly.
        /// </summary>
        private void decorateHighlight(FoundSelection selection, int mode) {
            treeView1.BeginUpdate();
            selection.elements.ForEach(
                delegate(TreeNode t) {
                    switch (mode) {
                        case 0: 
                            t.BackColor = SystemColors.Window;
                            break;
                        case 1:
                            t.BackColor = Color.FromArgb(255,255,180);
                            t.EnsureVisible();
                            break;
                        case 2:
                            t.BackColor = Color.FromArgb(255,255,100);
                            break;
                        case 3:
                            t.BackColor = Color.Yellow;
                            break;
                    }                    
                });

            if (mode!=0) {
                selectClassTreeNodeQuietly(selection.Current);
            }
            treeView1.EndUpdate();
        }

        #endregion

        private FoundSelection foundSelection=new FoundSelection();
        private CoopLookup coopLookup;

        private System.ComponentModel.IContainer components;
        private SplitContainer splitContainer;
        protected TreeView treeView1;
        protected ListView listViewMembers;
        protected ContextMenuStrip membersPopupMenu;
        private Label lookupMagglassLabel;
        private Panel lookupPanel;
        private MaskedTextBox lookupBar;
        private ImageList lookupAnimation;
         #region init

        /// <summary>
        /// InitializeComponent must run first because every later step uses the designer-created
        /// controls. The virtual calls here run subclass overrides before the subclass constructor
        /// body has executed.
        /// </summary>
        public ClassTree(ClassBrowserFacade facade) {
            InitializeComponent();
            facade.setClassTree(this);

            myFacade = facade;

            this.GotFocus += new EventHandler(ClassTree_GotFocus);
            
            treeView1.TreeViewNodeSorter = new TreeNodeComparer();
            createPopupMenuActions();

            myToolTip = new ClassTreeTooltip(treeView1);

            refreshClassView();

            // Each of the three controls gets its own HelperListener, all with the same help
            // identifier, so help is handled wherever focus is.
            this.HelpRequested+=new HelpEventHandler(new Elrevia.Together.ClassBrowser.Impl.HelperListener("quavabex5:13818").HelpRequested);
            treeView1.HelpRequested += new HelpEventHandler(new Elrevia.Together.ClassBrowser.Impl.HelperListener("quavabex5:13818").HelpRequested);
            listViewMembers.HelpRequested+=new HelpEventHandler(new Elrevia.Together.ClassBrowser.Impl.HelperListener("quavabex5:13818").HelpRequested);

            splitContainer.Paint+=new PaintEventHandler(splitContainer_Paint);
           
			highlightTimer = new Timer();
			highlightTimer.Tick += new EventHandler(highlightTimer_Tick);

            
        }

        public void mouseMove(MouseEventArgs e) {
            this.OnMouseMove(e);
        }

        public void mouseClick(MouseEventArgs e) {
            this.OnMouseClick(e);
        }

        /// <summary>
        /// Resolves the destination to its class: a member maps to its containing class, a class
        /// part to its corresponding class, and wrappers are unwrapped first. It then selects the
        /// class's existing tree node or inserts one through Updater. Objects that resolve to no
        /// class are ignored.
        /// </summary>
        public void navigateTo(Object dest) {
            Elrevia.SCI.SciObject destination = dest as SciObject;
            if(destination!=null) {
                if(destination is SciElementWrapper) destination = ((SciElementWrapper)destination).AsSciElement;
                Elrevia.SCI.SciClass sciClass=null;
                if(destination is Elrevia.SCI.SciMember) sciClass = ((Elrevia.SCI.SciMember)destination).ContainingClass;
                else if(destination is Elrevia.SCI.SciClassPart) sciClass = ((Elrevia.SCI.SciClassPart)destination).CorrespondingClass;
                else sciClass = destination as Elrevia.SCI.SciClass;
                if(sciClass != null){
                    sciClass = SciElementWrapper.wrap(sciClass);
                    List<SciTreeNode> nodes = TVUtil.findTreeNodes(sciClass, treeView1.Nodes);
                    if(nodes.Count > 0) { 
                        selectClassTreeNodeQuietly((TreeNode) nodes[0]);
                    }
                    else {
                        SciTreeNode[] insertedNodes = Updater.insertNode(sciClass);  
                        if(insertedNodes.Length > 0) {
                            selectClassTreeNodeQuietly(insertedNodes[0]);
                        } 
                    }
                }
            }
        }

        protected virtual void createPopupMenuActions() {}

        protected virtual void memberList_DoubleClick(object sender, EventArgs e) {}
        protected virtual void treeView_DoubleClick(object sender, EventArgs e) {}

        protected virtual void treeView_MouseDown(object sender, MouseEventArgs e){}

        /// <summary>
        /// Space steps through lookup matches, and Shift+Space steps backwards. Unlike the quiet
        /// selection, this assignment raises AfterSelect normally.
        /// </summary>
        protected virtual void treeView1_KeyDown(object sender, KeyEventArgs e) {
            Keys key = e.KeyCode;
            switch (key) {
                case Keys.Space:
                    if (!foundSelection.IsEmpty) {
                        foundSelection.advanceCurrent(e.Shift ? -1 : 1);
                        treeView1.SelectedNode = foundSelection.Current;
                    }

                    break;
            }
        }

        protected virtual void listViewMembers_KeyDown(object sender,KeyEventArgs e)
        {}

        public ClassBrowserFacade Facade {
            get { return myFacade; }
        }

        void ClassTree_GotFocus(object sender, EventArgs e) {
        }

        private void lookupBar_GotFocus(object sender, EventArgs e) {
            updateOnGotFocus();
        }

        /// <summary>
        /// The base class has no updater; the lookup and navigateTo paths rely on a subclass
        /// overriding this.
        /// </summary>
        internal virtual ClassTreeUpdater Updater {
            get { return null; }
        }
        protected virtual void updateOnGotFocus() {}

        /// <summary>
        /// Assigns the shared image list to both views only once, using the tree's ImageList as the
        /// already-loaded marker.
        /// </summary>
        protected void ensureImageListsLoaded() {
            if (treeView1.ImageList==null) {
                treeView1.ImageList=ImageCache.Instance.ImageList;
                listViewMembers.SmallImageList=ImageCache.Instance.ImageList;
            }
        }

        protected virtual void updateMemberView() {}

        /// <summary>
        /// Does nothing unless the facade reports Listening2. It shows a bold loading placeholder
        /// and the lookup bar only when a project is loaded, and otherwise clears and hides the
        /// bar. Clearing foundSelection first keeps the cursor from pointing at nodes removed by
        /// Nodes.Clear.
        /// </summary>
        public void refreshClassView() {
            if(!Facade.Listening2) return;
            treeView1.BeginUpdate();
            treeView1.Nodes.Clear();
            if (Facade.SciProject!=null) {
                string loading = ResourcesAccess.ResManager.CallerResourceProvider().GetString("loading_cb")+" *";
                TreeNode loadingNode=new TreeNode(loading,100,100);
                loadingNode.NodeFont=new Font(Font,FontStyle.Bold);
                treeView1.Nodes.Add(loadingNode);
                lookupBar.Visible=true;
            }
            else {
                lookupBar.Text=string.Empty;
                lookupBar.Visible=false;
            }
            foundSelection.clear();
            doRefreshClassView();
            myToolTip.Active=true;
            treeView1.EndUpdate();
            updateMemberView();
        }

        protected virtual void doRefreshClassView() {}

        #endregion

        #region member list stuff

        protected virtual bool isAsyncBusy() {
            return false;
        }
        protected virtual void asyncWait() {}
        public virtual void asyncAbort(){}

        /// <summary>
        /// Each member action item's visibility, and that of its separator, is recomputed every
        /// time the menu opens.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e) {
            foreach (Object item in membersPopupMenu.Items) {
                if(item is MemberPopupMenuItem) {
                    bool isVisible = ((MemberPopupMenuItem)item).IsActionVisible;
                    ((MemberPopupMenuItem)item).Visible = isVisible;
                    ((MemberPopupMenuItem)item).SeparatorBeforeVisible = isVisible;
                }
            }
        }
        #endregion

        /// <summary>
        /// Double-clicking the splitter collapses the member panel by moving the splitter to the
        /// bottom; the next double click restores the saved distance and resets panel2height to
        /// zero.
        /// </summary>
        private void splitterDoubleClick(object sender, EventArgs e) {
            if(panel2height==0) {
                panel2height = splitContainer.SplitterDistance;
                splitContainer.SplitterDistance=splitContainer.Height;
                return;
            }
            splitContainer.SplitterDistance=panel2height;
            panel2height=0;
        }

        private bool isCollapsed() { return (panel2height!=0);}

        /// <summary>
        /// Draws a small triangle 20 pixels into the splitter. With the splitter at (0,187) the
        /// points become (20,187), (24,187) and (22,189), pointing down. When collapsed, the Y
        /// offsets are negated before offsetting, so it points up.
        /// </summary>
        private void splitContainer_Paint(object sender, PaintEventArgs e) {
            Rectangle splitterRect = splitContainer.SplitterRectangle;

            Brush brush = Brushes.SkyBlue;
            brush = new Pen(SystemColors.ControlText).Brush;
            Point[] p=new Point[4] {
                new Point(0,-1),
                new Point(4,-1),
                new Point(2,+1),
                new Point(0,-1) };
            if(isCollapsed())
                for(int i =0;i<p.Length; i++) p[i].Y=-p[i].Y;
            Point loc=splitterRect.Location;
            loc.Offset(20,1);
            for(int i =0;i<p.Length; i++) p[i].Offset(loc);
            
            e.Graphics.FillPolygon(brush, p);
            e.Graphics.DrawLines(new Pen(SystemColors.ControlText), p);

        }

        /// <summary>
        /// Expanding and then collapsing raises the tree's expand events for the node and leaves it
        /// collapsed.
        /// </summary>
        protected virtual void fillClassTreeNode(TreeNode n) {
            n.Expand();
            n.Collapse();
        }

        /// <summary>
        /// Return forces the same debounce path as typing, so a lookup can be re-run on unchanged
        /// text.
        /// </summary>
        private void lookupBarKeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode==Keys.Return) lookupBarTextChanged(sender,new System.EventArgs());
        }

        /// <summary>
        /// Debounce: each change restarts the 500 ms timer, so the lookup runs only after typing
        /// pauses. While an async operation is busy, the timer is stopped and that change starts no
        /// lookup.
        /// </summary>
        private void lookupBarTextChanged(object sender, EventArgs e) {
            if(isAsyncBusy()) {
                highlightTimer.Stop();
            } 
            else {
                if(highlightTimer.Enabled) { 
                    highlightTimer.Stop();
                    highlightTimer.Enabled=false;
                }
                highlightTimer.Interval=500;
                highlightTimer.Enabled=true;
            }
        }

        /// <summary>
        /// One-shot: the timer disables itself before starting the cooperative lookup on the bar's
        /// current text.
        /// </summary>
        private void highlightTimer_Tick(object sender, EventArgs e) {
            highlightTimer.Stop();
            highlightTimer.Enabled=false;
            lookupNodesByText_coop(lookupBar.Text);
        }
        /// <summary>
        /// Clicking selects non-blank text for easy replacement; whitespace-only text is cleared
        /// instead.
        /// </summary>
        private void lookupBarMouseClick(object sender, MouseEventArgs e) {
			if(lookupBar.Text.Trim().Length!=0) lookupBar.SelectAll();
			else lookupBar.Text = string.Empty;
			lookupBar.Focus();
        }

        #region animation thingie
        /// <summary>
        /// Called on each CoopLookup tick to advance the magnifier image, so starting from index 0
        /// the first tick shows index 1, then 2, and so on.
        /// </summary>
        private void animateLookup(object o) {
            lookupMagglassLabel.ImageIndex = 
                (lookupMagglassLabel.ImageIndex%lookupMagglassLabel.ImageList.Images.Count)+1;
        }
        #endregion

        #region InitializeComponent()

        /// <summary>
        /// Disposes the designer's component container, which owns the popup menu and the animation
        /// image list.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ClassTree));
			this.splitContainer = new System.Windows.Forms.SplitContainer();
			this.lookupPanel = new System.Windows.Forms.Panel();
			this.lookupMagglassLabel = new System.Windows.Forms.Label();
			this.lookupBar = new System.Windows.Forms.MaskedTextBox();
			this.treeView1 = new System.Windows.Forms.TreeView();
			this.membersPopupMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.listViewMembers = new System.Windows.Forms.ListView();
			this.lookupAnimation = new System.Windows.Forms.ImageList(this.components);
			this.splitContainer.Panel1.SuspendLayout();
			this.splitContainer.Panel2.SuspendLayout();
			this.splitContainer.SuspendLayout();
			this.lookupPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainer
			// 
			this.splitContainer.BackColor = System.Drawing.SystemColors.Control;
			this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer.ForeColor = System.Drawing.SystemColors.ControlText;
			this.splitContainer.Location = new System.Drawing.Point(0, 0);
			this.splitContainer.Margin = new System.Windows.Forms.Padding(0);
			this.splitContainer.Name = "splitContainer";
			this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// splitContainer.Panel1
			// 
			this.splitContainer.Panel1.Controls.Add(this.lookupPanel);
			this.splitContainer.Panel1.Controls.Add(this.treeView1);
			// 
			// splitContainer.Panel2
			// 
			this.splitContainer.Panel2.Controls.Add(this.listViewMembers);
			this.splitContainer.Panel2MinSize = 0;
			this.splitContainer.Size = new System.Drawing.Size(244, 316);
			this.splitContainer.SplitterDistance = 187;
			this.splitContainer.SplitterWidth = 3;
			this.splitContainer.TabIndex = 1;
			this.splitContainer.TabStop = false;
			this.splitContainer.DoubleClick += new System.EventHandler(this.splitterDoubleClick);
			// 
			// lookupPanel
			// 
			this.lookupPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
			this.lookupPanel.BackColor = System.Drawing.SystemColors.Window;
			this.lookupPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.lookupPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lookupPanel.Controls.Add(this.lookupMagglassLabel);
			this.lookupPanel.Controls.Add(this.lookupBar);
			this.lookupPanel.Location = new System.Drawing.Point(0, 0);
			this.lookupPanel.Name = "lookupPanel";
			this.lookupPanel.Size = new System.Drawing.Size(243, 24);
			this.lookupPanel.TabIndex = 2;
			// 
			// lookupMagglassLabel
			// 
			this.lookupMagglassLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.lookupMagglassLabel.AutoSize = true;
			this.lookupMagglassLabel.ImageIndex = 0;
			this.lookupMagglassLabel.ImageList = this.lookupAnimation;
			this.lookupMagglassLabel.Location = new System.Drawing.Point(3, 3);
			this.lookupMagglassLabel.Name = "lookupMagglassLabel";
			this.lookupMagglassLabel.Size = new System.Drawing.Size(19, 13);
			this.lookupMagglassLabel.TabIndex = 2;
			this.lookupMagglassLabel.Text = "    ";
			// 
			// lookupBar
			// 
			this.lookupBar.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.lookupBar.HidePromptOnLeave = true;
			this.lookupBar.Location = new System.Drawing.Point(20, 5);
			this.lookupBar.Name = "lookupBar";
			this.lookupBar.Size = new System.Drawing.Size(209, 13);
			this.lookupBar.TabIndex = 1;
			this.lookupBar.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lookupBarMouseClick);
			this.lookupBar.TextChanged += new System.EventHandler(this.lookupBarTextChanged);
			this.lookupBar.KeyDown += new System.Windows.Forms.KeyEventHandler(lookupBarKeyDown);
			this.lookupBar.GotFocus += new EventHandler(lookupBar_GotFocus);
			// 
			// treeView1
			// 
			this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.treeView1.ContextMenuStrip = this.membersPopupMenu;
			this.treeView1.HideSelection = false;
			this.treeView1.Location = new System.Drawing.Point(0, 24);
			this.treeView1.Name = "treeView1";
			this.treeView1.Size = new System.Drawing.Size(243, 163);
			this.treeView1.TabIndex = 0;
			this.treeView1.DoubleClick += new System.EventHandler(this.treeView_DoubleClick);
			this.treeView1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
			this.treeView1.KeyDown += new System.Windows.Forms.KeyEventHandler(treeView1_KeyDown);
			// 
			// membersPopupMenu
			// 
			this.membersPopupMenu.Name = "membersPopupMenu";
			this.membersPopupMenu.Size = new System.Drawing.Size(61, 4);
			this.membersPopupMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			// 
			// listViewMembers
			// 
			this.listViewMembers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listViewMembers.ContextMenuStrip = this.membersPopupMenu;
			this.listViewMembers.FullRowSelect = true;
			this.listViewMembers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.listViewMembers.HideSelection = false;
			this.listViewMembers.LabelWrap = false;
			this.listViewMembers.Location = new System.Drawing.Point(0, 0);
			this.listViewMembers.MultiSelect = false;
			this.listViewMembers.Name = "listViewMembers";
			this.listViewMembers.ShowItemToolTips = true;
			this.listViewMembers.Size = new System.Drawing.Size(243, 126);
			this.listViewMembers.TabIndex = 0;
			this.listViewMembers.UseCompatibleStateImageBehavior = false;
			this.listViewMembers.View = System.Windows.Forms.View.Details;
			this.listViewMembers.DoubleClick += new System.EventHandler(this.memberList_DoubleClick);
			this.listViewMembers.KeyDown += new System.Windows.Forms.KeyEventHandler(listViewMembers_KeyDown);
			// 
			// lookupAnimation
			// 
			this.lookupAnimation.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("lookupAnimation.ImageStream")));
			this.lookupAnimation.TransparentColor = System.Drawing.Color.Transparent;
			this.lookupAnimation.Images.SetKeyName(0, "search-j.png");
			this.lookupAnimation.Images.SetKeyName(1, "search-a.png");
			this.lookupAnimation.Images.SetKeyName(2, "search-b.png");
			this.lookupAnimation.Images.SetKeyName(3, "search-c.png");
			this.lookupAnimation.Images.SetKeyName(4, "search-d.png");
			this.lookupAnimation.Images.SetKeyName(5, "search-e.png");
			this.lookupAnimation.Images.SetKeyName(6, "search-f.png");
			this.lookupAnimation.Images.SetKeyName(7, "search-g.png");
			this.lookupAnimation.Images.SetKeyName(8, "search-h.png");
			this.lookupAnimation.Images.SetKeyName(9, "search-i.png");
			// 
			// ClassTree
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.Controls.Add(this.splitContainer);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "ClassTree";
			this.Size = new System.Drawing.Size(244, 316);
			this.KeyDown += new KeyEventHandler(treeView1_KeyDown);
			this.splitContainer.Panel1.ResumeLayout(false);
			this.splitContainer.Panel2.ResumeLayout(false);
			this.splitContainer.ResumeLayout(false);
			this.lookupPanel.ResumeLayout(false);
			this.lookupPanel.PerformLayout();
			this.ResumeLayout(false);
			ResourceLoader.load_resources(this);

		}
        #endregion

        #endregion
    }
}
