/*
 * Routes model change notifications into one ModelTransaction. Each public handler casts its
 * argument to the implementation type and forwards it, with the transaction given at construction,
 * to a private Do method. The Do methods record added, deleted, moved and changed elements and
 * keep derived state in step: the diagram references found through DeltaHelper, the reference
 * collections the model caches, and the link caches in the model's LinkBooster. Deletion and
 * external moves recurse over cached children. Modification paths go through
 * ProcessModifiedEntity, which marks the entity changed and refreshes or removes each diagram
 * reference showing it.
 */
using Elrevia.Together.Model3.Uniquename;
using Elrevia.Together.Model3.Uniquename.Registry;
using Elrevia.Together.OpenAPI3.Extensibility;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Utils;
using System;
using System.Collections;


namespace Elrevia.Together.Model3.Elements.Transaction
{
	#region TransactionHelper
	/// <summary>
	/// Bound to one model and one transaction for its whole life; every handler writes into that
	/// same transaction through the Transaction property.
	/// </summary>
	internal class TransactionHelper
	{
		#region Instance variables

		private IModelEx myModel;
		private ModelTransaction myTransaction;

		#endregion

		#region Constructors

		internal TransactionHelper( IModelEx model, ModelTransaction transaction )
		{
			myModel = model;
			myTransaction = transaction;
		}

		#endregion

		#region Methods
		internal void UpdateEntities()
		{
		}

		#endregion

		#region EvenRouter

		#region Model -> Transaction

		/// <summary>
		/// putInDelta decides whether the entity is recorded as added, and createReferences whether
		/// initialized reference collections get references for it. A non-EntityImpl argument
		/// becomes null through the as-cast and is ignored.
		/// </summary>
		internal void EntityAdded( Entity entity, bool putInDelta, bool createReferences )
		{
			DoEntityAdded( this.Transaction, entity as EntityImpl, putInDelta, createReferences );
		}

		internal void CreateReferences( Entity entity )
		{
			CreateReferences( this.Transaction, entity as EntityImpl );
		}

		/// <summary>
		/// Passes true for deleteIncomingLinks, which DoEntityDeleted carries down to the links,
		/// children and collections it deletes.
		/// </summary>
		internal void EntityDeleted( Entity entity )
		{
			DoEntityDeleted( this.Transaction, entity as EntityImpl, true );
		}

		internal void EntityDeleted( Entity entity, bool deleteIncomingLinks )
		{
			DoEntityDeleted( this.Transaction, entity as EntityImpl, deleteIncomingLinks );
		}

		/// <summary>
		/// Counts as an external change with immediate update, so the entity may also be updated at
		/// once.
		/// </summary>
		internal void EntityModified( Entity entity )
		{
			DoEntityModified( this.Transaction, entity as EntityImpl, true, true );
		}

		internal void EntityModified( Entity entity, bool immediateUpdate )
		{
			DoEntityModified( this.Transaction, entity as EntityImpl, true, immediateUpdate );
		}

		/// <summary>
		/// Passes externally as false, so no unique-name change is posted for its references and
		/// Update is neither run nor queued.
		/// </summary>
		internal void EntitySynchroModified( Entity entity )
		{
			DoEntityModified( this.Transaction, entity as EntityImpl, false, true );
		}

		internal void EntityMoved( Entity entity, Entity additionalData )
		{
			DoEntityMoved( this.Transaction, entity as EntityImpl, additionalData as EntityImpl );
		}

		internal void EntityMovedExternally( Entity entity )
		{
			DoEntityMovedExternally( this.Transaction, entity as EntityImpl );
		}

		/// <summary>
		/// Resyncs the entity's id from its unique name and updates it before recording the move
		/// under its current parent.
		/// </summary>
		internal void EntityMovedInternally( Entity entity )
		{
			( entity as EntityImpl ).SetId( entity.getUniqueName().getID() );
			( entity as EntityImpl ).Update();
			this.Transaction.PutMovedElement( entity, entity.getParent() );
		}

		/// <summary>
		/// Only marks the collection changed; a null collection is ignored.
		/// </summary>
		internal void ReferenceCollectionReloaded( ReferenceCollection rc )
		{
			if ( rc == null ) return;
			this.Transaction.PutChangedElement( rc as ReferenceCollectionImpl );
		}


		internal void ReferenceCollectionUnloaded( ReferenceCollection rc )
		{
			if ( rc == null ) return;
			this.Transaction.PutChangedElement( rc as ReferenceCollectionImpl );
		}

