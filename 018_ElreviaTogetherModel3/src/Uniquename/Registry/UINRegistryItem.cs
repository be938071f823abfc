/*
 * Implements one node in a tree of unique-name registry items. Each node holds a copied descriptor
 * array, whose first entry supplies name, metaclass and UIN. It also holds a parent link and a
 * lazily created child list with a descriptor-to-child Hashtable. AddChildItem, RemoveChildItem
 * and rehashNotify keep that list and map in step. Delete tears a subtree down bottom-up,
 * unregistering each node from its UINRegistry and detaching it from its parent. Mementos hold
 * shallow copies of a node's list and map so SetMemento can put them back.
 */
using System;
using System.Diagnostics;
using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.Model3.Uniquename.Registry
{
	internal class UINRegistryItem : IUINRegistryItem
	{
		private ArrayList myChildren;
		private Hashtable myDescr2Items;
		private UINRegistryItem myParent;
		private UINRegistry myUINRegistry;
		private int myId;
		private UniqueNameDescriptor[] myDescriptors;
		private Element myModelElement;
		/// <summary>
		/// Shared list handed out for enumeration when a node has no children, so no list is
		/// allocated; it is only read.
		/// </summary>
		private static ArrayList EMPTY_LIST = new ArrayList();

		public UINRegistryItem(UINRegistry registry, int id,
				UniqueNameDescriptor[] descriptors, IUINRegistryItem parent, Element modelElement)
		{
			this.myUINRegistry = registry;
			this.myId = id;
			// An empty array is only traced, and construction still continues; later reads of
			// descriptor [0] (getName, getMetaclass, getUin, ToString) will then throw.
			if (descriptors.Length == 0)
			{
				ModelTracer.TraceModel(this, "FATALITY", "EMPTY DESCRIPTORS ARRAY");
				ModelTracer.TraceModel(this, "FATALITY", new System.Diagnostics.StackTrace(true).ToString());
			}
			// The array is copied, so later changes to the caller's array do not reach this item;
			// the descriptor objects themselves are shared.
			this.myDescriptors = new UniqueNameDescriptor[descriptors.Length];
			Array.Copy(descriptors, this.myDescriptors, this.myDescriptors.Length);

			// The parent must be a UINRegistryItem or null, otherwise the cast throws; this only
			// sets the back link and does not add the item to the parent's children.
			this.myParent = (UINRegistryItem)parent;

			this.myModelElement = modelElement;
		}

		public Element getModelElement()
		{
			return this.myModelElement;
		}
		public void setModelElement(Element objElement)
		{
			this.myModelElement = objElement;
		}

		/// <summary>
		/// Returns the internal array itself, not a copy.
		/// </summary>
		public UniqueNameDescriptor[] getDescriptors()
		{
			return myDescriptors;
		}

		protected UniqueNameDescriptor getDescriptor()
		{
			return myDescriptors[0];
		}

		/// <summary>
		/// Returns the identity object of the descriptor whose identity object key equals the given key.
		/// </summary>
		public object getIdentityObject(string key)
		{
			object result = null;
			foreach (UniqueNameDescriptor descriptor in myDescriptors)
			{
				// Descriptors whose key is not a string are skipped; the first matching descriptor
				// wins.
				string uin = descriptor.getIdentityObjectKey() as string;


				if (uin != null && key.Equals(uin))
				{
					result = descriptor.getIdentityObject();
					break;
				}
			}
			return result;
		}

		public IUINRegistryItem getParent()
		{
			return this.myParent;
		}

		public IEnumerator ChildrenEnumerator
		{
			get
			{
				// Callers get a clone, so they may add or delete children while enumerating.
				ArrayList children = (this.myChildren != null ? (ArrayList)this.myChildren.Clone() : EMPTY_LIST);
				return children.GetEnumerator();
			}
		}

		public int ChildItemCount
		{
			get
			{
				if (this.myChildren != null)
				{
					return this.myChildren.Count;
				}
				else
				{
					return 0;
				}
			}
		}

		public IUINRegistryItem getChildItem(int nIndex)
		{
			// Goes through Children, which creates the list on demand; an out-of-range index
			// throws.
			return (IUINRegistryItem)this.Children[nIndex];
		}

		public IUINRegistryItem getChildItem(UniqueNameDescriptor descriptor)
		{
			if (this.myDescr2Items != null)
			{
				// The Hashtable indexer yields null for a descriptor that is not mapped.
				return (IUINRegistryItem) this.myDescr2Items[descriptor];
			}
			else
			{
				return null;
			}
		}

		public void Delete()
		{
			// Children are deleted first, on a clone, because each child's Delete calls
			// this.RemoveChildItem, which changes myChildren during the loop.
			if (this.myChildren != null)
			{
				foreach (IUINRegistryItem child in (ArrayList)this.myChildren.Clone())
				{
					child.Delete();
				}
				this.myChildren = null;
			}

			// Clearing the registry reference after removal makes a repeated Delete skip this
			// step.
			if (this.myUINRegistry != null)
			{
				this.myUINRegistry.RemoveItem(this.myId);
				this.myUINRegistry = null;
			}
			this.myModelElement = null;

			this.myDescr2Items = null;

			// Detaching last makes the parent drop this item from its list and rebuild its
			// descriptor map.
			if (this.myParent != null)
			{
				this.myParent.RemoveChildItem(this);
				this.myParent = null;
			}
			validateAssert();
		}

		public object getSourceCodeObject()
		{
			object result = null;
			// Returns the first non-null identity object in descriptor order, or null if all are
			// null.
			for (int i = 0; i < this.myDescriptors.Length && result == null; i++)
			{
				result = this.myDescriptors[i].getIdentityObject();
			}
			return result;
		}

		public string getDomain()
		{
			string result = null;

			IUINRegistryItem item = this;
			while (item != null)
			{
				// Stops at the root or at the first item whose metaclass is "Project". For root >
				// Project P > package > this, the result is P's name; with no Project ancestor,
				// the root's name is returned.
				if (item.getParent() == null || "Project".Equals(item.getMetaclass()))
					break;

				item = item.getParent();
			}
			result = item.getDescriptors()[0].getName();

			return result;
		}

		public string getMetaclass()
		{
			return myDescriptors[0].getMetaclass();
		}

		public string getLocation()
		{
			throw new Exception("UniqueName.getLocation() should not be used");
		}

		public string getName()
		{
			return myDescriptors[0].getName();
		}

		public UniqueName getParentUniqueName()
		{
			return this.getParent();
		}

		public int getID()
		{
			return this.myId;
		}

		public string getUin()
		{
			return getDescriptors()[0].getUin();
		}

		public int Id
		{
			get { return myId;}
		}

		public void SetDescriptors(UniqueNameDescriptor[] descriptors)
		{
			if (descriptors.Length == 0)
			{
				ModelTracer.TraceModel(this, "FATALITY", "EMPTY DESCRIPTORS ARRAY");
				ModelTracer.TraceModel(this, "FATALITY", new System.Diagnostics.StackTrace(true).ToString());
			}
			this.myDescriptors = new UniqueNameDescriptor[descriptors.Length];
			Array.Copy(descriptors, this.myDescriptors, this.myDescriptors.Length);
			// The owning registry rehashes this item after its descriptors change.
			myUINRegistry.Rehash(this);
			validateAssert();
		}

		public void orderChildren(IEnumerator uinOrder)
		{
			if (myChildren == null)
				return;
			
			ArrayList original = (ArrayList)myChildren.Clone();

			try
			{
				// map current uins to registry items
				Hashtable uin2AccessItem = new Hashtable();
				// If children repeat a UIN, the later child overwrites the earlier one in this
				// map.
				int childrenCount = 0;
				foreach (IUINRegistryItem ch in myChildren)
				{
					string uin = ch.getUin();
					uin2AccessItem[uin] = ch;
					childrenCount++;
				}

				// a workaround to speed up the process
				if (childrenCount < 2)
					return;

				// relink
				ArrayList relinked = new ArrayList(childrenCount);
				int foundChildrenCount = 0;
				while(uinOrder.MoveNext())
				{
					// A UIN not among the children is skipped, since the Hashtable
					// lookup returns null.
					string refUin = (string)uinOrder.Current;
					IUINRegistryItem regItem = (IUINRegistryItem)uin2AccessItem[refUin];
					if (regItem == null)
						continue;
					relinked.Add(regItem);
					// Removing matched items leaves only the unnamed children in myChildren.
					myChildren.Remove(regItem);
					foundChildrenCount++;
				}

				// attach all others
				if (foundChildrenCount == childrenCount)
				{
					myChildren = relinked;
				}
				else
				{
					// assert
					if (foundChildrenCount > childrenCount)
						throw new Exception("Looks like some performer " +
						   "returned dupes (e.g. in Nodes and Links). Report immediately.");
					// Unnamed children keep their relative order after the named ones, giving
					// [C,A,B] in the example above.
					relinked.AddRange(myChildren);
					myChildren = relinked;
				}
			}
			catch (Exception ex)
			{
				GlobalLog.Instance.TraceException("Model", this, ex);
				// The failure is logged and not rethrown, and the snapshot taken before reordering
				// is put back.
				myChildren = original;
			}

			validateAssert();
		}

		public override string ToString()
		{
			string res = "";

			res += "Id=" + myId + ";";
			res += "Meta=" + this.myDescriptors[0].getMetaclass() + ";";
			res += "Name=" + this.myDescriptors[0].getName() + ";";
			res += "ChildCount=" + ChildItemCount;

			return res;
		}

		#region package-visible

		internal void SetId( int id )
		{
			// Changes only this item's id field.
			this.myId = id;
		}

		public void AddChildItem(IUINRegistryItem childRegistryItem)
		{
			AddChildItem(childRegistryItem, null, false);
		}

		public void AddChildItem(IUINRegistryItem childRegistryItem, IUINRegistryItem anchor, bool before)
		{
			// An anchor that is not a child gives -1, so the new item is appended.
			int where = (anchor != null ? Children.IndexOf(anchor) : -1);
			UniqueNameDescriptor[] descriptors = childRegistryItem.getDescriptors();
			for(int i = 0; i < descriptors.Length; i++)
			{
				// The is-check is false for null, so only descriptors that already map to an item
				// are rejected.
				if (Descriptor2Item[descriptors[i]] is UINRegistryItem)
				{
					String badUin = ((UINRegistryItem)Descriptor2Item[descriptors[i]]).getDescriptors()[0].getUin();
					throw new Exception("Existing element: uin=" + badUin);
				}
				Descriptor2Item[descriptors[i]] = childRegistryItem;
			}

			((UINRegistryItem)childRegistryItem).myParent = this;

			if (where > -1)
			{
				// With children [A,B] and anchor B, before=true inserts at 1, giving [A,C,B];
				// before=false inserts at 2, giving [A,B,C].
				if (before)
				{
					Children.Insert(where, childRegistryItem);
				}
				else
				{
					Children.Insert(where + 1, childRegistryItem);
				}
			}
			else
			{
				Children.Add(childRegistryItem);
			}

			validateAssert();
		}

		public void RemoveChildItem(IUINRegistryItem deadItem)
		{
			// Remove does nothing for an item that is not a child; the map is rebuilt either way.
			Children.Remove(deadItem);
			this.rehashNotify(deadItem);
			validateAssert();
		}

		internal void rehashNotify(IUINRegistryItem regitem)
		{
			// we can do optimizations here regarding regitem info.
			// we chose clearing and rebuilding because it may be more foolproof.
			Descriptor2Item.Clear();
			foreach (IUINRegistryItem child in this.Children)
			{
				UniqueNameDescriptor[] descriptors = child.getDescriptors();
				foreach (UniqueNameDescriptor descriptor in descriptors)
				{
					// When children share a descriptor, the later child in the list ends up owning
					// it.
					Descriptor2Item[descriptor] = child;
				}
			}
			validateAssert();
		}

		internal object CreateMemento()
		{
			// Captures only this node's list and map, as shallow copies; the children's own state
			// is not included.
			return new RegistryItemMemento(myChildren, myDescr2Items);
		}

		internal void SetMemento(object memento)
		{
			RegistryItemMemento m = memento as RegistryItemMemento;
			if (m != null)
			{
				this.myChildren = m.children;
				this.myDescr2Items = m.descriptor2items;
			}
			validateAssert();
		}

		private class RegistryItemMemento
		{
			internal readonly ArrayList children;
			internal readonly Hashtable descriptor2items;

			internal RegistryItemMemento(ArrayList saveChildren, Hashtable saveDescr2items)
			{
				// Null stays null, so a restore brings back the not-yet-allocated state.
				children = (saveChildren != null ? (ArrayList)saveChildren.Clone() : null);
				descriptor2items = (saveDescr2items != null ? (Hashtable)saveDescr2items.Clone() : null);
			}
		}
		#endregion

		#region private

		private ArrayList Children
		{
			get
			{
				// Both collections are created lazily, so code that reads the fields directly must
				// handle null.
				if (myChildren == null)
				{
					myChildren = new ArrayList();
				}
				return myChildren;
			}
		}

		private Hashtable Descriptor2Item
		{
			get
			{
				if (myDescr2Items == null)
				{
					myDescr2Items = new Hashtable();
				}
				return myDescr2Items;
			}
		}

		private void validateAssert()
		{
		}

		#endregion
	}
}
