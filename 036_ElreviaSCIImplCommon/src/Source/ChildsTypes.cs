using System;
using System.Collections;

namespace Elrevia.SCI.Impl.Common.Source
{
	[Serializable]
	public class ChildBase : IEnumerable
	{
		public void Add(SourceObject obj)
		{
			list.Add(obj);
		}

		/// <summary>
		/// Removes obj from list.
		/// </summary>
		/// <param name="obj"></param>
		internal void Remove(SourceObject obj)
		{
			list.Remove(obj);
		}

		public IList DropChilds()
		{
			IList old = list;
			list = new ArrayList();
			return old;
		}

		public int Find(SourceObject obj)
		{
			return list.IndexOf(obj);
		}


		protected ArrayList list = new ArrayList();

		#region IEnumerable Members
		protected virtual void EnsureList()
		{}
		public IEnumerator GetEnumerator()
		{
			EnsureList();
			return list.GetEnumerator();
		}
		#endregion

		public virtual ICollection AsCollection
		{
			get
			{
				EnsureList();
				return list;
			}
		}

		/// <summary>
		/// releases all the childs
		/// do not call on class or projects
		/// </summary>
		public void Clear()
		{
			if(list != null) 
				list.Clear();
		}
	}
	
	[Serializable]
	public class Childs : ChildBase
	{
		public void Insert(int i, SourceObject o)
		{
			list.Insert(i, o);
		}
		
		/// <summary>
		/// move obj inside childs list after obj located in anchor.
		/// </summary>
		/// <param name="anchor">place where obj will be moved</param>
		/// <param name="obj"></param>
		public void MoveAfter(SourceObject obj, SourceObject anchor)
		{
			// Moving an object after itself would remove it and then look up a missing anchor.
			if(obj==anchor) 
				return;

			// Removal comes before the lookup so the anchor index is taken from the list without
			// obj.
			list.Remove(obj);
			int index = list.IndexOf(anchor);
			// If the anchor is absent, IndexOf gives -1 and obj goes to the front.
			list.Insert(index+1, obj); //move obj after anchor.
		}


		/// <summary>
		/// Moves the object to the suitable pos in childs list
		/// </summary>
		/// <param name="pos"> otherwise the object should lie at this position</param>
		/// <param name="o">the object</param>
		public void MoveToPos(int pos, SourceObject o)
		{
			int i = 0;

			// Counts the siblings, excluding o, that start before pos; e.g. siblings at offsets 10
			// and 40 with pos 25 give index 1.
			foreach (SourceObject obj in list)
			{
				if(obj!=o)
				{
					SciTextPositions positions=obj.GetPositions();
					if (pos <= positions.StartOffset)
						break;	
					++i;
				}
			}
			
			list.Remove(o);
			list.Insert(i, o); //move obj		
		}

		
		/// <summary>
		/// Inserts the object to the suitable pos in childs list
		/// </summary>
		/// <param name="pos"> otherwise the object should lie at this position</param>
		/// <param name="o">the object</param>
		public void InsertAtPos(int pos, SourceObject o)
		{
			int i = 0;

			// Assumes the list is ordered by start offset; the new object goes before the first
			// child starting at or after pos.
			foreach (SourceObject obj in list)
			{
				SciTextPositions positions=obj.GetPositions();
				if (pos <= positions.StartOffset)
					break;	
				++i;
			}
			list.Insert(i, o);
		}

		internal void CopyTo(IList l, AlgUtil.To<Object,bool> filter)
		{
			foreach(Object o in list)
				if(filter(o))
					l.Add(o);
		}

		public int Count
		{
			get
			{EnsureList(); return list.Count;}
		}
	}

	[Serializable]
	public class LazyChilds : Childs
	{
		protected internal delegate void DoFill();
		protected DoFill doFill;
		internal LazyChilds(DoFill doFill)
		{
			// A null list marks the children as not yet filled; EnsureList fills on first
			// enumeration.
			list = null;
			this.doFill = doFill;
		}

		private void Fill()
		{
			// The list is created before doFill runs so the fill callback can Add into it.
			Init();
			doFill();
			ArrayList l = new ArrayList();
			AlgUtil.Fold(this, l, SourceProject.COLLECT_MEMBERS);
			foreach (SourceMember m in l)
				m.UpdateSig();
		}

		internal void Init()
		{
			list = new ArrayList();
		}
		/// <summary>
		/// True once the list exists, even if filling added nothing.
		/// </summary>
		internal bool IsFiled()
		{
			return list != null;
		}

		protected override void EnsureList()
		{
			if (list == null)
				Fill();
		}
	}

	[Serializable]
	public class LazyChildsB : LazyChilds
	{
	        bool sigUpdated;
		internal LazyChildsB(DoFill doFill): base(doFill)
		{
		}

		/// <summary>
		/// Only fills when still empty, so UpdateSig can run after a plain lazy fill without
		/// filling twice.
		/// </summary>
		private void Fill(bool updateSig)
		{
			if (list == null)
			{
				Init();
				doFill();
			}
			if(updateSig)
			{
			ArrayList l = new ArrayList();
			AlgUtil.Fold(this, l, SourceProject.COLLECT_MEMBERS);
			foreach (SourceMember m in l)
				m.UpdateSig();
			}
		}

		protected override void EnsureList()
		{
			if (list == null)
				Fill(false);
		}
		/// <summary>
		/// Ensure UpdateSig is called on child members
		/// </summary>
		internal void UpdateSig()
		{
			// Signatures are refreshed at most once per instance, even across several calls.
			if(sigUpdated==false)
			{
				Fill(true);
				sigUpdated=true;
			}
		}
	}

	[Serializable]
	public class Inheritances : ChildBase
	{
		internal void AddFist(SourceObject obj)
		{
			// The first entry is treated as the head, with the rest returned by Tail as a copy.
			list.Insert(0, obj);
		}

		internal SourceInheritance Head
		{
			get 
			{
				if(list.Count==0)
					return null;
				return (SourceInheritance)list[0];
			}
		}

		internal IEnumerable Tail
		{
			get
			{
				ArrayList l = new ArrayList();
				for(int i=1; i<list.Count;++i)
					l.Add(list[i]);
				return l;
			}
		}
	}

	[Serializable]
	public class Parameters: ChildBase
	{
		public int Count
		{
			get {return list.Count;}
		}

		public void RemoveAll()
		{
			DropChilds();
		}

		internal void Paste(SourceObject obj, SourceObject anchor, bool before)
		{
			// With no anchor, before means the front and otherwise the end.
			if(anchor==null)
			{
				if(before)
					list.Insert(0,obj);
				else
					list.Add(obj);
			}
			else
			{
				// If the anchor is absent, index is -1: before inserts at -1 and throws, after
				// inserts at the front.
				int index=list.IndexOf(anchor);
				if(before)
					list.Insert(index,obj);
				else
					list.Insert(index+1,obj);
			}

		}

		internal IEnumerable NewChildsContainer()
		{
			return new ArrayList(list);
		}
	}

	[Serializable]
	public class GenericParameters: ChildBase
	{
		public int Count
		{
			get {return list.Count;}
		}

		public void RemoveAll()
		{
			DropChilds();
		}

	}

	[Serializable]
	public class AccessorsElements:ChildBase
	{
		public void RemoveAll()
		{
			DropChilds();
		}

		public IList DeepCopy()
		{
			return new ArrayList(AsCollection);
		}
	}
}
