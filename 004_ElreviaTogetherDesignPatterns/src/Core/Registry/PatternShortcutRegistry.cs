/*
 * Keeps a tree of shortcut items under one root folder, hands out ids for new items, and passes
 * each add or delete on to every open view so its builder can update the view's nodes. Ids come
 * from one counter: the root takes 1, each CreateNewId call takes the next value, and after Load
 * the counter is raised to the highest id in the loaded tree. Views are stored under the smallest
 * free integer id. A cache of results keyed by filter is emptied whenever the tree is changed,
 * saved, loaded or cleared.
 */
using System;
using System.Collections;
using Elrevia.Together.DesignPatterns.Core.Registry.IO;
using Elrevia.Together.DesignPatterns.Core.Registry.View;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry
{
	/// <summary>
	/// Interface to shortcut registry.
	///</summary> 	
	internal class PatternShortcutRegistry : IPatternShortcutRegistry
	{
		#region Attributes

		/// <summary>
		/// Root folder of the tree; only CreateRoot sets it, and only the constructor calls
		/// CreateRoot.
		/// </summary>
		private PatternShortcutItem m_objRoot= null;
		/// <summary>
		/// Highest id handed out so far; CreateNewId increments it before returning, so the root
		/// gets 1 and the first new item gets 2.
		/// </summary>
		private int m_nLastBusyId = 0;

		#endregion Attributes

		#region .ctor

		public PatternShortcutRegistry()
		{
			CreateRoot();
		}


		private void CreateRoot(){
			m_objRoot = new PatternShortcutItem(this, null);
			m_nLastBusyId++;
			m_objRoot.SetId(m_nLastBusyId);
			m_objRoot.Type = PatternShortcutType.Folder;
			m_objRoot.Name = DPResources.GetString("$dlg_pattern_organizer_root_name");
		}

		#endregion .ctor
		
		#region IPatternShortcutRegistry members

		/// <summary>
		/// Root
		///</summary> 	
		public IPatternShortcutItem Root
		{
			get {return m_objRoot; }
		}

		/// <summary>
		/// Save
		///</summary> 	
		public bool Save()
		{
            m_htHasResults.Clear();
			ShortcutRegistrySaver objSaver = new ShortcutRegistrySaver(this);
			return objSaver.Save();
		}

		#endregion IPatternShortcutRegistry members

		#region Public members

		/// <summary>
		/// CreateView
		///</summary> 	
		public ISRegistryView CreateView (IPatternShortcutRegistryFilter objFilter)
		{
			SRegistryView objView = null;
			int nViewId = 1;
			// Picks the smallest positive id not in use: with views 1 and 3 open the loop stops at
			// 2, so an id freed by RemoveView is reused.
			for (;m_htViews.ContainsKey(nViewId); nViewId++);
			objView = new SRegistryView(nViewId, this,objFilter);
			m_htViews[nViewId] = objView;
			return objView;
		}

		/// <summary>
		/// RemoveView
		///</summary> 	
		public void RemoveView(ISRegistryView objView)
		{
			SRegistryView objCurView = objView as SRegistryView;
			// Once removed, this view's builder is no longer called for later adds and deletes.
			m_htViews.Remove(objCurView.ViewId);
		}

		/// <summary>
		/// Find
		///</summary> 	
		public IPatternShortcutItem Find(int nId)
		{
			return Root.FindAll(nId);
		}

		/// <summary>
		/// Find
		///</summary> 	
		public IPatternShortcutItem Find(string upid)
		{
			return Root.FindAll(upid);
		}

		/// <summary>
		/// Removes all items belonging to a certain design pattern.
		///</summary> 	
		public void RemoveAll(String upid)
		{
			Root.RemoveAll(upid);
		}

		/// <summary>
		///  Return a hash table will all correct and valid upids used in repository.
		/// </summary>
		public Hashtable GetAllUpids()
		{
			Hashtable htResult = new Hashtable();
			// The root itself is not put in the table, only its descendants. An item with a null
			// or empty UPID is skipped. When two items share a UPID, the one reached later in this
			// depth-first walk replaces the earlier entry.
			for (int i = 0; i < Root.Count; i++)
			{
				IPatternShortcutItem objTmpItem = this.Root[i];
				string upid = objTmpItem.UPID;
				if ((null != upid) && (upid.Length > 0))
				{
					htResult[upid] = objTmpItem;
				}
				this.GetAllUpids(this.Root[i], htResult);
			}
			return htResult;
		}

		/// <summary>
		/// Recursive helper that adds every descendant of root by the same rule as the public
		/// overload.
		/// </summary>
		private void GetAllUpids(IPatternShortcutItem root, Hashtable table)
		{
			for (int i = 0; i < root.Count; i++)
			{
				IPatternShortcutItem item = root[i];
				string upid = item.UPID;
				if ((null != upid) && (upid.Length > 0))
				{
					table[upid] = item;
				}
				this.GetAllUpids(root[i], table);
			}
		}


		/// <summary>
		/// Clear.
		/// </summary>
		public void Clear()
		{
			// The children are copied first because each Delete removes the item from the root's
			// list, and indexing the live list would skip items. Each Delete also notifies the
			// views.
			System.Collections.ArrayList collItemsRoot = new System.Collections.ArrayList();
			for (int i=0; i<m_objRoot.Count; i++)
			{
				collItemsRoot.Add(m_objRoot[i]);
			}
			for (int i=0; i<collItemsRoot.Count; i++)
			{
				IPatternShortcutItem obj = collItemsRoot[i] as IPatternShortcutItem;
				obj.Delete();
			}
            m_htHasResults.Clear();
        }
        #endregion Public members

        #region	HasResult caching method

        /// <summary>
        /// Returns the cached value for the filter's key, or -1 when nothing is cached for that
        /// key.
        /// </summary>
        public int HasItemsResult(IPatternRegistryFilter objFilter)
        {
            string cTestKey = objFilter.GetKey();
            if (m_htHasResults.ContainsKey(cTestKey))
                return (int)m_htHasResults[cTestKey];

            return -1;
        }
        public void AddItemsResult(IPatternRegistryFilter objFilter, int has)
        {
            string cTestKey = objFilter.GetKey();
            m_htHasResults[cTestKey] = has;
        }
        #endregion
		
		#region Private members

		/// <summary>
		/// CreateNewId
		///</summary> 	
		internal int CreateNewId()
		{
			m_nLastBusyId++;
			return m_nLastBusyId;
		}

		/// <summary>
		/// Load
		///</summary> 	
		public bool Load()
		{
			bool blnLoaded = false;
			ShortcutRegistryLoader objLoader = new ShortcutRegistryLoader(this);
			blnLoaded = objLoader.Load();
			// Moves the counter past every loaded id so new items never reuse one: if the loaded
			// ids run up to 40, the next CreateNewId returns 41.
			m_nLastBusyId = m_objRoot.GetMaxBusyId(m_nLastBusyId);
            m_htHasResults.Clear();
            return blnLoaded;
		}

		/// <summary>
		/// DoShortcutAdded
		///</summary> 	
		public void DoShortcutAdded(PatternShortcutItem objNewShortcut, PatternShortcutItem objAnchorShortcut)
		{
			// Each registered view's builder patches its own node tree and raises that view's
			// events. The cache is emptied afterwards because the filtered results may have
			// changed.
			IDictionaryEnumerator objEnum = m_htViews.GetEnumerator();
			while (objEnum.MoveNext())
			{
				SRegistryView objView = objEnum.Value as SRegistryView;
				objView.Builder.ProcessAddedShortcut(objNewShortcut, objAnchorShortcut);
			}
            m_htHasResults.Clear();
        }

		/// <summary>
		/// DoShortcutDeleted
		///</summary> 	
		public void DoShortcutDeleted(PatternShortcutItem objDeletedShortcut)
		{
			// Same pattern as DoShortcutAdded: every view drops its node for the item, then the
			// cache is emptied.
			IDictionaryEnumerator objEnum = m_htViews.GetEnumerator();
			while (objEnum.MoveNext())
			{
				SRegistryView objView = objEnum.Value as SRegistryView;
				objView.Builder.ProcessDeletedShortcut(objDeletedShortcut);
			}
            m_htHasResults.Clear();
        }


		private Hashtable m_htViews = new Hashtable();
        private Hashtable m_htHasResults = new Hashtable();

		#endregion Private members
	}
}
