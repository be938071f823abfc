/*
 * Keeps a view's node tree in step with the shortcut registry under the view's filter. Build
 * clears the view root and copies the registry tree recursively. It keeps only shortcuts the
 * filter passes, and folders the filter passes that hold at least one passing shortcut somewhere
 * below. ProcessAddedShortcut and ProcessDeletedShortcut patch the existing tree for a single
 * change and raise the view's node events. Nodes are found by a depth-first search that compares
 * shortcut ids.
 */
using System;
using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry.View
{
	/// <summary>
	/// Builds view to the pattern shortcut registry.
	///</summary> 	
	internal class SRegistryViewBuilder
	{
		#region Attributes

		private SRegistryView m_objView = null;

		#endregion Attributes

		#region .ctor

		public SRegistryViewBuilder(SRegistryView objView)
		{
			m_objView = objView;
		}

		#endregion .ctor
		
		#region Public members

		/// <summary>
		/// Build
		///</summary> 	
		public void Build()
		{
			SRegistryViewNode objViewRoot = m_objView.Root as SRegistryViewNode;
			objViewRoot.InternalClear();
			IPatternShortcutItem objRegistryRoot = m_objView.Registry.Root;
			for (int i=0; i<objRegistryRoot.Count; i++)
			{
				IPatternShortcutItem objCurrRegistryItem = objRegistryRoot[i];
				BuildShortcut(objViewRoot, objCurrRegistryItem);
			}
		}

		/// <summary>
		/// ProcessAddedShortcut
		///</summary> 	
		public void ProcessAddedShortcut(IPatternShortcutItem objNewShortcut, IPatternShortcutItem objAnchorShortcut)
		{
			// A shortcut or folder the filter rejects is not shown. Its parent is located by id,
			// missing ancestor folders are added with it, and the new node is placed before its
			// anchor or at the end.
			if (HasApplicablePatterns(objNewShortcut))
			{
				IPatternShortcutItem objItemToAdd = objNewShortcut;
				SRegistryViewNode objThatViewNode = FindViewNode(m_objView.Root as SRegistryViewNode, objItemToAdd.Parent);
				// Climbs while the parent has no view node. For example, pasting a shortcut into a
				// folder F that was hidden because it was empty, under a shown folder R: there is
				// no node for F, so F becomes the item to add and R's node its parent. Paste
				// inserts the child before notifying, so F now passes HasApplicablePatterns.
				while (objThatViewNode==null && objItemToAdd.Parent!=null && HasApplicablePatterns(objItemToAdd.Parent))
				{
					objItemToAdd = objItemToAdd.Parent;
					objThatViewNode = FindViewNode(m_objView.Root as SRegistryViewNode, objItemToAdd.Parent);
				}
				if (objThatViewNode!=null && objItemToAdd!=objNewShortcut)
				{
					// When an ancestor folder is added instead, the given anchor is on a deeper
					// level, so a new one is picked. It is the first later sibling of that folder
					// in registry order that already has a view node; if there is none, the folder
					// goes at the end.
					objAnchorShortcut = null;
					IPatternShortcutItem objRegistryParent = objItemToAdd.Parent;
					bool blnAfter = false;
					for (int i=0; i<objRegistryParent.Count && objAnchorShortcut==null; i++)
					{
						// This test runs before blnAfter is set for the folder itself, so the
						// folder can never be its own anchor.
						if (blnAfter && FindViewNode(objThatViewNode, objRegistryParent[i])!=null)
							objAnchorShortcut = objRegistryParent[i];
						if (objRegistryParent[i].Id==objItemToAdd.Id)
							blnAfter = true;
					}
				}
				if (objThatViewNode!=null)
				{
					int nNewNodeIndex = objThatViewNode.Count;
					// A null anchor, or one with no node, leaves the index at Count, so the node
					// is appended.
					SRegistryViewNode objThatAnchorViewNode = FindViewNode(objThatViewNode, objAnchorShortcut);
					if (objThatAnchorViewNode!=null)
					{
						for (int i=0; i<objThatViewNode.Count; i++)
						{
							if (objThatViewNode[i].Shortcut.Id==objThatAnchorViewNode.Shortcut.Id)
							{
								nNewNodeIndex = i;
								break;
							}
						}
					}
					SRegistryViewNode objNewViewNode = new SRegistryViewNode(objThatViewNode, objItemToAdd as PatternShortcutItem);
					objThatViewNode.InternalInsert(objNewViewNode, nNewNodeIndex);
					// The new node's children are built as well, so an added folder shows up with
					// its passing contents.
					for (int i=0; i<objItemToAdd.Count; i++)
						BuildShortcut(objNewViewNode, objItemToAdd[i]);
					m_objView.InternalNotification(SRegistryView.RegistryViewNotification.NodeAdded, objNewViewNode);
				}
			}
		}

		/// <summary>
		/// ProcessDeletedShortcut
		///</summary> 	
		public void ProcessDeletedShortcut(IPatternShortcutItem objDeletedShortcut)
		{
			// A missing parent node means the deleted item was never shown, so there is nothing to
			// remove or report.
			SRegistryViewNode objThatViewNode = FindViewNode(m_objView.Root as SRegistryViewNode, objDeletedShortcut.Parent);
			if (objThatViewNode!=null)
			{
				SRegistryViewNode objDeletedViewNode = FindViewNode(objThatViewNode, objDeletedShortcut);
				// The removed event is raised only when InternalRemove reports that the node was
				// actually taken out.
				if (objDeletedViewNode!=null)
					if (objThatViewNode.InternalRemove(objDeletedViewNode))
						m_objView.InternalNotification(SRegistryView.RegistryViewNotification.NodeRemoved, objDeletedViewNode);
			}
		}

		#endregion Public members

		#region Private members

		/// <summary>
		/// HasApplicablePatterns
		///</summary> 	
		private bool HasApplicablePatterns(IPatternShortcutItem objShortcut)
		{
			// A folder passes only if the filter passes it and some descendant shortcut passes, so
			// an empty folder, or one holding only empty subfolders, is hidden. A shortcut passes
			// when the filter passes it.
			bool blnResult = false;
			if (objShortcut.Type==PatternShortcutType.Folder)
			{
				if (m_objView.Filter.CanPass(objShortcut))
				{
					for (int i=0; i<objShortcut.Count; i++)
					{
						IPatternShortcutItem objChild = objShortcut[i];
						bool blnHasChildPatters = HasApplicablePatterns(objChild);
						if (blnHasChildPatters)
						{
							blnResult = true;
							break;
						}
					}
				}
			}
			else
			{
				blnResult = m_objView.Filter.CanPass(objShortcut); 
			}
			return blnResult;
		}

		/// <summary>
		/// BuildShortcut
		///</summary> 	
		private void BuildShortcut(SRegistryViewNode objParentViewNode, IPatternShortcutItem objShortcut)
		{
			// A rejected item is skipped together with its whole subtree.
			if (HasApplicablePatterns(objShortcut))
			{
				SRegistryViewNode objNewViewNode = 
					new SRegistryViewNode(objParentViewNode, objShortcut as PatternShortcutItem);
				objParentViewNode.InternalAdd(objNewViewNode);
				for (int i=0; i<objShortcut.Count; i++)
				{
					IPatternShortcutItem objChild = objShortcut[i];
					BuildShortcut(objNewViewNode, objChild);
				}
			}
		}

		/// <summary>
		/// FindViewNode
		///</summary> 	
		private SRegistryViewNode FindViewNode(SRegistryViewNode objStartFrom, IPatternShortcutItem objShortcut)
		{
			SRegistryViewNode objThatViewNode = null;
			if (objShortcut!=null)
			{
				// Matches by id rather than by reference and returns the first match found
				// depth-first under objStartFrom. A null shortcut always returns null.
				if (objStartFrom.Shortcut.Id==objShortcut.Id)
				{
					objThatViewNode = objStartFrom;
				}
				else
				{
					for (int i=0; i<objStartFrom.Count; i++)
					{
						SRegistryViewNode objTempViewNode = objStartFrom[i] as SRegistryViewNode;
						SRegistryViewNode objThatTempViewNode = FindViewNode(objTempViewNode, objShortcut);
						if (objThatTempViewNode!=null)
						{
							objThatViewNode = objThatTempViewNode;
							break;
						}
					}
				}
			}
			return objThatViewNode;
		}

		#endregion Private members
	}
}
