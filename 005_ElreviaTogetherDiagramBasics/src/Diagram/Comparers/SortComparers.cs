/*
 * Supplies IComparer orderings for sorting diagram elements: by nesting and level, by a stored
 * order number, by name, and by visibility then name. Each Compare casts its non-null arguments to
 * IDiagramElement, so other objects raise an exception. The last three comparers are lazily
 * created singletons, so options set through setOptions or setComparerForNotOrderedElements apply
 * to every user of Instance.
 */
using System;
using System.Collections;
namespace Elrevia.Together.Diagram.Basics.Diagram.Comparers
{
	public class ChildLevelComparer : IComparer
	{
		/// <summary>
		/// Puts descendants before their ancestors: if de1 is an ancestor of de2, it returns 1.
		/// Otherwise the higher Level comes first; for example, levels 3 and 1 give -(1) = -1, so
		/// the level 3 element sorts earlier.
		/// </summary>
		public int Compare(Object elem1, Object elem2)
		{
			IDiagramElement de1 = (IDiagramElement)elem1;
			IDiagramElement de2 = (IDiagramElement)elem2;

			if (AreParentChild(de1, de2))
				return 1;
			else if (AreParentChild(de2, de1))
				return -1;
			else
				return -(de1.Level.CompareTo(de2.Level));
		}

		/// <summary>
		/// Walks up from child through Parent links until null, so it finds any ancestor, not just
		/// the direct parent.
		/// </summary>
		private bool AreParentChild(IDiagramElement parent, IDiagramElement child)
		{
			for (IDiagramElement checkParent = child.Parent; checkParent != null; checkParent = checkParent.Parent)
			{
				if (parent == checkParent)
					return true;
			}
			return false;
		}
	}

	public class OrderingNumberComparer : IComparer
	{
		private static OrderingNumberComparer myInstance = null;