		internal void ReferenceCollectionDeleted( ReferenceCollection rc )
		{
			DoRefCollectionDeleted( this.Transaction, rc as ReferenceCollectionImpl );
		}


		/// <summary>
		/// additionalData is the collection the reference is recorded as deleted from.
		/// </summary>
		internal void ReferenceDeleted( Reference reff, ReferenceCollection additionalData )
		{
			DoReferenceDeleted( this.Transaction, reff as ReferenceImpl, additionalData );
		}

		/// <summary>
		/// additionalData is the collection the reference is recorded as moved from.
		/// </summary>
		internal void ReferenceMoved( Reference reff, ReferenceCollection additionalData )
		{
			DoReferenceMoved( this.Transaction, reff as ReferenceImpl, additionalData as ReferenceCollectionImpl );
		}

		internal void ReferenceAdded( Reference reff )
		{
			DoReferenceAdded( this.Transaction, reff as ReferenceImpl );
		}

		internal void ParticipantChanged( Entity entity )
		{
			DoParticipantChanged( this.Transaction, entity as EntityImpl );
		}

		internal void PropertyChanged( Element element )
		{
			DoPropertyChanged( this.Transaction, element );
		}

		internal void EntityCut( Entity entity )
		{
			DoEntityCut( this.Transaction, entity as EntityImpl );
		}

		internal void ReferenceChanged( Reference reference )
		{
			DoReferenceChanged( this.Transaction, reference );
		}

		#endregion

		#endregion

		#region DoMethods

		//GroupName="A D H M P R U"
		private void DoEntityAdded( ModelTransaction transaction, EntityImpl entity, bool putInDelta, bool createReferences )
		{
			// An entity already marked deleted is neither recorded nor given references.
			if ( entity == null || entity.isDeleted() ) return;

			if ( putInDelta )
				transaction.PutAddedElement( entity );

			if ( createReferences )
				CreateReferences( transaction, entity );

		}

		//GroupName="D M"
		private void DoEntityMoved( ModelTransaction transaction, EntityImpl entity, EntityImpl oldParent )
		{
			if ( entity == null ) return;

			// References the moved entity no longer satisfies are dropped from every cached
			// collection before CreateReferences adds the ones it satisfies now.
			DeleteInvalidReferencesForOrigin( entity );

			// recreate the valid references for origin
			CreateReferences( transaction, entity );
			entity.Update();

			// Children returned by cachedChildren also get their references recreated after the
			// parent's Update.
			foreach ( EntityImpl child in entity.cachedChildren() )
				CreateReferences( transaction, child );

			// When a non-link entity moves, every link pointing at it is handled as a participant
			// change so its references follow.
			if ( !LinkHelper.IsLink( entity ) )
			{
				foreach ( EntityImpl link in myModel.LinkBooster.GetIncomingLinks( entity ) )
					DoParticipantChanged( transaction, link );
			}

			// externally is false here, so no unique-name change is posted.
			ProcessModifiedEntity( transaction, entity, false );

			// The move is recorded last, once references are settled.
			transaction.PutMovedElement( entity, oldParent );
		}

		//GroupName="D"
		private void DoEntityMovedExternally( ModelTransaction transaction, EntityImpl entity )
		{
			#region Check: null
			if ( entity == null ) return;
			#endregion

			// Set old uin
			string olduin = entity.getUniqueName().getUin();
			// The old uin and id are read before MarkAsDeleted and the registry removal, because
			// the replacement is found by the old uin and then takes over the old id.
			int oldid = entity.getUniqueName().getID();

			// Get new parent
			EntityImpl newParentEntity = (EntityImpl)entity.getParent();
			// Children are gathered now and processed only after the replacement is recorded.
			ICollection childEntities = entity.GetAllCachedChildren();

			entity.MarkAsDeleted();

			ICollection references = DeltaHelper.FindReferencesOnAllDiagrams( myModel, entity );

			IEnumerator i = references.GetEnumerator();

			while ( i.MoveNext() )
			{
				Reference reff = i.Current as Reference;
				// Deleted references are skipped; each live one is recorded as moved under its
				// parent reference.
				if ( !reff.isDeleted() )
					transaction.PutMovedElement( reff, reff.getParentReference() );
			}

			( (UINRegistryItem)newParentEntity.RegistryItem ).RemoveChildItem( (UINRegistryItem)entity.RegistryItem );

			( (UINRegistry)myModel.Registry ).RemoveItem( oldid );

			// Get new entity
			EntityImpl newEntity = myModel.findElement( olduin ) as EntityImpl;

			// If nothing answers to the old uin the method stops here, and the gathered children
			// are not processed.
			if ( newEntity == null )
				return;

			newEntity.copyObjectPropertiesFrom( entity );
			// The replacement takes the id just removed from the registry, so its id matches the
			// old entity's.
			newEntity.SetId( oldid );

			transaction.PutMovedElement( newEntity, newParentEntity );

			// Each child is replaced the same way, recursively, before this entity's references
			// are rebuilt.
			foreach ( EntityImpl child in childEntities )
				DoEntityMovedExternally( transaction, child );

			newEntity.Update();
			DeleteInvalidReferencesForOrigin( newEntity );
			CreateReferences( transaction, newEntity );
		}

