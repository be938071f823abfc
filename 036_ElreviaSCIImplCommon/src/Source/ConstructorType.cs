/*
 * Type reference that ignores node and snapshot adjustment, never counts as explicitly written,
 * and resolves to the class corresponding to the class part two owners up.
 */
namespace Elrevia.SCI.Impl.Common.Source
{
public class ConstructorType : SourceAbstractType
{
    internal ConstructorType(SourceFile file, SourceObject owner)
        : base(file, owner)
	{
	}


	public override void AdjustNode(INode node)
	{
	}


	internal override void AdjustData(SourceAbstractType type)
	{
	}


	protected override SciElement GetReferencedElement(SciScope s)
	{
		return ((SciClassPart)Owner.Owner).CorrespondingClass;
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
