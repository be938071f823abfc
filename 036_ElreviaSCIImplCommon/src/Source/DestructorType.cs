/*
 * Type reference that ignores node and snapshot adjustment, resolves to no element, and never
 * counts as explicitly written, so the base class refuses new reference text or referenced
 * elements.
 */
namespace Elrevia.SCI.Impl.Common.Source
{
public class DestructorType : SourceAbstractType
{
	public DestructorType(SourceFile file, SourceObject owner)
        : base(file, owner)
	{
	}


	protected override SciElement GetReferencedElement(SciScope s)
	{
		return null;
	}


	protected override bool IsTypeExplicitSpecified
	{
		get
		{
			return false;
		}
	}

	protected override SciTypeKind GetKind()
	{
		return base.GetKind();
	}


	public override void AdjustNode(INode node)
	{
	}


	internal override void AdjustData(SourceAbstractType type)
	{

	}
}
}