		//GroupName="D"
		private void DoEntityDeleted( ModelTransaction transaction, EntityImpl entity, bool deleteIncomingLinks )
		{
			#region Check: null
			if ( entity == null ) return;
			#endregion


			// A link being deleted first clears the property caches of both static ends and leaves
			// the LinkBooster.
			if( LinkHelper.IsLink(entity) )
			{
				if( entity.StaticSource != null ) ( (PropertyCache)entity.StaticSource ).ClearPropertyCache( null, true );
				if( entity.StaticDestination != null ) ( (PropertyCache)entity.StaticDestination ).ClearPropertyCache( null, true );
				myModel.LinkBooster.RemoveLink( entity );
			}

			foreach( EntityImpl link in myModel.LinkBooster.GetIncomingLinks( entity ) )
			{
				// The static destination is read before ClearParticipantsCache, so the comparison
				// below first uses the value the booster held.
				Element destination = link.StaticDestination;
				link.ClearParticipantsCache( true );
				// asked again, a link whose source now names another class stays (a rename's Undo); a Delphi
				// field that has left the source model throws (036 SourceMember.GetQualifiedName) and its link goes
				if( entity.Equals( destination ) )
					try { destination = link.GetDestinationWithoutBooster(); } catch( Exception ) {}
				if( entity.Equals( destination ) )
				{
					link.MarkAsDeleted();
					EntityDeleted( link, deleteIncomingLinks );
				}
			}

			// An outgoing link goes only if its static source, read after the cache clear, is
			// still this entity.
			foreach( EntityImpl link in myModel.LinkBooster.GetOutgoingLinks( entity ) )
			{
				link.ClearParticipantsCache( true );
				if( entity.Equals( link.StaticSource ) ) 
				{
					link.MarkAsDeleted();
					EntityDeleted( link, deleteIncomingLinks );
				}
			}

			// remove links of this entity from our caches (if this is a link)
			myModel.LinkBooster.RemoveSource( entity );
			myModel.LinkBooster.RemoveDestination( entity );

			// transfer this entity to transaction marked as deleted entity
			transaction.PutDeletedElement( entity );

			// Every diagram reference showing the entity is deleted.
			ICollection references = DeltaHelper.FindReferencesOnAllDiagrams( myModel, entity );

			IEnumerator i = references.GetEnumerator();

			while ( i.MoveNext() )
			{
				Reference reff = i.Current as Reference;
				reff.delete();
			}

			// Child entities are deleted depth first, with the same deleteIncomingLinks flag.
			foreach ( EntityImpl child in entity.GetAllCachedChildEntities() )
				DoEntityDeleted( transaction, child, deleteIncomingLinks );

			// Child reference collections go through DoRefCollectionDeleted, which re-enters this
			// method with deleteIncomingLinks false.
			ReferenceCollectionEnumeration e = entity.cachedChildReferenceCollections();
			while ( e.hasMoreElements() )
				DoRefCollectionDeleted( transaction, e.next() as ReferenceCollectionImpl );

			// The launcher is told only after the whole subtree is processed.
			myModel.Launcher.PostDeleteEntity( entity );

			// Links marked deleted above skip delete() here; so does any entity already deleted.
			if ( !entity.isDeleted() )
				entity.delete();
		}

