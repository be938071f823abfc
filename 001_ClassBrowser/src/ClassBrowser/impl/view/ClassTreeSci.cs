/*
 * Keeps the class tree and member list in step with the code model of the current project. A
 * refresh starts the project loading in the background, and a 250 ms WinForms timer polls until
 * loading is done; while it waits, the root node's last character turns as a spinner. Once loading
 * finishes, the top-level nodes are rebuilt. Model change events are handed to the
 * ClassTreeUpdater, but only after any pending load has been waited out. Selecting a node fills
 * the member list. Enter, double-click and the popup menu run menu actions on the element that is
 * selected in the tree or the list.
 */
namespace ClassBrowser.impl.view {
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ClassBrowser.impl.actions;
using Elrevia.SCI;

using Elrevia.Together.InternalAPI.IDEInterop;

/* ClassTreeSci */
internal class ClassTreeSci:ClassTree {
    /// <summary>
    /// Set by the loading callback, which may run on another thread, and read by the timer,
    /// asyncWait and the refresh code, hence volatile.
    /// </summary>
    private volatile bool projectAsyncLoaded;
    private volatile SciProject asyncProject;
    /// <summary>
    /// Guards asyncProject and the timer teardown between refreshAfterLoaded and asyncAbort.
    /// </summary>
    private object asyncProjectLock = new Object();
    /// <summary>
    /// Non-null exactly while a load is pending; isAsyncBusy reports busy from this field alone.
    /// </summary>
    private volatile System.Windows.Forms.Timer asyncLoadTimer;
    /// <summary>
    /// Picks the spinner character; only its value modulo 4 is used.
    /// </summary>
    private int asyncTickCount;
    private ClassTreeUpdater myUpdater;

    public ClassTreeSci(ClassBrowserFacade facade):base(facade) {
        treeView1.BeforeExpand += new TreeViewCancelEventHandler(treeView1_BeforeExpand);
        treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
        treeView1.GotFocus += new EventHandler(treeView1_GotFocus);
        treeView1.LostFocus += new EventHandler(treeView1_LostFocus);
        listViewMembers.GotFocus += new EventHandler(listViewMembers_GotFocus);
        SciModelAccess.Model.Changed += new SciChangeHandler(Model_Changed);
        myUpdater = new ClassTreeUpdater(treeView1,facade);
    }
 
    /// <summary>
    /// Bit 1 of the inherited eventMask switches this handler on.
    /// </summary>
    private void treeView1_AfterSelect(Object sender,TreeViewEventArgs e) {
        if((eventMask & 1) != 0) {
            if(e.Node is CBTreeNode) {
                updateMemberView();
                treeView1.Focus();
            }
        }
    }
 
    /// <summary>
    /// Bit 2 of eventMask switches this handler on. Children are fetched lazily, on the first
    /// expansion of a node that is still unexpanded.
    /// </summary>
    private void treeView1_BeforeExpand(Object sender,TreeViewCancelEventArgs e) {
        if((eventMask & 2) != 0) {
            if(e.Node is CBTreeNode) {
                SciTreeNode stn = e.Node as SciTreeNode;
                if(TVUtil.isUnexpanded(stn)) {
                    myUpdater.fillUpSciTreeNode(stn);
                }
            }
        }
    }

    private void treeView1_GotFocus(Object sender,EventArgs e) {
        if((eventMask & 4) != 0) {
            updateOnGotFocus();
        }
    }

    private void treeView1_LostFocus(Object sender,EventArgs e) {
    }

    private void listViewMembers_GotFocus(Object sender,EventArgs e) {
        updateOnGotFocus();
    }

    /// <summary>
    /// A load starts only when none is pending and none has finished unclaimed, so repeated
    /// refreshes do not restart it. Without a project, any pending load is aborted.
    /// </summary>
    protected override void doRefreshClassView() {
        if(Facade.SciProject != null) {
            ensureImageListsLoaded();
            if(projectAsyncLoaded == false && asyncLoadTimer == null) {
                lock(asyncProjectLock) {
                    asyncProject = Facade.SciProject;
                    asyncProject.StartLoading(
                        delegate(SciProject project) {
                            projectAsyncLoaded = true;
                        }
                    );
                }
                // The callback may already have run inside StartLoading; in that case the tree is
                // filled at once and no timer is created.
                if(projectAsyncLoaded) {
                    refreshAfterLoaded();
                } else {
                    asyncLoadTimer = new System.Windows.Forms.Timer();
                    asyncLoadTimer.Interval = 250;
                    asyncLoadTimer.Tick += new EventHandler(asyncLoadTimer_Tick);
                    asyncTickCount = 0;
                    asyncLoadTimer.Start();
                }
            }
        } else {
            asyncAbort();
        }
    }

