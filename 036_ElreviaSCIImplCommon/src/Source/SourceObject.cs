/*
 * Serves as the base for source-model objects bound to a SourceFile and an owner. Read-only state
 * and text positions come from the file. Subclasses supply node binding, cloning, reference
 * visiting and position lookup.
 */
using Elrevia.SCI;
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common.Source
{
  [System.Serializable]
  public abstract class SourceObject : SourceObjectBase
  {
    public SourceObject(SourceFile file, SourceObject owner)
      : base(file, owner)
    {
    }

    public override bool ReadOnly
    {
      get
      {
        return file.ReadOnly;
      }
    }

		public override Elrevia.SCI.SciTextPositions GetPositions()
		{
			// Positions are computed from the node the updater maps this object to. The using
			// block disposes the updater after the lookup.
			using (IFileUpdater fu = file.GetUpdater())
			{
				INode n = fu.Get(this);
				return file.Helper.Characteristics.GetPositions(n);
			}
    }

    public abstract void AdjustNode(INode n);

    public abstract SourceObject CloneTo(SourceFile file, SourceObject owner);

    public abstract void CloneTo(SourceObject obj);

    protected internal abstract void Visit(Elrevia.SCI.SciReferenceVisitor visitor, bool inDelarationsOnly);

    /// <summary>
    /// Returning null here means the object has no tag list unless a subclass overrides this.
    /// </summary>
    protected virtual SourceTagList createTagList()
    {
      return null;
    }

    public abstract SciObject ObjectAtPosition(SciObjectAtPositionLevel level, int offset);
  }
}