		//GroupName=""
		private void DoParticipantChanged( ModelTransaction transaction, EntityImpl entity )
		{
			// Deleted links are skipped.
			if ( entity == null || entity.isDeleted() ) return;

			ProcessModifiedEntity( transaction, entity, false );

			// For each cached collection, existing references whose origin is this entity get
			// their participants updated; if there are none but the collection could hold a link
			// reference for it, references are created.
			IEnumerator iterator = myModel.GetCachedReferenceCollections().GetEnumerator();

			while ( iterator.MoveNext() )
			{
				ReferenceCollectionImpl refCol = iterator.Current as ReferenceCollectionImpl;

				bool isReferenceForOriginFound = false;

				ReferenceEnumeration originReferences = refCol.FindReferencesForOrigin( entity, refCol.AcceptEntityReferences );
				while ( originReferences.hasMoreElements() )
				{
					isReferenceForOriginFound = true;
					( originReferences.next() as ReferenceImpl ).updateParticipants();
				}

				if ( !isReferenceForOriginFound && refCol.ContainsPotentialLinkReferences( entity ) )
					refCol.createReferences( entity );

			}//	while(iterator.MoveNext() )
		}

		//GroupName="D P U"
		private void DoPropertyChanged( ModelTransaction transaction, Element element )
		{
			if ( element == null ) return;

			// References are handled as reference changes; any other element goes on as an entity.
			if ( element is ReferenceImpl )
			{
				DoReferenceChanged( transaction, element as Reference );
				return;
			}

			ProcessModifiedEntity( transaction, element as EntityImpl, false );
		}

		//GroupName="D P"
		private void DoReferenceChanged( ModelTransaction transaction, Reference reference )
		{
			if ( reference == null ) return;

			// A deleted reference is not recorded.
			if ( !reference.isDeleted() )
			{
				// just reference itself changed
				transaction.PutIndirectlyChangedElement( reference );

				// also save all enclosing references (taken from two directions)
				if( reference is ReferenceImpl && ( reference as ReferenceImpl ).IsInitialized )
				{
					// Property references are enumerated only once the reference is initialized.
					ReferenceEnumeration encloses = reference.propertyReferences();
					while( encloses.hasMoreElements() )
					{
						Reference enclosed = encloses.next();
						transaction.PutIndirectlyChangedElement( enclosed );
					}
				}
			}
		}

		//GroupName="D"
		private void DoEntityCut( ModelTransaction transaction, EntityImpl entity )
		{
			#region Check: null
			if ( entity == null ) return;
			#endregion

			// A cut changes nothing in the entity itself; only its diagram references, found
			// through the entity's own ModelRef, are recorded as indirectly changed.
			ICollection references = DeltaHelper.FindReferencesOnAllDiagrams( entity.ModelRef, entity );

			IEnumerator i = references.GetEnumerator();

			while ( i.MoveNext() )
			{
				Reference reff = i.Current as Reference;
				if ( reff != null )
					DoReferenceChanged( transaction, reff );
			}
		}

		//GroupName="D R"
		private void DoRefCollectionDeleted( ModelTransaction transaction, ReferenceCollectionImpl refCollection )
		{
			// A reference collection is deleted as an entity, keeping incoming links out of the
			// cascade flag.
			if ( refCollection != null )
				DoEntityDeleted( transaction, refCollection, false );

		}

		//GroupName="A U"
		private void DoReferenceAdded( ModelTransaction transaction, ReferenceImpl reference )
		{
			if ( reference != null )
				transaction.PutAddedElement( reference );
		}

		//GroupName="D"
		private void DoReferenceDeleted( ModelTransaction transaction, ReferenceImpl reference, ReferenceCollection refColl )
		{
			if ( reference != null )
			{
				// Linked references are removed through the collection only while the reference's
				// registry item still has a parent.
				if( reference.RegistryItem.getParent() != null )
					reference.RefCollection.DeleteLinkedReferencesWithNotify( reference, true );

				transaction.PutDeletedElement( reference, refColl );
			}
		}

		private void ProcessChildReferencedMoved( ModelTransaction transaction, ReferenceImpl reff, ReferenceCollectionImpl oldRefCol )
		{
			if ( reff == null ) return;

			// Every nested reference, at any depth, is recorded as moved with the same old
			// collection as the top reference.
			ReferenceEnumeration iter = reff.cachedReferences( true );
			while ( iter.hasMoreElements() )
			{
				ReferenceImpl childReff = ( ReferenceImpl ) iter.next();
				transaction.PutMovedElement( childReff, oldRefCol );
				ProcessChildReferencedMoved( transaction, childReff, oldRefCol );
			}
		}
		//GroupName="D M"
		private void DoReferenceMoved( ModelTransaction transaction, ReferenceImpl reference, ReferenceCollectionImpl oldRefCol )
		{
			if ( reference != null )
			{
				transaction.PutMovedElement( reference, oldRefCol );
				ProcessChildReferencedMoved(transaction, reference, oldRefCol);
			}
		}

