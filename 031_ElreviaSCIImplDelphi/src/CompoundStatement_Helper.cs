/*
 * Returns the offset in front of which a code block can be inserted before a compound statement,
 * or -1 for null. For a program's main block, insertion moves ahead of its attributes so they stay
 * attached to the block.
 */
using System;
using Elrevia.Delphi;

namespace Elrevia.SCI.Impl.Delphi
{
	static class CompoundStatement_Helper
	{
		/// <summary> Position to insert a code block.
		/// </summary>
		public static int PasteBeforeLocation(Elrevia.Delphi.CompoundStatement thiss)
		{
			if (thiss == null)
			{
				return -1;
			}
			ProgramCompountStatement pcs = thiss as ProgramCompountStatement;
			if (pcs != null)
			{
				if (pcs.attributes != null)
				{
					if (pcs.attributes.kind == Elrevia.Delphi.Node.Kind.AttributeSet)
					{
						// In an attribute set, the first MasqueradeBegin entry is chosen whose
						// innermost right operand, reached by following Sequence chains, is an
						// attribute not targeting the assembly. If no entry qualifies, the block's
						// own start is used.
						foreach (Node asn in (NodeList)pcs.attributes)
						{
							if (asn == null)
							{
								continue;
							}
							if (asn.kind == Elrevia.Delphi.Node.Kind.MasqueradeBegin)
							{
								Node node = ((BinaryOp)asn).right;
								while (node.kind == Elrevia.Delphi.Node.Kind.Sequence)
								{
									node = ((BinaryOp)node).right;
								}
								if (node.kind == Elrevia.Delphi.Node.Kind.Attribute &&
									((Elrevia.Delphi.Attribute)node).target != AttributeKind.Assembly)
								{
									return asn.startLoc;
								}
							}
						}
					}
					else
					{
						// A single attribute node that is not a set simply moves the point to its
						// start.
						return pcs.attributes.startLoc;
					}
				}
				return pcs.startLoc;
			}
			return thiss.startLoc;
		}
	}
}
