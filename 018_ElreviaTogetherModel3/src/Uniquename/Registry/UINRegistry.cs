using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.Model3.Elements;
using Elrevia.Together.Model3.Elements.Transaction;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using System.Collections;

namespace Elrevia.Together.Model3.Uniquename.Registry
{
	/// <summary>
	/// Hands out ids and maps them, with uins, to registry items through a TriHash.
	/// </summary>
	class UINRegistry : IUINRegistry
	{
		#region Instance variables

		TriHash myBinderTable;
		IUINRegistryItem myRootItem;
		int myLastId;
		IModelEx myModel;

		#endregion

		#region Constructors

		public UINRegistry( IModelEx model )
		{
			myModel = model;
			myBinderTable = new TriHash();
		}

		#endregion

		#region Methods
		#region Public find methods

		#region Find

		public IUINRegistryItem Find( int Id )
		{
			return FindItem( Id );
		}

		public IUINRegistryItem Find( string uin )
		{
			return (UINRegistryItem)FindByUin( uin );
		}

		#endregion Find

		#region FindByUin

		public IUINRegistryItem FindByUin( string uin )
		{
			return myBinderTable.getRegistryItem( uin );
		}

		#endregion FindByUin

		/// <summary>
		/// The uin the item of the id is registered by: its former uin while a change of its uin is not yet rehashed.
		/// </summary>
		public string getUin( int id )
		{
			return myBinderTable.getUin( id );
		}

		#endregion Public find methods

		#region Create

		public IUINRegistryItem Create( IUINRegistryItem parent, UniqueNameDescriptor[] descriptors, Element modelElement, IUINRegistryItem anchor, bool before )
		{
			UINRegistryItem item = null;
			// Ids start at 1 and only grow; they are not reused after removal.
			int newId = myLastId = myLastId + 1;
			item = new UINRegistryItem( this, newId, descriptors, parent, modelElement );
			// A parentless item becomes the root, replacing any earlier one.
			if( parent == null )
				myRootItem = item;
			else
				parent.AddChildItem( item, anchor, before );

			// check for default unique name
			string uin = descriptors[0].getUin();
			bool hasOtherUin = false;

			for( int i = 1; i < descriptors.Length; ++i )
			{
				// unique names should be equal
				if( descriptors[i].getUin() != uin )
				{
					hasOtherUin = true;
					break;
				}
			}

			// When descriptors disagree, only the one with the lowest priority is kept and
			// supplies the uin; on ties the lowest index wins, since only a strictly smaller
			// priority replaces it.
			if( hasOtherUin )
			{
				// find descriptors with the smallest priority
				UniqueNameDescriptor minDescriptor = descriptors[0];
				int j = descriptors.Length;
				while( --j >= 0 )
				{
					UniqueNameDescriptor descriptor = descriptors[j];
					if( descriptor.getPriority() < minDescriptor.getPriority() )
					{
						minDescriptor = descriptor;
					}
				}
				uin = minDescriptor.getUin();
				item.SetDescriptors( new UniqueNameDescriptor[] { minDescriptor } );
			}

			bind( newId, uin, item );

			return item;
		}

		#endregion Create

		#region Rehash

		/// <summary>
		/// Recursively rehashes given element and all of its subelements by their updated uin. 
		/// </summary>
		public void Rehash( IUINRegistryItem regitem )
		{
			Rehash( regitem, true );
		}

		/// <summary>
		/// Rehashes given element and all of its subelements by their updated uin.
		/// </summary>
		public void Rehash( IUINRegistryItem regitem, bool recursive )
		{
			if( regitem.getModelElement() == null ) return;
			if( regitem.getModelElement().isDeleted() ) return;

			// Cached uins are cleared first so getUin below returns the updated name.
			foreach( UniqueNameDescriptor uinDesc in regitem.getDescriptors() )
				uinDesc.ClearUinCache();

			bind( regitem.getID(), regitem.getUin(), regitem );

            if( regitem.getParent() != null )
                ((UINRegistryItem)regitem.getParent()).rehashNotify( regitem );

			if( recursive )
			{
                IEnumerator children = regitem.ChildrenEnumerator;
                while (children.MoveNext())
                {
                    Rehash((IUINRegistryItem)children.Current, recursive);
                }
			}
		}
  
		#endregion Rehash

        #region bind

        // need to be public as it can be used from external infrastructure code, and this code should be provided by us, not model itself
        /// <summary>
		/// Associates id and uin with the given registry item.
		/// </summary>
		public void bind( int id, string uin, IUINRegistryItem registryItem )
		{
			int staleId;
			myBinderTable.bind( id, uin, registryItem, out staleId );

			// References to an id displaced by the binding are marked deleted on all diagrams;
			// staleId of -1 skips this.
			if( staleId > 0 )
			{
				ICollection coll = DeltaHelper.FindReferencesOnAllDiagrams( myModel, staleId );

				IEnumerator itr = coll.GetEnumerator();

				while( itr.MoveNext() )
				{
					ReferenceImpl reference = itr.Current as ReferenceImpl;
					if( reference != null )
						reference.MarkAsDeleted();
				}
			}
		}
		#endregion bind

		#endregion

		#region Properties

        public IModelEx Model
		{
			get { return myModel; }
		}

		#endregion

		#region Internal methods

		internal UINRegistryItem FindItem( int nId )
		{
			return (UINRegistryItem)myBinderTable.getRegistryItem( nId );
		}

		internal void RemoveItem( int nId )
		{
			myBinderTable.remove( nId );
		}

		#endregion
	}
}
