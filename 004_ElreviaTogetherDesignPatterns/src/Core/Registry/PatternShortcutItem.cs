using System;
using System.Collections;
using System.Collections.Generic;
using Elrevia.Together.DesignPatterns.Core.Globalization;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry
{
	/// <summary>
	/// Implementation of IPatternShortcutItem interface
	/// A class building shortcut registry.
	/// Stores shortcut childen nodes inside.
	/// Is able to insert a new node and remove an exsisting one.
	///</summary> 	
	internal class PatternShortcutItem
		: GlobalizedObject, IPatternShortcutItem, ICollection<IPatternShortcutItem>
	{
		#region Attributes

		private PatternShortcutRegistry m_objShortcutRegistry = null;
	
		private int m_nId = -1;
		private string m_sName = "";
		private IPatternRegistryItem m_objRegistryItem = null;
		private PatternShortcutItem m_objParent = null;
		private PatternShortcutType m_enType = PatternShortcutType.Folder;
		private bool m_blnVisible = true;
		private string m_sDescription = null;

		/// <summary>
		/// Children are kept twice: the list holds display order and the table maps id to child for
		/// direct lookup. Every add or remove must update both.
		/// </summary>
		private List<IPatternShortcutItem> m_arrChildren = new List<IPatternShortcutItem>();
		private Hashtable m_htChildren = new Hashtable();

		#endregion Attributes

		#region .ctor

		/// <summary>
		/// The shortcut registry supplies new ids and receives add and delete notifications. The
		/// parent is null for the root and for detached items.
		/// </summary>
		public PatternShortcutItem(PatternShortcutRegistry objShortcutRegistry, PatternShortcutItem objParent)
		{
			m_objShortcutRegistry = objShortcutRegistry;
			m_objParent = objParent;
		}

		#endregion .ctor
		
		#region IPatternShortcutItem members

		/// <summary>
		/// Name
		///</summary> 	
		[System.ComponentModel.Category("General")]
		public string Name
		{
			// A null name reads as an empty string, so CompareTo and other callers never see null.
			get { return (m_sName!=null) ? m_sName : ""; }
			set {m_sName = value; }
		}

		/// <summary>
		/// Visible
		///</summary> 	
		[System.ComponentModel.Category("General")]
		public bool Visible
		{
			get {return m_blnVisible; }
			set {m_blnVisible = value; }
		}

		/// <summary>
		/// IsValid
		///</summary> 	
		[System.ComponentModel.Category("General")]
		public bool IsValid
		{
			get 
			{
				bool blnValid = true;
				// A folder is always valid. A shortcut is valid only while it has a registry item
				// whose status is not Removed.
				if (m_enType==PatternShortcutType.Shortcut)
				{
					blnValid = false;
					if (m_objRegistryItem!=null)
						blnValid = !(m_objRegistryItem as PatternRegistryItem).HasStatus(PatternStatus.Removed);
				}
				return blnValid; 
			}
		}

		/// <summary>
		/// FolderDescription
		///</summary> 	
		[System.ComponentModel.Browsable(false)]
		public string FolderDescription
		{
			get {return m_sDescription; }
			set 
			{
				// The description is kept only on folders, so a shortcut silently ignores the
				// assignment.
				if (m_enType==PatternShortcutType.Folder)
					m_sDescription = value; 
			}
		}

		#endregion IPatternShortcutItem members

		#region Additional public members
		
		/// <summary>
		/// Type
		///</summary> 	
		[System.ComponentModel.Browsable(false)]
		public PatternShortcutType Type
		{
			get {return m_enType; }
			set {m_enType = value; }
		}

		/// <summary>
		/// ID
		///</summary> 	
		[System.ComponentModel.Browsable(false)]
		public int Id
		{
			get {return m_nId; }
		}

		/// <summary>
		/// RegistryItem
		///</summary> 	
		[System.ComponentModel.Browsable(false)]
		public IPatternRegistryItem RegistryItem
		{
			get {return m_objRegistryItem; }
			set 
			{
				// The UPID is cached, so the shortcut still reports its pattern after the registry
				// item is set back to null.
				m_objRegistryItem = value;
				if(m_objRegistryItem != null){
					m_sUPID = m_objRegistryItem.UPID;
				}
			}
		}

		/// <summary>
		/// Parent
		///</summary> 	
		[System.ComponentModel.Browsable(false)]
		public IPatternShortcutItem Parent
		{
			get {return m_objParent; }
		}


		/// <summary>
		/// ShortcutRegistry
		///</summary> 	
		public IPatternShortcutRegistry ShortcutRegistry
		{
			get {return m_objShortcutRegistry; }
		}

		#endregion Additional public members

		#region Public members

		/// <summary>
		/// Count
		///</summary> 	
		[System.ComponentModel.Browsable(false)]
		public int Count
		{
			get {return m_arrChildren.Count; }
		}

		/// <summary>
		/// This
		///</summary> 	
		public IPatternShortcutItem this[int nIndex]
		{
			get {return m_arrChildren[nIndex] as IPatternShortcutItem; }
		}

		/// <summary>
		/// Find
		///</summary> 	
		public IPatternShortcutItem Find(int nId)
		{
			// Looks only at direct children. A miss returns null, because the Hashtable indexer
			// yields null for an absent key.
			return m_htChildren[nId] as IPatternShortcutItem; 
		}

		/// <summary>
		/// FindAll
		///</summary> 	
		public IPatternShortcutItem FindAll(int nId)
		{
			IPatternShortcutItem found = null;
			if (Id==nId)
				found = this;
			else
			{
				found = Find(nId);
				if (found==null)
				{
					foreach (IPatternShortcutItem objItem in Items)
					{
						found = objItem.FindAll(nId);
						if (found!=null)
							break;
					}
				}
			}
			return found;
		}

		/// <summary>
		/// FindAll
		///</summary> 	
		public IPatternShortcutItem FindAll(String upid)
		{
			IPatternShortcutItem found = null;
			// Throws if upid is null. Matches are compared by exact, case-sensitive string
			// equality.
			if (upid.Equals(UPID))
				found = this;
			else
			{
				foreach (IPatternShortcutItem objItem in Items)
				{
					found = objItem.FindAll(upid);
					if (found!=null)
						break;
				}
			}
			return found;
		}

		/// <summary>
		/// Removes all items belonging to a certain design pattern.
		///</summary> 	
		public void RemoveAll(String upid)
		{
			if (upid.Equals(UPID))
			{
                if (Tracer.Debug && (Tracer.MIN_LEVEL >= Tracer.INFO))
                    Tracer.Trace(Tracer.INFO, "Remove old short cut item " + upid);
				Delete();
			}
			else
			{
				// Iterates over a snapshot because Delete removes the child from m_arrChildren
				// during the loop. After a match, the subtree under it is not searched further.
				foreach (IPatternShortcutItem objItem in new List<IPatternShortcutItem>(m_arrChildren))
				{
					objItem.RemoveAll(upid);
				}
			}			
		}

		/// <summary>
		/// CreateFolder
		///</summary> 	
		public IPatternShortcutItem CreateFolder(string sName, string description)
		{
		    // The new item is detached, with a null parent and no place in the tree, until it is
		    // pasted somewhere.
		    PatternShortcutItem objNewItem = new PatternShortcutItem(m_objShortcutRegistry, null);
			int nNewId = m_objShortcutRegistry.CreateNewId();
			objNewItem.SetId(nNewId);
			objNewItem.Type = PatternShortcutType.Folder;
			objNewItem.Name = sName;
			objNewItem.FolderDescription = description;
			return objNewItem; 
		}

		/// <summary>
		/// CreatePattern
		///</summary> 	
        public IPatternShortcutItem CreatePattern(string sName, string sUPID)
		{
			PatternShortcutItem objNewItem = new PatternShortcutItem(m_objShortcutRegistry, null);
			int nNewId = m_objShortcutRegistry.CreateNewId();
			objNewItem.SetId(nNewId);
			objNewItem.Type = PatternShortcutType.Shortcut;
			objNewItem.Name = sName;
			// The UPID setter also resolves and attaches the matching registry item when one
			// exists.
			objNewItem.UPID = sUPID;
			return objNewItem; 
		}

		/// <summary>
		/// Copy
		///</summary> 	
		public IPatternShortcutItem Copy()
		{
			PatternShortcutItem objNewItem = new PatternShortcutItem(m_objShortcutRegistry, null);
			int nNewId = m_objShortcutRegistry.CreateNewId();
			objNewItem.SetId(nNewId);
			// The copy gets a fresh id and a localized "copy of" name. Children are not copied, so
			// copying a folder yields an empty folder.
			objNewItem.Name = DPResources.GetString("$dlg_pattern_organizer_copy_item", Name);
			objNewItem.Type = Type;
			objNewItem.RegistryItem = RegistryItem;
			objNewItem.Visible = Visible;
			if (objNewItem.Type==PatternShortcutType.Folder)
				objNewItem.FolderDescription = FolderDescription;
			return objNewItem; 
		}

		/// <summary>
		/// Cut
		///</summary> 	
		public IPatternShortcutItem Cut()
		{
			PatternShortcutItem objCutNode = null;
			// The root, or an item already detached, has no parent, so Cut returns null and
			// changes nothing.
			if (m_objParent!=null)
			{
				m_objParent.RemoveChild(this);
				// Views are notified while this item still reports its old parent, because the
				// view builder finds the view node through Parent. Clearing the parent first would
				// leave stale view nodes.
				m_objShortcutRegistry.DoShortcutDeleted(this);
				// The cleared parent marks the node as detached and ready for Paste.
				m_objParent = null;
				objCutNode = this;
			}
			return objCutNode; 
		}

		/// <summary>
		/// CanPaste
		///</summary> 	
		public bool CanPaste(IPatternShortcutItem objNode)
		{
			return (Type==PatternShortcutType.Folder);
		}

		/// <summary>
		/// Paste
		///</summary> 	
		public void Paste(IPatternShortcutItem objNode, IPatternShortcutItem objAnchor)
		{
			// Only folders accept pasted nodes. The node itself is not inspected.
			if (! CanPaste(objNode))
				return;

			// The node goes before the anchor. It is appended when there is no anchor or the
			// anchor is not a direct child. Example: children [5, 7, 9] with anchor 7 gives [5,
			// new, 7, 9].
			int nNodeIndex = this.Count;
			if (objAnchor!=null)
			{
				for (int i=0; i<this.Count; i++)
				{
					if (this[i].Id==objAnchor.Id)
					{
						nNodeIndex = i;
						break;
					}
				}
			}

			m_arrChildren.Insert(nNodeIndex, objNode);
			m_htChildren[objNode.Id] = objNode;
			(objNode as PatternShortcutItem).m_objParent = this;
			m_objShortcutRegistry.DoShortcutAdded(objNode as PatternShortcutItem, objAnchor as PatternShortcutItem);
		}

		/// <summary>
		/// Delete
		///</summary> 	
		public void Delete()
		{
			// Delete only unlinks the item from its parent. It has no effect on the root or a
			// detached item.
			if (m_objParent != null)
			{
				m_objParent.RemoveChild(this);
				m_objShortcutRegistry.DoShortcutDeleted(this);
			}				
		}

		/// <summary>
		/// Sort
		///</summary> 	
		public void Sort()
		{
			// Sorts with CompareTo: folders first, then by name. The id table needs no change.
			m_arrChildren.Sort();
		}

		/// <summary>
		/// Items
		///</summary> 	
		public System.Collections.Generic.ICollection<IPatternShortcutItem> Items
		{
			// The item is itself the read-only collection of its direct children.
			get {return this; }
		}
		
		/// <summary>
		/// UPID
		///</summary> 	
		[System.ComponentModel.ReadOnly(true)]
		public string UPID
		{
			get 
			{
				string upid = m_sUPID;			
				// A resolved registry item takes precedence over the cached UPID.
				if(m_objRegistryItem != null){
					upid = m_objRegistryItem.UPID;
				}
				return upid;
			}
			set 
			{
				m_sUPID = value;
				// When no registry item matches, the previously attached one stays in place and
				// keeps overriding the new value on read.
				IPatternRegistryItem objRegistryItem = PatternRegistryAccess.PatternRegistry.FindItem(m_sUPID);
                if (objRegistryItem != null)
                    RegistryItem = objRegistryItem;
			}	
		}

		#endregion Public members

		#region GlobalizedObject members

		/// <summary>
		/// GetPrefix
		///</summary> 	
		public override string GetPrefix()
		{
			return "$pattern_shortcut_item_";
		}

		#endregion GlobalizedObject members

		#region public void Add(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem item)

		/// <summary>
		/// ICollection.Add
		///
		/// Adds a pattern shortcut item.
		/// </summary>
		/// <param name="item">Pattern shortcut item to add. </param>
		public void Add(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem
			item)
		{
			// The collection is read-only, so children must go through Paste, InternalAdd or
			// RemoveChild.
			throw new System.NotSupportedException();
		}

		#endregion Add method

		#region public void Clear()

		/// <summary>
		/// ICollection.Clear
		///
		/// Clears collection.
		/// </summary>
		public void Clear()
		{
			throw new System.NotSupportedException();
		}

		#endregion Clear method
    
		#region public bool Contains(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem item)

		/// <summary>
		/// ICollection.Contains
		///
		/// Whether collection contains a give item.
		///
		/// <returns>
		///  True if contains, otherwise - false.
		/// </returns>
		/// </summary>
		/// <param name="item">Pattern shortcut item to check. </param>
		public bool Contains(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem
			item)
		{
			return m_arrChildren.Contains(item);
		}

		#endregion Contains method
        
		#region public void CopyTo(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem item[], int arrayIndex)

		/// <summary>
		/// ICollection.CopyTo
		///
		/// Copies the collection into an array. 
		/// </summary>
		/// <param name="array">Destination array. </param>
		/// <param name="arrayIndex">Starting index </param>
		public void CopyTo(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem []
			array, int arrayIndex)
		{
			m_arrChildren.CopyTo(array, arrayIndex);
		}

		#endregion CopyTo method
        
		#region public bool Remove(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem item)

		/// <summary>
		/// ICollection.Remove
		///
		/// Removes a given item. 
		///
		/// <returns>
		/// True if removed, otherwise - false.
		/// </returns>
		/// </summary>
		/// <param name="item">Item ot remove. </param>
		public bool Remove(Elrevia.Together.DesignPatterns.InternalAPI.Registry.IPatternShortcutItem
			item)
		{
			throw new System.NotSupportedException();
		}

		#endregion Remove method

		#region public bool IsReadOnly

		/// <summary>
		/// ICollection.IsReadOnly
		///
		/// Whether collection is read only.
		///
		/// <returns>
		/// True if a collection content can not be modified
		/// otherwise - false.
		/// </returns>
		/// </summary>
		public bool IsReadOnly
		{
			get {return true; }
		}

		#endregion IsReadOnly property

		#region GetEnumerator method

		/// <summary>
		/// IEnumerator&lt;&gt;.GetEnumerator
		///
		/// Returns the IEnumerator&lt;&gt;.
		///
		/// <returns>
		/// The IEnumerator&lt;&gt;.
		/// </returns>
		/// </summary>
		IEnumerator<IPatternShortcutItem> IEnumerable<IPatternShortcutItem>.GetEnumerator()
		{
			return m_arrChildren.GetEnumerator();
		}

		/// <summary>
		/// System.Collections.IEnumerator.GetEnumerator.
		/// IEnumerable.GetEnumerator.
		///
		/// Returns the System.Collections.IEnumerator.
		///
		/// <returns>
		/// The System.Collections.IEnumerator.
		/// </returns>
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_arrChildren.GetEnumerator();
		}		

		#endregion GetEnumerator method

		#region IComparable<IPatternShortcutItem> Members

		/// <summary>
		/// IComparable.CompareTo
		///
		/// Compares this instance with a specified object.
		///
		/// <returns>
		/// A value indicating the relative values.
		/// </returns>
		/// </summary>
		/// <param name="other">
		/// An object to compare.
		/// </param>
		public int CompareTo(IPatternShortcutItem other)
		{
			// Any folder sorts before any shortcut. Items of the same type are ordered by name
			// using culture-sensitive comparison.
			if (Type!=other.Type)
			{
				if (Type==PatternShortcutType.Folder)
					return -1;

				return 1;
			}
			return Name.CompareTo(other.Name);
		}

		#endregion

		#region Private members

		/// <summary>
		/// SetId
		///</summary> 	
		public void SetId(int nId)
		{
			m_nId = nId;
		}

		/// <summary>
		/// RemoveChild
		///</summary> 	
		public void RemoveChild(PatternShortcutItem objChild)
		{
			// Matching is by id, not by reference, so a different instance with the same id is
			// also removed. The table entry is removed even when the list holds no match.
			int nIndexToRemove = -1; 
			int nIdToRemove = objChild.Id;

			for (int i=0; i<Count; i++)
			{
				if (this[i].Id==nIdToRemove)
				{
					nIndexToRemove = i;
					break;
				}
			}

			if (nIndexToRemove>=0)
				m_arrChildren.RemoveAt(nIndexToRemove);
			m_htChildren.Remove(nIdToRemove);
		}

		/// <summary>
		/// InternalAddChild
		///</summary> 	
		public void InternalAdd(PatternShortcutItem objChild)
		{
			// Appends without notifying views or checking for duplicate ids.
			m_arrChildren.Add(objChild);
			m_htChildren[objChild.Id] = objChild;
		}

		/// <summary>
		/// GetMaxBusyId
		///</summary> 	
		internal int GetMaxBusyId(int nGreaterThan)
		{
			// Returns the largest id in this subtree, or nGreaterThan if that is larger. It is
			// used after loading so new ids do not collide.
			int nResult = nGreaterThan;
			if (Id>nResult)
				nResult = Id;
			foreach (PatternShortcutItem objItem in Items)
			{
				nResult = objItem.GetMaxBusyId(nResult);
			}
			return nResult;
		}
        
		private string m_sUPID="";

		#endregion Private members
	}
}
