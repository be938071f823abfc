/*
 * Builds a tree of nested timers. A stack holds the path of the running items, with an unstarted
 * "Profiler" root at the bottom. StartClocking finds or creates a child of the top item by name,
 * starts it and pushes it. StopClocking stops and pops the top item only when its name matches.
 * FillTree first sets the root's time to the sum of its children, then mirrors the tree into a
 * TreeView.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Elrevia.Together.InternalAPI.Diagnostics.Profile
{
	/// <summary>
	/// Summary description for TgClockingTree.
	/// </summary>
	internal class TgClockingTree
	{
		private TgClockingTreeItem m_objRoot;

		private Stack m_objStack = new Stack(100);
		#region constructors
		public TgClockingTree()
		{
			m_objRoot = new TgClockingTreeItem(null, "Profiler");
			m_objStack.Push( m_objRoot);
		}
		#endregion

    #region public methods

    public void StartClocking( string sName)
    {
      // The synchronized wrapper locks the shared stack for each single Peek or Push call.
      Stack objStack = System.Collections.Stack.Synchronized( m_objStack );
      TgClockingTreeItem objChild = null;
      TgClockingTreeItem objParent = objStack.Peek() as TgClockingTreeItem;
      if (objParent != null) {
        // Reusing the child with this name makes repeated calls from the same parent accumulate in
        // one node.
        objChild = objParent.GetAddChild( sName);
      }

      if ( objChild != null) {
        objChild.Clocking.Start();
        objStack.Push(objChild);
      }
    }

    public void StopClocking( string sName)
    {
      Stack objStack = System.Collections.Stack.Synchronized( m_objStack );
      TgClockingTreeItem objChild = objStack.Peek() as TgClockingTreeItem;
      // A mismatched name leaves the stack unchanged. After Start A and Start B, a Stop A does
      // nothing because B is on top, and A stays open until B is stopped.
      if (objChild != null && objChild.Clocking.Name.Equals( sName)) {
        objChild.Clocking.Stop();
        objStack.Pop();
      }
    }

    /// <summary>
    /// Discards all nested timings and starts again from a fresh root.
    /// </summary>
    public void Reset()
    {
      m_objStack.Clear();
      m_objRoot = new TgClockingTreeItem(null, "Profiler");
      m_objStack.Push( m_objRoot);
    }

    public void FillTree( TreeView tvwTree)
    {
      // The root is never started itself, so its total is filled in from its children first; each
      // child's percentage is computed against that total.
      CalcRootTime();
      tvwTree.BeginUpdate();
      tvwTree.Nodes.Clear();
      ProcessItem( m_objRoot, tvwTree, null);
      tvwTree.EndUpdate();
    }

    /// <summary>
    /// Depth-first copy of the tree. Each child appears under its parent's node, ordered as
    /// Children sorts them, largest share first.
    /// </summary>
    private void ProcessItem( TgClockingTreeItem objItem, TreeView tvwTree, TreeNode tnParentNode)
    {
      TreeNode tnNode = null;

      if ( tnParentNode == null) {
      tnNode = tvwTree.Nodes.Add( objItem.AsText);
      } else {
        tnNode = tnParentNode.Nodes.Add( objItem.AsText);
      }

      ArrayList colChildren = objItem.Children;
      for ( int i = 0; i < colChildren.Count; i ++) {
        TgClockingTreeItem objChild = colChildren[i] as TgClockingTreeItem;
        ProcessItem( objChild, tvwTree, tnNode);
      }
    }
    #endregion


    private void CalcRootTime()
    {
      m_objRoot.Clocking.ExpendedTime = 0;

      ArrayList colChildren = m_objRoot.Children;
      for ( int i = 0; i < colChildren.Count; i ++) {
        TgClockingTreeItem objChild = colChildren[i] as TgClockingTreeItem;

        m_objRoot.Clocking.ExpendedTime += objChild.Clocking.ExpendedTime;
      }
    }
	}
}
