/*
 * Picks the offset for pasting a new type into a section: after the last declaration, or at the
 * start of the first one's leading text.
 */
using Elrevia.Delphi;
using System;
namespace Elrevia.SCI.Impl.Delphi
{
	static class SectionNode_Helper
	{
        // helper to position new type in scope
        public static int NewTypePastePosition(Elrevia.Delphi.SectionNode thiss)
        {
            if (thiss.nodes.Count == 0)
            {
                return AfterKWPlace(thiss);
            }

            return thiss.nodes[thiss.nodes.Count - 1].endLoc;
        }

		public static int AfterKWPlace(Elrevia.Delphi.SectionNode thiss)
		{
			// The result is the earliest of the first node's start, its first attribute and its
			// comment, so pasting lands in front of the text that belongs to that node.
			var firstNode = (AttributableNode)thiss.nodes[0];
			int position = firstNode.startLoc;
			if (firstNode.attributes != null)
			{
				position = Math.Min(position, firstNode.attributes[0].startLoc);
			}
			if (firstNode.comment != null)
			{
				position = Math.Min(position, firstNode.comment.startLoc);
			}
			return position;
		}
	}
}
