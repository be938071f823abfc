/*
 * Type reference that reports empty text positions, ignores node and snapshot adjustment, and
 * never counts as explicitly written; it resolves to the owner's owner when that is a class,
 * otherwise to the class corresponding to that class part.
 */
using Elrevia.SCI.Impl.Common.Source;

namespace Elrevia.SCI.Impl.Common.Source
{
public class EnumFildType : SourceAbstractType
{
	public EnumFildType(SourceFile file, SourceObject owner) : base(file, owner)
	{
	}


	//
	/// returns an empty position
	//
	public override SciTextPositions GetPositions()
	{
		return new SciTextPositions();
	}


	public override void AdjustNode(INode node)
	{
	}


	internal override void AdjustData(SourceAbstractType type)
	{
	}


	protected override SciElement GetReferencedElement(SciScope s)
	{
		if (Owner.Owner is SciClass)
		{
			return (SciClass)Owner.Owner;
		}
        return ((SourceClassPart)Owner.Owner).GetCorrespondingClass();
	}


	protected override bool IsTypeExplicitSpecified
	{
		get
		{
			return false;
		}
	}
}
}
