/*
 * Placeholder tree nodes: ParserTreeNode never expands, fetches and updates nothing, and compares
 * equal to everything; the metrics node always sorts first, and the factory cannot be
 * instantiated.
 */
namespace Elrevia.Together.ClassBrowser.Impl.razorsharp
{
  using global::ClassBrowser.impl.view;

  public class ParserTreeNode : CBTreeNode
  {
    public override bool canExpand()
    {
      return false;
    }

    public override int CompareTo(object obj)
    {
      return 0;
    }

    public override void FetchChildNodes()
    {
    }

    public override void Update()
    {
    }
  }


  class ParserTreeNode_Wait : ParserTreeNode
  {
    public ParserTreeNode_Wait()
      : base()
    {
    }
  }


  class ParserTreeNode_Metrics : ParserTreeNode
  {
    public override int CompareTo(object obj)
    {
      return -1;
    }
  }


  public sealed class ParserTreeNodeFactory
  {
    private ParserTreeNodeFactory()
    {
    }
  }
}
