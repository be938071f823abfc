/*
 * Collects the unique names of model elements that were added, changed or deleted into three sets,
 * and returns each set as a string enumeration. The element overloads of registerAdded,
 * registerChanged and registerDeleted read model node and link ids from the element's user data
 * through the shared helper, then resolve names. All names go through PutAdded, PutDeleted and
 * PutChanged, which keep the sets consistent. Adding or deleting a name drops it from the changed
 * set. A change is never recorded for a deleted name, nor for an added name unless enforced.
 * clear() also empties the shared UinTable.
 */
using System;
using System.Text;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;
using Elrevia.SCI;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers
{
    public class SciDeltaImpl: ExternalDelta
	{
		public void reset()
		{
			// Only the frozen flag is reset; recorded names stay until clear() is called.
			myFrozenFlag = false;
		}

		public void clear()
		{
			myAdded.Clear();
			myChanged.Clear();
			myDeleted.Clear();
			// After this, GetPreviousUin returns null for every name, so registerChanged records
			// changes under current names only.
			UinTable.Instance.Clear();
		}

		public bool isEmpty()
		{
			return myAdded.Count == 0 &&
				myChanged.Count == 0 &&
				myDeleted.Count == 0;
		}

		public void freeze()
		{
			myFrozenFlag = true;
		}

		public void unfreeze()
		{
			myFrozenFlag = false;
		}

		public bool isFrozen()
		{
			return myFrozenFlag;
		}

		public StringEnumeration addedElements()
		{
			return EnumerationConverter.CreateStringEnumeration(myAdded);
		}

		public StringEnumeration changedElements()
		{
			return EnumerationConverter.CreateStringEnumeration(myChanged);
		}

		public StringEnumeration deletedElements()
		{
			return EnumerationConverter.CreateStringEnumeration(myDeleted);
		}

		internal bool AddedContains(string uin)
		{
			return myAdded.Contains(uin);
		}
		
		internal bool DeletedContains(string uin)
		{
			return myDeleted.Contains(uin);
		}
		
		internal bool ChangedContains(string uin)
		{
			return myChanged.Contains(uin);
		}

		internal void registerAdded(SciElement sciElement)
		{
			/* associate nodes also should considered in the element created operation */
			string uin = SciHelperAccess.SciHelper.getUin(sciElement);
			PutAdded(uin);
			if(SciUtils.IsAssociationClass(sciElement))
			{
				// The cast throws InvalidCastException if the shared helper is not a
				// SciHelperImpl.
				PutAdded(((scihelper.SciHelperImpl) SciHelperAccess.SciHelper).getAssociationClassLinkAspectUin(sciElement));
			}
		}

		internal void registerAdded(string uin)
		{
			PutAdded(uin);
		}

		/// <summary>
		/// Null elements are ignored, and enforce is false, so a name already in the added set is
		/// not also marked changed.
		/// </summary>
		internal void registerChanged(SciDelta suppliedDelta, SciElement sciElement)
		{
			if(sciElement != null)
			{
				registerChanged(suppliedDelta, sciElement, false);
			}
		}
		
		internal void registerChanged(SciDelta suppliedDelta, SciElement sciElement, bool enforce)
		{
			if(sciElement == null)
			{
				return;
			}
			
			int sciElementIntegerId = -1;
			
			// getModelNodeId returns -1 when the element has no node id; an element with both a
			// node id and a link id goes through both branches.
			if((sciElementIntegerId = getModelNodeId(sciElement)) != -1)  // modelNode?
			{
				Element modelElement = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(sciElementIntegerId);
				string uin = null;
				if(modelElement != null)
				{
					uin = modelElement.getUniqueName().getUin();
					// If UinTable maps this name to an earlier one, the change is recorded under
					// the earlier name.
					string oldUin = UinTable.Instance.GetPreviousUin(uin);
					if(oldUin != null)
					{
						PutChanged(oldUin, enforce);
					}
					else
					{
						PutChanged(uin, enforce);
					}
				}
			}	
	
			if(getModelLinkId(sciElement) != -1) // modelLink?
			{
				Element modelElement = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(getModelLinkId(sciElement));
				string uin = null;
				if(modelElement != null)
				{
					string metaclass = modelElement.getUniqueName().getMetaclass();
					// Association links get their name from getAssociationLinkUin, which builds it
					// with the "l_ast" kind; other links use getLinkUin.
					if(metaclass == "Association Link")
					{
						uin = SciHelperAccess.SciHelper.getAssociationLinkUin(sciElement);
					}
					else
					{
						uin = SciHelperAccess.SciHelper.getLinkUin(sciElement);
					}
					
					string oldQualifiedName = suppliedDelta.GetOldQualifiedName(sciElement);
					
					string element = null;
					string modelUin = null;
					string kind = null;
					string item;
					UniqueNameUtil.convertUin2Qualified(uin, out item, out modelUin, out element, out kind);
					// The link name is split into parts and rebuilt with the old qualified name
					// taken from the supplied delta; if that returns null, the current name is
					// used.
					string puin = UniqueNameUtil.buildNodePUIN(modelUin, kind, item, element, oldQualifiedName);

					if(puin != null)
					{
						PutChanged(puin, enforce);
					}
					else
					{
						PutChanged(uin, enforce);
					}
				}
			}
			
			// A linked descriptor kept in the element's user data is marked changed through the
			// one-argument PutChanged, which never enforces.
			UniqueName linkDescriptor = ((scihelper.SciHelperImpl) SciHelperAccess.SciHelper).getLinkedDescriptor(sciElement);
			if(linkDescriptor != null)
            {
                PutChanged(linkDescriptor.getUin());
            }
		}

		internal void registerChanged(string uin)
		{
			PutChanged(uin);
		}

		internal void registerDeleted(SciElement sciElement)
		{
			int sciElementIntegerId = -1;
			if((sciElementIntegerId = getModelNodeId(sciElement)) != -1)  // modelNode?
			{
				string uin = SciHelperAccess.SciHelper.getUin(sciElement);
				PutDeleted(uin);
			}
			if((sciElementIntegerId = getModelLinkId(sciElement)) != -1) // modelLink?
			{
				string linkUin = null;
				SciElementKind kind = sciElement.Kind;
				// For association links the name comes from the model element found by link id; if
				// no element is found, nothing is recorded for the link.
				if(kind == SciElementKind.ASSOCIATION_LINK_ELEMENT)
				{
					Element modelElement = Elrevia.Together.OpenAPI3.Model.Elements.ModelAccess.getInstance().findElement(sciElementIntegerId);
					if(modelElement != null)
					{
						linkUin = modelElement.getUniqueName().getUin();
					}
				}
				else
				{
					linkUin = SciHelperAccess.SciHelper.getLinkUin(sciElement);
				}
				if(linkUin != null)
				{
					PutDeleted(linkUin);
				}
			}
			
			UniqueName ud = ((scihelper.SciHelperImpl) SciHelperAccess.SciHelper).getLinkedDescriptor(sciElement);
			if(ud != null)
            {
				PutDeleted(ud.getUin());
            }

			// remove the unused dependency
			AutodependencyCacheEntry cacheEntry = AutodependencyCache.getAutodependency(sciElement);
			if(cacheEntry != null)
			{				
				// the sciElement is a normal dependency now, we should remove the cache entry
				PutDeleted(cacheEntry.Uin);
			}
			// The cache entry is removed whether or not one was found.
			AutodependencyCache.remove(sciElement);
		}

		internal void registerDeleted(string puin)
		{
			PutDeleted(puin);
			AutodependencyCacheEntry cacheEntry = AutodependencyCache.getAutodependency(puin);
			if(cacheEntry != null)
			{
				// the sciElement is a normal dependency now, we should remove the cache entry
				PutDeleted(cacheEntry.Uin);
			}
			// This mirrors the element overload, with the cache looked up by name.
			AutodependencyCache.remove(puin);
		}

		internal void unregisterAdded(string uin)
		{
			// The unregister methods touch only their own set.
			myAdded.Remove(uin);
		}

		internal void unregisterChanged(string uin)
		{
			myChanged.Remove(uin);
		}

		internal void unregisterDeleted(string uin)
		{
			myDeleted.Remove(uin);
		}
		
		/// <summary>
		/// Section headers get no newline, so the first entry follows its header on the same line.
		/// For example, added "A" and nothing else gives "Added:\t\tA\nDeleted:Changed:".
		/// </summary>
		internal string Dump()
		{
			StringBuilder buffer = new StringBuilder();
			
			buffer.Append("Added:");
				
			foreach(string uin in myAdded)
			{
				buffer.Append("\t\t" + uin + "\n");
			}
			
			buffer.Append("Deleted:");

			foreach(string uin in myDeleted)
			{
				buffer.Append("\t\t" + uin + "\n");
			}
			
			buffer.Append("Changed:");
				
			foreach(string uin in myChanged)
			{
				buffer.Append("\t\t" + uin + "\n");
			}
			
			return buffer.ToString();
		}

		private int getModelNodeId(SciObject sciObject)
		{
			return ((SciHelperEx) SciHelperAccess.SciHelper).getModelNodeId(sciObject);
		}

		private int getModelLinkId(SciObject sciObject)
		{
			return ((SciHelperEx) SciHelperAccess.SciHelper).getModelLinkId(sciObject);
		}

		/// <summary>
		/// Removing the name from changed first means an added name is not also reported as
		/// changed.
		/// </summary>
		private void PutAdded(string uin)
		{
			myChanged.Remove(uin);
			myAdded.Add(uin);
		}

		private void PutDeleted(string uin)
		{
			myChanged.Remove(uin);
			myDeleted.Add(uin);
		}

		/// <summary>
		/// This overload returns early if the name is already in the changed set, then delegates
		/// with enforce false.
		/// </summary>
		private void PutChanged(string uin)
		{
			if(myChanged.Contains(uin))
            {
				return;
            }
			PutChanged(uin, false);
		}

		/// <summary>
		/// A null name is ignored, and a deleted name is always skipped. If "X" is in the added set
		/// and enforce is false, nothing happens; if enforce is true, "X" ends up in both added and
		/// changed.
		/// </summary>
		private void PutChanged(string uin, bool enforce)
		{
			if(uin != null)
			{
				if(!myAdded.Contains(uin) || enforce)
				{
					if(!myDeleted.Contains(uin))
					{
						if(myChanged.Contains(uin))
                        {
							return;
                        }
						myChanged.Add(uin);
					}
				}
			}
		}

		private Hashset myAdded = new Hashset();
		private Hashset myChanged = new Hashset();
		private Hashset myDeleted = new Hashset();

		/// <summary>
		/// freeze, unfreeze and reset set this flag, and only isFrozen reads it; no register method
		/// here checks it.
		/// </summary>
		private bool myFrozenFlag = false;
	}
}