		private bool isLibrary( Entity entity )
		{
			// Walks up from the entity itself to the nearest ancestor whose $metaclass is Package;
			// the entity is a library member only if that package has a $libraryImport value, and
			// no package on the path gives false.
			while ( entity != null )
			{
				if ( "Package".Equals( entity.getPropertyValue( "$metaclass" ) ) )
				{
					break;
				}

				entity = entity.getParent();
			}

			if ( entity == null )
				return false;

			return entity.getPropertyValue( "$libraryImport" ) != null;
		}

		#endregion

		#region helper methods

		private void CopyProperties( Reference source, Reference target )
		{
			PropertyEnumeration enumeration = source.properties();
			while ( enumeration.hasMoreElements() )
			{
				Property property = enumeration.next();
				try
				{
					target.setPropertyValue( property.getName(), property.getValue() );
				}
				catch ( VetoException )
				{
				}
			}
		}

		private void DeleteInvalidReferencesForOrigin( Entity origin )
		{
			#region Check: null
			if ( origin == null ) return;
			#endregion

			foreach ( ReferenceCollectionImpl rc in myModel.GetCachedReferenceCollections() )
				rc.DeleteInvalidReferencesForOrigin( origin );
		}

		private void CreateReferences( ModelTransaction transaction, EntityImpl entity )
		{
			#region Check: null
			if ( entity == null ) return;
			#endregion

			// The model itself gets no references; only initialized collections create them.
			if ( entity is Model )
				return;

			// create valid references	

			foreach ( ReferenceCollectionImpl rc in myModel.GetCachedReferenceCollections() )
			{
				if ( rc.IsInitialized )
					rc.createReferences( entity );
			}
		}

		private void ProcessModifiedEntity( ModelTransaction transaction, Entity modifiedEntity, bool externally )
		{
			transaction.PutChangedElement( modifiedEntity );

			ICollection references = DeltaHelper.FindReferencesOnAllDiagrams( myModel, modifiedEntity );

			IEnumerator i = references.GetEnumerator();

			while ( i.MoveNext() )
			{
				// Deleted references are skipped and not recorded.
				ReferenceImpl reff = i.Current as ReferenceImpl;

				if ( reff.isDeleted() )
					continue;

				// reffs on diags deleted due to namespace declaration inconsistency
				if ( reff.IsPropertyReference )
				{
					// A property reference names the property it shows in referenced_property; if
					// that property is null or empty, for example referenced_property is name and
					// name is empty, the reference is deleted and not recorded.
					string vpReferenced_property = reff.getPropertyValue( "referenced_property" );
					if ( vpReferenced_property != null )
					{
						string value = reff.getPropertyValue( vpReferenced_property );

						if ( value == null || value.Length == 0 )
						{
							reff.delete();
							continue;
						}
					}
				}
				else
				{
					// Other references refresh their property references instead.
					reff.updatePropertyReferences();
				}

				// The property cache is cleared before the reference is recorded as indirectly
				// changed.
				reff.ClearPropertyCache( null, false );
				transaction.PutIndirectlyChangedElement( reff );

				if ( externally )
				{
					// Only external changes post the entity's current uin to the launcher for each
					// reference.
					myModel.Launcher.PostUniqueNameChange(reff, modifiedEntity.getUniqueName().getUin());
				}

			}//	while(iterator.MoveNext() )
		}

		private void DoEntityModified( ModelTransaction transaction, EntityImpl entity, bool externally, bool immediateUpdate )
		{
			#region Check: null
			if ( entity == null ) return;
			if ( entity.isDeleted() ) return;
			#endregion

			// Property caches are cleared first so every later step reads fresh values.
			entity.ClearPropertyCache();

			// A link clears its participants cache, is handled as a participant change and returns
			// without Update.
			if ( LinkHelper.IsLink( entity ) )
			{
				entity.ClearParticipantsCache();

				// created references will be added during row ad event
				DoParticipantChanged( transaction, entity );
				return;
			}

			ProcessModifiedEntity( transaction, entity, externally );

			// Update runs only for external changes, outside library packages and not during a
			// total update; immediateUpdate chooses now or queuing through PutElementToUpdate.
			if ( externally && !isLibrary( entity ) && !transaction.TotalUpdate )
			{
				if ( immediateUpdate )
					entity.Update();
				else
					this.Transaction.PutElementToUpdate( entity );
			}
		}
		#endregion

		#region Accessors

		protected ModelTransaction Transaction
		{
			get
			{
				return myTransaction;
			}
		}

		#endregion
	}
	#endregion

}