		public static OrderingNumberComparer Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = new OrderingNumberComparer();
				}
				return myInstance;
			}
		}

		private OrderingNumberComparer()
		{
		}

		/// <summary>
		/// A null element sorts before everything, and elements with an order number sort before
		/// those without one.
		/// </summary>
		public int Compare(Object elem1, Object elem2)
		{
			if (elem1 == elem2)
				return 0;
			if (elem1 == null)
				return -1;
			if (elem2 == null)
				return 1;

			IDiagramElement de1 = (IDiagramElement)elem1;
			IDiagramElement de2 = (IDiagramElement)elem2;

			OpenAPI3.Model.Elements.Reference r1 = de1.ElementReference;
			OpenAPI3.Model.Elements.Reference r2 = de2.ElementReference;

			string o1 = r1.getPropertyValue("$member_order_number");
			string o2 = r2.getPropertyValue("$member_order_number");

			// When both numbers are the same string or both are missing, the secondary comparer
			// decides if one is set; otherwise the elements are equal.
			if (o1 == o2)
			{
				if (myNotOrderedComparer != null)
					return myNotOrderedComparer.Compare(elem1, elem2);
				return 0;

			}
			else if (o1 == null)
				return 1;
			else if (o2 == null)
				return -1;

			int parsed1 = -1;
			int parsed2 = -1;
			// If a parse throws, the exception is swallowed and any value not yet parsed stays -1,
			// so "x" against "7" compares -1 with -1 and returns 0.
			try
			{
				parsed1 = System.Int32.Parse(o1);
				parsed2 = System.Int32.Parse(o2);
			}
			catch
			{
			}
			// Parsed numbers compare numerically, so "10" sorts after "9".
			return parsed1.CompareTo(parsed2);
		}

		/// <summary>
		/// Tie breaker for equal or missing order numbers; while it is null, such ties return 0.
		/// </summary>
		private IComparer myNotOrderedComparer;

		public void setComparerForNotOrderedElements(IComparer comparer)
		{
			myNotOrderedComparer = comparer;
		}
	}

	public class NameComparer : IComparer
	{
		private static NameComparer myInstance = null;

		public static NameComparer Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = new NameComparer();
				}
				return myInstance;
			}
		}

		private NameComparer()
		{
		}

		/// <summary>
		/// Orders by the entity's $name using string.CompareTo, which is culture-sensitive; a
		/// missing name sorts first.
		/// </summary>
		public int Compare(Object elem1, Object elem2)
		{
			if (elem1 == elem2)
				return 0;
			if (elem1 == null)
				return -1;
			if (elem2 == null)
				return 1;

			IDiagramElement de1 = (IDiagramElement)elem1;
			IDiagramElement de2 = (IDiagramElement)elem2;

			OpenAPI3.Model.Elements.Entity e1 = de1.ElementEntity;
			OpenAPI3.Model.Elements.Entity e2 = de2.ElementEntity;

			string o1 = e1.getPropertyValue("$name");
			string o2 = e2.getPropertyValue("$name");

			return compareStrings(o1, o2);

		}

		private int compareStrings(string o1, string o2)
		{
			if (o1 == null && o2 == null)
				return 0;
			else if (o1 == null)
				return -1;
			else if (o2 == null)
				return 1;

			return o1.CompareTo(o2);
		}

	}

	public class NameVisibilityComparer : IComparer
	{
		private static NameVisibilityComparer myInstance = null;

		public static NameVisibilityComparer Instance
		{
			get
			{
				if (myInstance == null)
				{
					myInstance = new NameVisibilityComparer();
				}
				return myInstance;
			}
		}

		private NameVisibilityComparer()
		{
		}

		private bool byAlpha;
		private bool byVisibility;

		/// <summary>
		/// Turning both options off makes every pair of non-null elements compare equal.
		/// </summary>
		public void setOptions(bool alpha, bool vis)
		{
			byAlpha = alpha;
			byVisibility = vis;
		}

		public int Compare(Object elem1, Object elem2)
		{
			if (elem1 == elem2)
				return 0;
			if (elem1 == null)
				return -1;
			if (elem2 == null)
				return 1;

			IDiagramElement de1 = (IDiagramElement)elem1;
			IDiagramElement de2 = (IDiagramElement)elem2;

			OpenAPI3.Model.Elements.Entity e1 = de1.ElementEntity;
			OpenAPI3.Model.Elements.Entity e2 = de2.ElementEntity;


			int comp = 0;
			// Visibility decides first, and names break ties only when byAlpha is also set.
			if (byVisibility)
			{

				int visibilityRank1 = getVisNum(e1.getPropertyValue("@visibility"));
				int visibilityRank2 = getVisNum(e2.getPropertyValue("@visibility"));
				comp = visibilityRank1.CompareTo(visibilityRank2);

				if (comp == 0 && byAlpha)
				{
					string o1 = e1.getPropertyValue("$name");
					string o2 = e2.getPropertyValue("$name");
					comp = compareStrings(o1, o2);
				}

			}
			else if (byAlpha)
			{
				string o1 = e1.getPropertyValue("$name");
				string o2 = e2.getPropertyValue("$name");

				comp = compareStrings(o1, o2);
			}

			return comp;

		}

		private int compareStrings(string o1, string o2)
		{
			if (o1 == null && o2 == null)
				return 0;
			else if (o1 == null)
				return -1;
			else if (o2 == null)
				return 1;

			return o1.CompareTo(o2);
		}
		/// <summary>
		/// Ranks visibilities from public at 1 to private at 5; null or any other text ranks 0, so
		/// it sorts before public.
		/// </summary>
		private int getVisNum(string vis)
		{
			switch (vis)
			{
				case "public":
					return 1;
				case "protected":
					return 2;
				case "protected internal":
					return 3;
				case "internal":
					return 4;
				case "private":
					return 5;
				default:
					return 0;
			}
		}
	}
}
