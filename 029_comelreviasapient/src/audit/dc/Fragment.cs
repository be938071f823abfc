/*
 * Tracks which duplicated statements belong together. A Fragment holds distinct statements in
 * insertion order. A static map from statement Id gives each statement one fragment at a time
 * until ClearCache. A FragmentGroup gathers fragments, and merging either kind moves the contents
 * and empties the source. Empty shells are then ignored by Count and AsStatementArrays.
 * StatementPositionComparator sorts output by source offset.
 */
using System;
using System.Collections.Generic;

using com.elrevia.sapient.apt;

namespace com.elrevia.sapient.audit.dc
{
	internal class Fragment
	{
		public static void ClearCache ()
		{
			st2Fragment.Clear ();
		}

		/// <summary>
		/// Static and keyed by Id, so it spans every fragment of the current pass and must be
		/// cleared between passes.
		/// </summary>
		static Dictionary<int, Fragment> st2Fragment = new Dictionary<int, Fragment> ();
		public static Fragment GetFragment (AptStatement st)
		{
			Fragment f = null;
			st2Fragment.TryGetValue (st.Id, out f);
			return f;
		}

		FragmentGroup myGroup;
		List<AptStatement> myStatements = new List<AptStatement> ();

		public Fragment ()
		{
		}

		public Fragment (FragmentGroup group)
		{
			myGroup = group;
		}

		public FragmentGroup Group
		{
			get { return myGroup; } 
			set { myGroup = value; } 
		}

		public IList<AptStatement> Statements
		{
			get { return myStatements; }
		}

		public int Count
		{
			get { return myStatements.Count; }
		}

		/// <summary>
		/// The cache entry is rewritten even when the statement is already present, so the
		/// statement now maps to this fragment.
		/// </summary>
		public void addStatement (AptStatement st)
		{
			if (!myStatements.Contains (st))
				myStatements.Add (st);
			st2Fragment[st.Id] = this;
		}

		/// <summary>
		/// The other fragment's statements and their cache entries move here, and the other
		/// fragment is left empty.
		/// </summary>
		public void merge (Fragment other)
		{
			foreach (AptStatement st in other.Statements)
			{
				addStatement (st);
			}
			other.clear ();
		}

		public void clear ()
		{
			myStatements.Clear ();
		}
				
		/// <summary>
		/// Sorts a copy, so the insertion order of the fragment itself is unchanged.
		/// </summary>
		public AptStatement[] AsStatementArray(System.Collections.IComparer comparer)
		{
			AptStatement[] ret = new AptStatement[myStatements.Count];
			myStatements.CopyTo (ret);
			Array.Sort (ret, comparer);
			return ret;
		}
	}

	internal class FragmentGroup
	{
		List<Fragment> myFragments = new List<Fragment> ();

		public IList<Fragment> Fragments
		{
			get { return myFragments; }
		}

		public int Count
		{
			get
			{
				int ret = 0;
				foreach (Fragment fr in myFragments)
				{
					if (fr.Count == 0)
						continue;
					++ret;
				}
				return ret;
			}
		}

		/// <summary>
		/// Sets the fragment's Group, so a fragment belongs to the last group that added it.
		/// </summary>
		public void addFragment (Fragment f)
		{
			if (!myFragments.Contains (f))
			{
				myFragments.Add (f);
				f.Group = this;
			}
		}

		/// <summary>
		/// Only non-empty fragments move over, and the other group is left empty.
		/// </summary>
		public void merge (FragmentGroup other)
		{
			foreach (Fragment f in other.Fragments)
			{
				if (f.Count > 0)
				{
					addFragment (f);
				}
			}
			other.clear ();
		}

		public void clear ()
		{
			myFragments.Clear ();
		}

		public List<AptStatement[]> AsStatementArrays(System.Collections.IComparer comparer)
		{
			List<AptStatement[]> ret = new List<AptStatement[]> ();
			foreach (Fragment fr in myFragments)
			{
				if (fr.Count == 0)
					continue;
				AptStatement[] stmts = fr.AsStatementArray(comparer);
				ret.Add (stmts);
			}
			return ret;
		}
	}

	public class StatementPositionComparator : System.Collections.IComparer
	{
		public StatementPositionComparator ()
		{
		}

		public int Compare(object o1, object o2)
		{
			AptPosition p1 = ((AptStatement) o1).Position;
			AptPosition p2 = ((AptStatement) o2).Position;
			// Ascending by start offset: for offsets 120 and 40 it returns 80, so the second
			// statement sorts first.
			return p1.StartOffset - p2.StartOffset;
		}
	}
}