    /// <summary>
    /// Resets the flag and drops the timer before rebuilding the roots, so that isAsyncBusy is
    /// false again and a later refresh can start a new load.
    /// </summary>
    private void refreshAfterLoaded() {
        projectAsyncLoaded = false;
        lock(asyncProjectLock) {
            asyncProject = null;
            if(asyncLoadTimer != null) {
                asyncLoadTimer.Tick -= new EventHandler(asyncLoadTimer_Tick);
                asyncLoadTimer.Stop();
                asyncLoadTimer = null;
            }
        }
        refreshRoots();
    }

    private void asyncLoadTimer_Tick(Object sender,EventArgs e) {
        if(projectAsyncLoaded) {
            refreshAfterLoaded();
        } else {
            // Replaces the last character of the first root's text with one of four characters in
            // turn. For example, when asyncTickCount is 5 it uses index 1, and the count then
            // becomes 6.
            TreeNode root = treeView1.Nodes[0];
            root.Text = treeView1.Nodes[0].Text.Substring(0,treeView1.Nodes[0].Text.Length - 1) +
                        (@"|/—\")[asyncTickCount++%4];
        }
    }

    protected override bool isAsyncBusy() {
        return(asyncLoadTimer != null);
    }

    /// <summary>
    /// Blocks the calling thread, checking every 250 ms, until the timer is gone. That happens
    /// either here, when loading has finished, or through asyncAbort.
    /// </summary>
    protected override void asyncWait() {
        while(isAsyncBusy()) {
            if(projectAsyncLoaded) {
                refreshAfterLoaded();
                break;
            }
            System.Threading.Thread.Sleep(250);
        }
    }

    /// <summary>
    /// Every root is collapsed and marked expandable, so its children are only fetched by
    /// BeforeExpand.
    /// </summary>
    private void refreshRoots() {
        treeView1.BeginUpdate();
        treeView1.Nodes.Clear();
        (new RootExtractor(Facade.SciProject,Facade.ViewType)).Roots.
            ForEach(
                delegate(SciTreeNode stn) {
                    TVUtil.makeExpandable(stn);
                    stn.Collapse();
                    treeView1.Nodes.Add(stn);
                }
            );
        treeView1.EndUpdate();
    }

    /// <summary>
    /// Checks before taking the lock and again inside it, so a concurrent refreshAfterLoaded that
    /// has already cleared asyncProject makes this a no-op. Null is passed as the callback to
    /// StartLoading.
    /// </summary>
    public override void asyncAbort() {
        if(asyncProject != null) {
            lock(asyncProjectLock) {
                if(asyncProject != null) {
                    if(asyncLoadTimer != null) {
                        asyncLoadTimer.Stop();
                        asyncLoadTimer = null;
                    }
                    projectAsyncLoaded = false;
                    asyncProject.StartLoading(null);
                    asyncProject = null;
                }
            }
        }
    }

    /// <summary>
    /// Listening is checked again after asyncWait because the wait may have lasted several ticks.
    /// MoveNext skips the work entirely when the change set is empty.
    /// </summary>
    private void Model_Changed(System.Collections.IEnumerable changedProjects) {
        if (!Facade.Listening) {
            return;
        }
        asyncWait();
        if (Facade.Listening && changedProjects.GetEnumerator().MoveNext()) {
            ensureImageListsLoaded();
            foreach (SciProjectChange change in changedProjects) {
                switch (change.Kind) {
                    case SciChangeKind.CHANGED : {
                        if (change.Project == Facade.SciProject) {
                            updateFromDelta(change.Delta);
                        }
                        break;
                    }
                    // A closed project makes the whole browser update through the IDE service
                    // instead of applying a delta.
                    case SciChangeKind.CLOSED : {
                        IdeService.Instance.UpdateClassBrowser();
                        break;
                    }
                    case SciChangeKind.REOPENED : {
                        // A member project that was reopened under the current project's name
                        // replaces the current project, looked up by name in the IDE group.
                        if (change.Project.Kind == SciProjectKind.MEMBER) {
                            if ((Facade.SciProject != null)
                                    && Facade.SciProject.Name == change.Project.Name) {
                                Facade.setCurrentProject(
                                    Elrevia.Together.OpenAPI3.IDECore.Project.
                                    ProjectManagerAccess.Instance.IdeGroup.
                                    GetProject(change.Project.Name));
                            }
                        }
                        break;
                    }
                }
            }
            updateMemberView();
        }
    }

    /// <summary>
    /// When the new items equal the shown ones in count and in order, the method returns without
    /// touching the list, which keeps the scroll position and selection. When the selection is not
    /// a container, newItems is null and the list is simply cleared.
    /// </summary>
    protected override void updateMemberView() {
        SciElement selected = getSelectedClass();
        SciElement savedSelection = null;

        List<SciMemberListItem> newItems =
            (selected is SciContainer)
            ? TVUtil.sciMembers2list((SciContainer) selected)
            : null;

        if(newItems != null) {
            bool isChanged = (newItems.Count != listViewMembers.Items.Count);
            if(!isChanged) {
                for(int i = 0;i < newItems.Count;i++) {
                    if(!newItems[i].Equals(listViewMembers.Items[i])) {
                        isChanged = true;
                        break;
                    }
                }
            }

            if(!isChanged) {
                return;
            }
        }

        // The list is rebuilt from scratch, so the selection is remembered by its model element
        // and restored on the item that carries the same element.
        if(listViewMembers.SelectedItems.Count > 0) {
            savedSelection =
                ((SciMemberListItem) (listViewMembers.SelectedItems[0])).SciElement;
        }

        listViewMembers.BeginUpdate();
        listViewMembers.Clear();
        if(newItems != null) {
            listViewMembers.Columns.Add("",20);
            listViewMembers.Columns.Add("",20);
            // This third column starts at width 0 and is sized to its content once the items are
            // in.
            ColumnHeader ch = listViewMembers.Columns.Add("",0);

            newItems.ForEach(
                delegate(SciMemberListItem i) {
                    listViewMembers.Items.Add(i);
                    if(i.SciElement == savedSelection) {
                        i.Selected = true;
                        i.Focused = true;
                    }
                }
            );
            for(int i = 0;i < listViewMembers.Items.Count;i++) {
                SciMemberListItem smli = (SciMemberListItem) listViewMembers.Items[i];
                if(smli.SciElement == savedSelection) {
                    smli.Selected = true;
                    smli.Focused = true;
                }
            }

            ch.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
        }
        listViewMembers.EndUpdate();
    }

    /// <summary>
    /// Each pooled action gets an optional separator before it and a menu item. The item resolves
    /// its context element lazily, at the moment it is used.
    /// </summary>
    protected override void createPopupMenuActions() {
        ClassBrowserMenuActionPool.GetActions().ForEach (
            delegate(CBMenuAction ma) {
                ToolStripSeparator tss = null;
                if(ma.RequiresSeparatorBefore) {
                    tss = new ToolStripSeparator();
                    membersPopupMenu.Items.Add(tss);
                }
                MemberPopupMenuItem mpItem =
                    new MemberPopupMenuItem(
                        ma,
                        new SelectionAccessor(
                           delegate() {
                               // No context unless the tree selection is a CBTreeNode. When the
                               // member list has focus and a selected item, that member is used;
                               // otherwise the selected tree node's element is used.
                               if(!(treeView1.SelectedNode is CBTreeNode)) {
                                   return null;
                               }

                               if(listViewMembers.Focused) {
                                   if(listViewMembers.SelectedItems.Count > 0) {
                                       return (((SciMemberListItem)
                                           listViewMembers.SelectedItems[0])).SciElement;
                                   }
                                   return (((SciTreeNode) treeView1.SelectedNode) != null) ?
                                       ((SciTreeNode) treeView1.SelectedNode).SciElement : null;
                               }

                               return (((SciTreeNode) treeView1.SelectedNode) != null) ?
                                   ((SciTreeNode) treeView1.SelectedNode).SciElement : null;
                           }
                        )
                    );
                mpItem.setBurden(tss);

                membersPopupMenu.Items.Add(mpItem);

                // If several actions claim the double-click or shift-double-click role, the last
                // one in the pool wins.
                if(ma.IsDoubleClick()) {
                    defaultAction = ma;
                }
                if(ma.IsShiftDoubleClick()) {
                    shiftDefaultAction = ma;
                }
            }
        );
    }

    /// <summary>
    /// Does nothing while a load is pending, so focus changes cannot start model events against a
    /// half-loaded project.
    /// </summary>
    protected override void updateOnGotFocus() {
        if (!isAsyncBusy()) {
            base.updateOnGotFocus();
            SciModelAccess.Model.FireChangeEvent();
        }
    }

    private SciElement getSelectedClass() {
        SciElement se = null;
        if (treeView1.SelectedNode != null) {
            se = ((SciTreeNode) treeView1.SelectedNode).SciElement;
        }
        return se;
    }

    private void updateFromDelta(SciDelta delta) {
        asyncWait();
        myUpdater.update(delta);
    }

    protected override void memberList_DoubleClick(Object sender,EventArgs e) {
        if(treeView1.SelectedNode is CBTreeNode) {
            SciElement se = ((listViewMembers.SelectedItems.Count > 0)
                    ? ((SciMemberListItem) listViewMembers.SelectedItems[0]).SciElement
                    : null);

            invokeDefaultAction(se);
        }
    }

    protected override void treeView_DoubleClick(Object sender,EventArgs e) {
        if(treeView1.SelectedNode is CBTreeNode) {
            SciElement se = ((treeView1.SelectedNode != null)
                    ? ((SciTreeNode) treeView1.SelectedNode).SciElement
                    : null);
            invokeDefaultAction(se);
        }
    }

    /// <summary>
    /// A single right click selects the node under the pointer, so the popup menu acts on it. Any
    /// exception here is ignored.
    /// </summary>
    protected override void treeView_MouseDown(Object sender,MouseEventArgs e) {
        try {
            CBTreeNode t = treeView1.GetNodeAt(e.X,e.Y) as CBTreeNode;
            if(t != null
               && e.Button == MouseButtons.Right
               && e.Clicks == 1) {
                treeView1.SelectedNode = t;
            }
        } catch {}
    }

    protected override void treeView1_KeyDown(Object sender,KeyEventArgs e) {
        if(e.KeyCode == Keys.Enter) {
            if(treeView1.SelectedNode is SciTreeNode) {
                SciElement se = ((SciTreeNode) treeView1.SelectedNode).SciElement;
                invokeDefaultAction(se);
            }
        } else {
            base.treeView1_KeyDown(sender,e);
        }
    }

    protected override void listViewMembers_KeyDown(Object sender,KeyEventArgs e) {
        if(e.KeyCode == Keys.Enter) {
            SciElement se = ((listViewMembers.SelectedItems.Count > 0)
                    ? ((SciMemberListItem) listViewMembers.SelectedItems[0]).SciElement
                    : null);
            invokeDefaultAction(se);
        }
    }

    /// <summary>
    /// Only no modifier or Shift alone picks an action. For example, Ctrl+Enter or Shift+Ctrl
    /// leaves da null and nothing runs. A null context also runs nothing.
    /// </summary>
    protected void invokeDefaultAction(SciElement context) {
        if(context != null) {
            CBMenuAction da = null;
            switch(Control.ModifierKeys) {
                case Keys.None : {
                        da = defaultAction;
                        break;
                    }
                case Keys.Shift : {
                        da = shiftDefaultAction;
                        break;
                    }
            }

            if((da != null) && da.IsEnabled(context)) {
                da.Invoke(context);
            }
        }
    }

    protected override void fillClassTreeNode(TreeNode n) {
        SciTreeNode stn = n as SciTreeNode;
        if(TVUtil.isUnexpanded(stn)) {
            myUpdater.fillUpSciTreeNode(stn);
        }
    }

    internal override ClassTreeUpdater Updater {
        get {
            return myUpdater;
        }
    }
}

}
