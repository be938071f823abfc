/*
 * Models a procedure type declared inline inside another type, taking its content from that
 * container's parsed node. The constructor fills the delegate from the container's node and then
 * adjusts it, wrapping the node in a procedure-type fake node. The name can't be changed, and the
 * scope comes from the container.
 */
using System;
using System.Text;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;
using T = Elrevia.Delphi.Node.Kind;
using Elrevia.SCI.Impl.Common;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
  class DelphiInlineDelegate : DelphiDelegate, ICanResolveNode
  {
    SciType container;

    internal DelphiInlineDelegate(SourceFile file, SciType container)
      : base(file, null)
    {
      this.container = container;

      using (var u = file.GetUpdater())
      {
        var n = u.Get(container);
        // Filling must happen before AdjustNode, which reads the current name.
        new Filler().Fill(this, n, file);
        AdjustNode(n);
      }
    }

    INode ICanResolveNode.Node
    {
      get
      {
        // A new updater is opened for each read, and the node returned is the container's.
        using (var u = file.GetUpdater())
          return u.Get(container);
      }
    }

    public override SciScope ContainingScope
    {
      get
      {
        return container.ContainingScope;
      }
    }


    protected override bool CanSetName(string newName)
    {
      return false;
    }

    public override void SetName(string newName, string oldQN, bool renamerefs)
    {
      ; // Not applicable
    }

    public override void AdjustNode(INode n)
    {
      // The name is saved before the base adjustment and applied again afterward, unless it was
      // null.
      var name = GetName();

      base.AdjustNode(NewParserHelper.Convert(
        new FakeNode(T.kprocedureType, NewParserHelper.Convert(n))));

      if (name != null)
        AdjustName(name);
    }
  }
}
