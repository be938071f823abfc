/*
 * Holds two integer event-mode constants and a comparer that sorts diagram elements so that each
 * descendant comes before its ancestors, and unrelated elements come by descending Level.
 */
using System;
using System.Collections;
namespace Elrevia.Together.Diagram{
	public struct DiagramEventMode
	{
		public static int PASS_THROUGH = 0;
		public static int ACCOMULATE = 1;
	}
	public class ChildLevelComparer : IComparer
	{
		public int Compare(object elem1, object elem2)
		{
			IDElement e1 = (IDElement)elem1;
			IDElement e2 = (IDElement)elem2;

			// check for ancestors
			if (IsAncestor(e1, e2)) return 1;
			if (IsAncestor(e2, e1)) return -1;

			// return top first
			return -e1.Level.CompareTo(e2.Level);
		}

		private bool IsAncestor(IDElement ancestor, IDElement descendant)
		{
			// Walks up the Parent chain by reference identity, so the element itself never counts
			// as its own ancestor.
			for (IDElement parent = descendant.Parent; parent != null; parent = parent.Parent)
				if ((object)ancestor == (object)parent) return true;

			return false;
		}
	}
}
