/*
 * Base for class-browser tree nodes: a WinForms TreeNode that subclasses let expand, fetch
 * children, refresh and sort.
 */
namespace ClassBrowser.impl.view
{
  using System.Windows.Forms;

  public abstract class CBTreeNode : TreeNode, System.IComparable
  {
    protected CBTreeNode() : base()
    {
    }

    public abstract bool canExpand();
    public abstract void FetchChildNodes();
    public abstract void Update();
    public abstract int CompareTo(object obj);
  }
}
