using System.Collections;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.Model3.Uniquename
{
	/// <summary>
	/// This interface aggregates several item roles; not all method invocations are valid
	/// all descendants.
	/// - registry item
	/// - parent interface
	/// - model entity providing identity information
	/// - root container for a tree of identity items
	/// </summary>
	public interface IUINRegistryItem : UniqueName
	{
		Element getModelElement();
		void setModelElement(Element objElement);
		/// <summary>
		/// The first descriptor is taken as the primary one for name, metaclass and UIN.
		/// </summary>
		UniqueNameDescriptor[] getDescriptors( );
		IUINRegistryItem getParent();
		IUINRegistryItem getChildItem(UniqueNameDescriptor descriptor);
		/// <summary>
		/// Yields a snapshot of the children, so changing the children during enumeration is
		/// allowed.
		/// </summary>
		IEnumerator ChildrenEnumerator { get; }
		/// <summary>
		/// Puts the children named by the UIN sequence first in that order, keeping the rest after
		/// them.
		/// </summary>
		void orderChildren(IEnumerator uinOrder);
		/// <summary>
		/// Deletes the whole subtree, removes it from the registry and detaches it from its parent.
		/// </summary>
		void Delete();
		void AddChildItem( IUINRegistryItem childRegistryItem, IUINRegistryItem anchor, bool before );
		void AddChildItem( IUINRegistryItem childRegistryItem );
		void RemoveChildItem(IUINRegistryItem deadItem);
	}
}
