/*
 * Models a Delphi event member backed by a PropertyNode, and edits its source text through the
 * file updater and NewNodeHelper. Visibility changes are refused when the containing class is a
 * record or record helper. A change to the Virtual flag is also written to every member that the
 * event's accessors reference, setting Virtual and Override together. A static helper finds where
 * the first property referring to a given member begins, and a private helper finds where the last
 * referenced accessor member ends.
 */
using System;
using System.Text;
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common;
using Elrevia.SCI.Impl.Common.Source;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
  class DelphiEvent : SourceEvent
  {
    public DelphiEvent(Elrevia.SCI.Impl.Common.Source.SourceFile file, Elrevia.SCI.Impl.Common.Source.SourceObject owner)
      : base(file, owner)
    {
    }

    public override SourceObject CloneTo(SourceFile file, SourceObject owner)
    {
      DelphiEvent clone = new DelphiEvent(file, owner);
      base.CloneTo(clone);
      return clone;
    }

    protected override void doDelete()
    {
      using (IFileUpdater uper = file.GetUpdater())
      {
        Node n = NewParserHelper.Convert(uper.Get(this));
        PropertyNode select = (PropertyNode)n;
        // The stored node is cast straight to PropertyNode, with no FakeNode unwrapping as in the
        // delegate, and NewNodeHelper removes its text.
        NewNodeHelper.DeleteNode(select,  uper);
      }
    }

    #region Properties
    protected override SciPropertiesAsFlags GetReadible()
    {
      return SciPropertiesAsFlags.Structural | SciPropertiesAsFlags.AccessLevel |
        SciPropertiesAsFlags.VirtualSpecSupport | SciPropertiesAsFlags.Visibility;
    }

    protected override SciPropertiesAsFlags GetWritable()
    {
      return SciPropertiesAsFlags.Structural | SciPropertiesAsFlags.VirtualSpecSupport | SciPropertiesAsFlags.Static
        | SciPropertiesAsFlags.Visibility;
    }

    protected override bool doCanSetProperty(SciProperty p)
    {
      SciElementKind ownerKind = base.GetContainingClass().Kind;
      // Records and record helpers reject every visibility property; all other properties, and all
      // owner kinds, are allowed.
      if (ownerKind == SciElementKind.Record || ownerKind == SciElementKind.RecordHelper)
      {
        if (SourceProperties.isVisibilityProperty(p))
          return false;
      }

      return true;
    }

    protected override bool doCanClearProperty(SciProperty p)
    {
      SciElementKind ownerKind = base.GetContainingClass().Kind;
      if (ownerKind == SciElementKind.Record || ownerKind == SciElementKind.RecordHelper)
      {
        if (SourceProperties.isVisibilityProperty(p))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Scans the owner's Property members for one whose accessor references the given member and
    /// keeps the smallest start offset, e.g. matches at 120 and 80 give 80. The result is 0 when
    /// there is no owner or no match. The inner break stops at the first matching accessor of each
    /// property.
    /// </summary>
    internal static int GetRelatedPropertyPosition(SciMember member)
    {
      int pos = Int32.MaxValue;
      SciClass owner = member.ContainingClass;
      if (owner != null)
      {
        foreach (SciMember m in owner.Members)
        {
          if (m.Kind == SciElementKind.Property)
          {
            DelphiProperty p = (DelphiProperty)m;
            foreach (DelphiAccessor accessor in p.accessors)
            {
              SciMember mem = accessor.GetReferencedMember();
              if (mem == member)
              {
                pos = Math.Min(pos, m.Positions.StartOffset);
                break;
              }
            }
          }
        }
      }
      return (pos == Int32.MaxValue) ? 0 : pos;
    }

    private int GetLatestAccessorMemberPos()
    {
      int pos = 0;
      // Iterates a deep copy of the accessors and keeps the largest end offset of their referenced
      // members; it returns 0 when none resolve.
      foreach (DelphiAccessor accessor in accessors.DeepCopy())
      {
        SciMember mem = accessor.GetReferencedMember();
        if (mem != null)
          pos = Math.Max(pos, mem.Positions.EndOffset);
      }
      return pos;
    }

    protected override void SetProperty(SciProperty p, bool value)
    {
      base.SetProperty(p, value);
      if (p == SciProperty.Virtual)
      {
        foreach (DelphiAccessor accessor in accessors.DeepCopy())
        {
          SciMember m = accessor.GetReferencedMember();
          if (m != null)
            m.SciProperties[SciProperty.Override] = m.SciProperties[p] = value;
        }
      }
    }

    protected override void doSetProperty(SciProperty p)
    {
      using (IFileUpdater uper = file.GetUpdater())
      {
        INode n = uper.Get(this);

        switch (p)
        {
          case SciProperty.ProtectedInternal:
            // ProtectedInternal has no direct Delphi counterpart here, so it is written as strict
            // private.
            NewNodeHelper.SetMemberVisibility(this, SciProperty.DelphiStrictPrivate);
            break;

          case SciProperty.Public:
          case SciProperty.Private:
          case SciProperty.Protected:
          case SciProperty.Internal:
          case SciProperty.Published:
          case SciProperty.DelphiStrictProtected:
          case SciProperty.DelphiStrictPrivate:
            NewNodeHelper.SetMemberVisibility(this, p);
            break;

          case SciProperty.Virtual:
            // Only Virtual inserts a directive into the node; properties not listed in the switch
            // make no change.
            NewNodeHelper.InsertProperty((NamedNode) n, p, this.file.project.Helper, uper);
            break;
        }
      }
    }

    public override void doClearProperty(SciProperty p)
    {
      using (IFileUpdater uper = file.GetUpdater())
      {
        INode n = uper.Get(this);

        switch (p)
        {
          case SciProperty.Public:
          case SciProperty.Private:
          case SciProperty.Protected:
          case SciProperty.Internal:
          case SciProperty.Published:
          case SciProperty.DelphiStrictProtected:
            // Clearing any of these visibilities writes Public instead of removing the specifier.
            NewNodeHelper.SetMemberVisibility(this, SciProperty.Public);
            break;
          case SciProperty.Virtual:
            NewNodeHelper.ClearProperty((NamedNode) n, p, uper);
            break;
        }
      }
    }
    #endregion
  }
}
