/*
 * Groups AptTree objects under a representative tree, which is also the first member; depth,
 * weight and match all defer to that representative, and add links each added tree back to this
 * group.
 */
using com.elrevia.sapient.apt;
using Elrevia.Together.InternalAPI.Util;
using System.Collections;
using System.IO;

namespace com.elrevia.sapient.audit.dc
{
	public class AptCongruentClass
	{
		private AptTree   rep;
		private ArrayList list;

		public AptCongruentClass(AptTree rep)
		{
			this.rep = rep;

			this.list = new ArrayList();
			list.Add(rep);
		}

		public void add(AptTree t)
		{
			list.Add(t);
			// The back-pointer lets a tree find its group; the constructor does not set it on the
			// representative.
			t.cclass = this;
		}

		public int size()
		{
			// After reset the list is null, so size reports 0.
			return(list == null) ? 0 : list.Count;
		}

		public void reset()
		{
			this.list = null;
		}

		public IList collection()
		{
			return(this.list);
		}

		public int depth()
		{
			return this.rep.depth;
		}

		public int weight()
		{
			return this.rep.weight;
		}

		public bool match(AptTree t)
		{
			return this.rep.match(t);
		}

		
		internal void print(StreamWriter outos)
		{
			foreach (AptTree t in list)
				outos.Write(t.statement + " ");
		}

		
		internal bool containsTree(AptTree t)
		{
			// Statements are compared by reference, so distinct but equal statements do not count
			// as contained.
			foreach (AptTree ta in list)
				if ((object)ta.statement == (object)t.statement)
					return true;
			return false;
		}


	}
}
