/*
 * Represents one node of a registry view tree: it wraps a pattern shortcut, keeps a link to its
 * parent and an ordered list of child nodes. It exposes read access through the interface, while
 * the Internal methods let owning code build and reshape the children.
 */
using System;
using System.Collections;

using Elrevia.Together.DesignPatterns.InternalAPI.Registry;

namespace Elrevia.Together.DesignPatterns.Core.Registry.View
{
	internal class SRegistryViewNode : ISRegistryViewNode
	{
		private SRegistryViewNode m_objParent;
		private PatternShortcutItem m_objOrigin;
		private ArrayList m_arrChildren = new ArrayList();

		public SRegistryViewNode(SRegistryViewNode objParent, PatternShortcutItem objOrigin)
		{
			m_objParent = objParent;
			m_objOrigin = objOrigin;
		}

		public IPatternShortcutItem Shortcut
		{
			get
			{
				return m_objOrigin;
			}
		}

		public ISRegistryViewNode Parent
		{
			get
			{
				return m_objParent;
			}
		}

		public int Count
		{
			get
			{
				return m_arrChildren.Count;
			}
		}

		public ISRegistryViewNode this[int nIndex]
		{
			get
			{
				return m_arrChildren[nIndex] as ISRegistryViewNode;
			}
		}

		/// <summary>
		/// Matches children by Shortcut.Id rather than by reference, so a different node object
		/// with the same Id counts as found. It returns the position of the first match, or -1 when
		/// no child matches.
		/// </summary>
		public int IndexOf(ISRegistryViewNode objChild)
		{
			int result = -1;
			int nCount = this.Count;
			for(int i=0; i<nCount; i++)
			{
				if(this[i].Shortcut.Id == objChild.Shortcut.Id)
				{
					result = i;
					break;
				}
			}
			return result;
		}

		public void InternalAdd(SRegistryViewNode objChild)
		{
			m_arrChildren.Add(objChild);
		}

		public void InternalInsert(SRegistryViewNode objChild, int nIndex)
		{
			m_arrChildren.Insert(nIndex, objChild);
		}

		/// <summary>
		/// Removes at most the first child whose Id matches and returns false when none does.
		/// </summary>
		public bool InternalRemove(SRegistryViewNode objChild)
		{
			bool result = false;
			int nIndex = this.IndexOf(objChild);
			if(nIndex >= 0)
			{
				m_arrChildren.RemoveAt(nIndex);
				result = true;
			}
			return result;
		}

		public void InternalClear()
		{
			m_arrChildren.Clear();
		}

	}
}
