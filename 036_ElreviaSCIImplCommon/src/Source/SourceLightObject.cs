/*
 * Base for lightweight source nodes that can never be copied and whose Delete does nothing. Their
 * read-only state is taken from the owner.
 */
using System;
using Elrevia.SCI;
using Elrevia.SCI.Impl;


namespace Elrevia.SCI.Impl.Common.Source
{
  [Serializable]
  public abstract class SourceLightObject : SourceObjectBase, SciObject
  {
    protected SourceLightObject(SourceFile file, SourceObjectBase owner)
      : base(file, owner)
    {
    }

    /// <summary>
    /// Sealed, so subclasses cannot make these nodes copyable; the null copy also makes CanCut
    /// report false.
    /// </summary>
    protected internal sealed override SourceObjectBase Copy()
    {
      return null;
    }

    protected internal override void Delete()
    {
    }

    public override bool ReadOnly
    {
      get { return Owner.ReadOnly; }
    }
  }
}
