/*
 * Builds and maintains a tree of references that point at model entities (their origins). It
 * creates node references and link references on demand and keeps them consistent as entities
 * change, move or are deleted. Three id-keyed multivalue caches hold the shared state.
 * myTotalBooster maps an origin id to its reference ids, myLinkEntities maps a participant entity
 * id to link entity ids, and myLinkReferences maps a participant reference id to link reference
 * ids. Building is lazy: references() and createReference call initialize, which marks the
 * collection initialized, runs Update and walks the tree. Every creation path ends in
 * createReferenceFromDescriptor inside a model transaction, and the nested MoveSupport repairs the
 * caches of both collections when a reference is reparented.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Model3.Uniquename;
using Elrevia.Together.Model3.Uniquename.Registry;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Extension.Update;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.Model3.Elements
{
	internal class ReferenceCollectionImpl : EntityImpl, ReferenceCollection, Link
	{
		/// <summary>
		/// Static filter delegates shared by all instances. The entity filter keeps non-property
		/// references and the property filter keeps only property references. Callers reach them
		/// through AcceptEntityReferences and AcceptPropertyReferences.
		/// </summary>
		private static event ReferenceFilter ourAcceptEntityReferencesFilter = new ReferenceFilter (ReferenceFilter_acceptEntityReferences);
		private static event ReferenceFilter ourAcceptPropertyReferencesFilter = new ReferenceFilter (ReferenceFilter_acceptPropertyReferences);

		/// <summary>
		/// Origin entity id to the ids of this collection's references to that origin.
		/// FindReferencesForOrigin reads it, so any reference missing here is invisible to
		/// duplicate checks and link resolution.
		/// </summary>
		private MultivalueHashtable myTotalBooster = new MultivalueHashtable ();
		/// <summary>
		/// Participant entity id to the ids of link entities that have it as source or destination.
		/// It is filled even before any link reference exists, so resolvePotentialLinks can create
		/// link references once a participant gets its first reference.
		/// </summary>
		private MultivalueHashtable myLinkEntities = new MultivalueHashtable ();
		/// <summary>
		/// Participant reference id to the ids of link references using it as source or
		/// destination. It lets a moved or deleted node reference find the link references that
		/// depend on it.
		/// </summary>
		private MultivalueHashtable myLinkReferences = new MultivalueHashtable ();
		/// <summary>
		/// When an origin's parent entity equals this value, createNodeReferences may also place a
		/// reference directly under the collection.
		/// </summary>
		private EntityImpl myAutoSource;
		/// <summary>
		/// Backing field only; the IsInitialized setter also registers or unregisters the
		/// collection with the model, so set the property rather than this field.
		/// </summary>
		private bool myInitialized = false;
		private bool myLoaded = false;
		/// <summary>
		/// Bound to this collection in the constructor; the static MoveSupport entry points reach
		/// it on other collections through ReferenceMoveSupport.
		/// </summary>
		private MoveSupport myMoveSupport;

		#region Utility classes

		/// <summary>
		/// Instance methods act on the caches of the bound collection rc. The static methods take a
		/// reference and look up the old and new collections from it, so one move can touch two
		/// collections.
		/// </summary>
		internal class MoveSupport
		{
			private ReferenceCollectionImpl rc;

			public MoveSupport (ReferenceCollectionImpl rc)
			{
				this.rc = rc;
			}

			/// <summary>
			/// Link references are not reparented directly: their participants are re-resolved,
			/// which may move or delete them, and the result is true only if the link survived. A
			/// node reference is first checked against its updater. If the new parent is invalid,
			/// the reference is deleted and false is returned. A null reference returns false.
			/// </summary>
			public static bool MoveReference (ReferenceImpl reference, Reference parentRef)
			{
				bool moved = false;

				if (reference == null)
					return false;

				Entity origin = reference.getEntity ();
				Reference newParentRef = parentRef;
				ReferenceCollectionImpl oldRefCollection = reference.RefCollection;

				bool isValid = false;

				if (LinkHelper.IsLink (reference)) {
					oldRefCollection.updateLinkReferenceParticipants (reference);
					moved = !reference.isDeleted ();
				} else {
					INodeReferenceUpdater nodeReferenceUpdater = oldRefCollection.findNodeReferenceUpdater (origin);
					// The for-delete template tells the updater it is judging an existing
					// reference rather than a new one.
					Reference referenceTemplate = oldRefCollection.createReferenceTemplateForDelete (reference);
					isValid = nodeReferenceUpdater.isValidParentReference (origin, oldRefCollection, newParentRef, referenceTemplate);

					if (isValid) {
						moved = SetParentForReference (reference, parentRef, true);
					} else {
						reference.delete ();
					}
				}
				return moved;
			}

			/// <summary>
			/// Call this after the reference's RefCollection has been updated. It acts only when
			/// the collection changed. First the links in the old collection that depend on the
			/// moved subtree are re-resolved. Then the arrived children are validated against their
			/// new parents. Last, waiting links for the moved entity subtree are resolved in the
			/// new collection.
			/// </summary>
			public static void UpdateLinksForMovedReference (ReferenceImpl reference, ReferenceCollectionImpl oldReferenceCollection)
			{
				ReferenceCollectionImpl newReferenceCollection = reference.RefCollection;
				if (oldReferenceCollection != newReferenceCollection) {
					oldReferenceCollection.ReferenceMoveSupport.UpdateLinkedReferencesWithNotify (reference, true);
					newReferenceCollection.ReferenceMoveSupport.UpdateArrivedReferenceRecursive (reference);
					newReferenceCollection.ReferenceMoveSupport.ResolvePotentialLinksRecursive (reference.getEntity ());
				}
			}

			/// <summary>
			/// Reparents inside a model transaction. The launcher must approve the move. The
			/// registry item then moves from the old parent's children to the new parent's, the
			/// caches are fixed, and the transaction helper is told about the moved reference and
			/// the old collection. The method returns false when no transaction can start or the
			/// launcher refuses. Exceptions roll back and are logged.
			/// </summary>
			internal static bool SetParentForReference (ReferenceImpl reference, Reference newParent, bool needFixup)
			{
				bool moved = false;

				try {
					// A failed BeginTransaction leaves nothing changed, so no rollback is needed.
					if (!reference.ModelRef.BeginTransaction ())
						return false;

					// Get the old reference collection
					ReferenceCollectionImpl oldRefCollection = reference.RefCollection;

					// Look if we can move the reference
					moved = reference.ModelRef.Launcher.MoveReference (reference, newParent);
					// The transaction was opened above and must be closed even though nothing
					// moved.
					if (!moved) {
						reference.ModelRef.RollbackTransaction ();
						return false;
					}

					// Move the references
					UINRegistryItem riRef = (UINRegistryItem)reference.RegistryItem;
					// The old parent must be read before the registry item changes hands; both
					// parents are cast to ElementImpl to reach their registry items.
					Reference oldParent = reference.getParentReference ();
					((ElementImpl)oldParent).RegistryItem.RemoveChildItem (riRef);
					((ElementImpl)newParent).RegistryItem.AddChildItem (riRef);

					// Fix up the collection caches
					FixUpMovedReference (reference, oldRefCollection, needFixup);

					// Update Reference changes
					reference.ModelRef.TransactionHelper.ReferenceMoved (reference, oldRefCollection);
					reference.ModelRef.TransactionHelper.ReferenceChanged (oldRefCollection);
					reference.ModelRef.CommitTransaction ();
				} catch (Exception e) {
					reference.ModelRef.RollbackTransaction ();
					GlobalLog.Instance.TraceException ("Model", "ReferenceCollectionImpl.setParentForReference()", e, "(reference={0})", reference);
				}
				return moved;
			}

			/// <summary>
			/// Used for a move within one collection: the subtree is revalidated, then waiting
			/// links for the origin's entity subtree are resolved.
			/// </summary>
			private void ReferenceMoved (ReferenceImpl reference)
			{
				UpdateMovedReferenceRecursive (reference);
				ResolvePotentialLinksRecursive (reference.getEntity ());
			}

			/// <summary>
			/// Indexes a subtree that arrived from another collection: its references go into
			/// myTotalBooster and link entities under the origin are cached.
			/// </summary>
			private void ReferenceArrived (ReferenceImpl reference)
			{
				FillTotalBooster (reference);
				FillLinkEntityCache (reference.getEntity ());
			}

			/// <summary>
			/// Reverses FillTotalBooster for a departing subtree. Child link references also lose
			/// their myLinkReferences entries, because their participants now sit in another
			/// collection.
			/// </summary>
			private void ReferenceRemoved (ReferenceImpl reference)
			{
				int refId = reference.getUniqueName ().getID ();
				int entityId = reference.getEntity ().getUniqueName ().getID ();

				rc.myTotalBooster.removeValue (entityId, refId);

				ReferenceEnumeration childReferences = reference.cachedReferences ();

				while (childReferences.hasMoreElements ()) {
					ReferenceImpl childRef = childReferences.next () as ReferenceImpl;
					int childRefId = childRef.getUniqueName ().getID ();

					if (LinkHelper.IsLink (childRef)) { // no longer valid link reference
						rc.myLinkReferences.removeValues (childRefId);
					}
					ReferenceRemoved (childRef);
				}
			}

			/// <summary>
			/// For each reference in the subtree, a link has its participants re-resolved. A node
			/// whose parent is no longer valid is deleted, and its dependent links are then
			/// refreshed. The walk still descends into the children of a deleted node through its
			/// cached references.
			/// </summary>
			private void UpdateMovedReferenceRecursive (ReferenceImpl reference)
			{
				if (LinkHelper.IsLink (reference)) {
					rc.updateLinkReferenceParticipants (reference);
				} else {
					Entity origin = reference.getEntity ();
					INodeReferenceUpdater nodeReferenceUpdater = rc.findNodeReferenceUpdater (origin);
					Reference _referenceTemplate = rc.createReferenceTemplateForDelete (reference);
					bool isValidParent = nodeReferenceUpdater.isValidParentReference (origin, rc, reference.getParentReference (), _referenceTemplate);
					if (!isValidParent) {
						reference.delete ();
					}
					// Non-recursive here because the loop below already visits every descendant.
					UpdateLinkedReferencesWithNotify (reference, false);
				}
				ReferenceEnumeration childNodeRefs = reference.cachedReferences ();
				while (childNodeRefs.hasMoreElements ()) {
					ReferenceImpl childNodeRef = childNodeRefs.next () as ReferenceImpl;
					UpdateMovedReferenceRecursive (childNodeRef);
				}
			}

			/// <summary>
			/// Walks the entity tree rather than the reference tree, so links waiting on any child
			/// entity of the moved origin are also resolved.
			/// </summary>
			private void ResolvePotentialLinksRecursive (Entity origin)
			{
				rc.resolvePotentialLinks (origin);
			
				EntityEnumeration children = origin.childEntities ();
				while (children.hasMoreElements ()) {
					ResolvePotentialLinksRecursive (children.next ());
				}				
			}

			/// <summary>
			/// Validates each child against the given reference as its parent; the given reference
			/// itself is not checked. Unlike UpdateMovedReferenceRecursive, this does not refresh
			/// dependent links; UpdateLinksForMovedReference has already done that in the old
			/// collection.
			/// </summary>
			private void UpdateArrivedReferenceRecursive (ReferenceImpl parentReference)
			{
				ReferenceEnumeration childNodeRefs = parentReference.cachedReferences ();
				while (childNodeRefs.hasMoreElements ()) {
					ReferenceImpl childNodeRef = childNodeRefs.next () as ReferenceImpl;
					Entity origin = childNodeRef.getEntity ();
					if (LinkHelper.IsLink (childNodeRef)) {
						rc.updateLinkReferenceParticipants (childNodeRef);
					} else {
						INodeReferenceUpdater referenceUpdater = rc.findNodeReferenceUpdater (origin);
						Reference _referenceTemplate = rc.createReferenceTemplateForDelete (childNodeRef);
						bool isValidParent = referenceUpdater.isValidParentReference (origin, rc, parentReference, _referenceTemplate);
						if (!isValidParent) {
							childNodeRef.delete ();
						}
					}
					UpdateArrivedReferenceRecursive (childNodeRef);
				}
			}

			/// <summary>
			/// Each link reference that uses this reference as a participant is re-resolved, and it
			/// is reported as changed if it survived. Ids that no longer resolve to a reference are
			/// skipped. With recursive set, descendants are handled the same way.
			/// </summary>
			private void UpdateLinkedReferencesWithNotify (ReferenceImpl reference, bool recursive)
			{
				IEnumerator linkedRefIds = rc.myLinkReferences.getValueEnumerator (reference.getUniqueName ().getID ());
				if (linkedRefIds != null) {
					while (linkedRefIds.MoveNext ()) {
						int linkedRefId = (int)linkedRefIds.Current;
						ReferenceImpl linkedRef = rc.ModelRef.findElement (linkedRefId) as ReferenceImpl;
						if (linkedRef != null) {
							rc.updateLinkReferenceParticipants (linkedRef);
							if (!linkedRef.isDeleted ())
								rc.ModelRef.TransactionHelper.ReferenceChanged (linkedRef);
						}
					}
				}
				if (recursive) {
					ReferenceEnumeration childReferences = reference.cachedReferences ();
					while (childReferences.hasMoreElements ()) {
						ReferenceImpl childRef = childReferences.next () as ReferenceImpl;
						UpdateLinkedReferencesWithNotify (childRef, recursive);
					}
				}
			}

			/// <summary>
			/// Adds the pair (origin id, reference id) for the reference and for every cached
			/// descendant.
			/// </summary>
			private void FillTotalBooster (ReferenceImpl reference)
			{
				rc.myTotalBooster.addValue (reference.getEntity ().getUniqueName ().getID (), reference.getUniqueName ().getID ());
				ReferenceEnumeration childReferences = reference.cachedReferences ();
				while (childReferences.hasMoreElements ()) {
					ReferenceImpl childRef = childReferences.next () as ReferenceImpl;
					FillTotalBooster (childRef);
				}
			}

			/// <summary>
			/// Visits the child entities of origin but not origin itself, caching each link child
			/// under its source and destination entities.
			/// </summary>
			private void FillLinkEntityCache (Entity origin)
			{
				EntityEnumeration children = origin.childEntities ();
				while (children.hasMoreElements ()) {
					Entity child = children.next ();
					if (LinkHelper.IsLink (child)) {
						rc.cacheLinkEntity (child, ((Link)child).Source as Entity, ((Link)child).Destination as Entity);
					}
					FillLinkEntityCache (child);
				}				
			}

			/// <summary>
			/// The value read back from RefCollection after clearing decides the case. If it
			/// differs from the old collection, the reference is rebound and moved between the two
			/// collections' caches. If it is the same, the subtree is revalidated only when
			/// needFixup is true. updateLinkReferenceParticipants passes false, because
			/// ReferenceMoved would call it on the same link again.
			/// </summary>
			private static void FixUpMovedReference (ReferenceImpl reference, ReferenceCollectionImpl oldRefCollection, bool needFixup)
			{
				// Invalidate the property cache of the reference without update but keep the refCollection 
				reference.RefCollection = null;
				if (reference.RefCollection != oldRefCollection) {
					reference.ResetRefCollection (reference.RefCollection);
					oldRefCollection.ReferenceMoveSupport.ReferenceRemoved (reference);
					reference.RefCollection.ReferenceMoveSupport.ReferenceArrived (reference);
				} else													
					if (needFixup)
					reference.RefCollection.ReferenceMoveSupport.ReferenceMoved (reference);
			}
		}
		#endregion End Utility classes

		/// <summary>
		/// Creates the MoveSupport bound to this instance; registry and model are kept by the base
		/// class.
		/// </summary>
		internal ReferenceCollectionImpl (IUINRegistryItem objRegistryItem, IModelEx objModel) : base (objRegistryItem, objModel)
		{
			myMoveSupport = new MoveSupport (this);
		}

		#region PropertyMap implementation
		#endregion End PropertyMap implementation

		#region Element implementation

		/// <summary>
		/// The collection is its own entity and the root of its reference tree; getParentReference
		/// returning null marks the top.
		/// </summary>
		public Entity getEntity ()
		{
			return this;
		}

		public bool IsPropertyReference {
			get { return false; }
		}

		public Reference getParentReference ()
		{
			return null;
		}

		#endregion End Element implementation

		#region ReferenceCollection implementation

		public ReferenceCollection getReferenceCollection ()
		{
			return this;
		}

		/// <summary>
		/// Passes this as both collection and parent, so the check is for a top-level reference.
		/// </summary>
		public bool canAddReference (Entity entity, Reference template)
		{
			return ModelRef.Launcher.CanCreateReference (entity, this, this, template);
		}

		/// <summary>
		/// Top-level by default; createReference lets the updater choose a different parent.
		/// </summary>
		public Reference addReference (Entity entity, Reference template)
		{
			return createReference (entity, this, template);
		}

		/// <summary>
		/// The id is a participant reference id; the result wraps the link reference ids cached
		/// under it, possibly none.
		/// </summary>
		public IIdEnumerator getLinkReferencesByParticipant (int id)
		{
			return new IdEnumerator (myLinkReferences.getValueCollection (id));
		}

		/// <summary>
		/// The setter is private and mirrors the flag into the model's cache of reference
		/// collections: true caches it and false uncaches it.
		/// </summary>
		public bool IsInitialized {
			get {
				return myInitialized;
			}
			private set {
				myInitialized = value;
				if (value) {
					((ModelImpl)ModelRef).CacheReferenceCollection (this);
				} else {
					((ModelImpl)ModelRef).UncacheReferenceCollection (this);
				}
			}
		}

		/// <summary>
		/// A deleted collection is also dropped from the model's cache through the IsInitialized
		/// setter.
		/// </summary>
		internal override void MarkAsDeleted ()
		{
			base.MarkAsDeleted ();
			IsInitialized = false;
		}

		/// <summary>
		/// Propagates the cut flag to live top-level references whose flag differs. references()
		/// may first initialize the collection.
		/// </summary>
		internal override void SetIsCut (bool blnOnOff)
		{
			base.SetIsCut (blnOnOff);
			ReferenceEnumeration children = references ();
			while (children.hasMoreElements ()) {
				ReferenceImpl child = children.next () as ReferenceImpl;
				if (child != null && !child.isDeleted () && child.IsCut () != blnOnOff) {
					child.SetIsCut (blnOnOff);
				}
			}
		}

		/// <summary>
		/// initialize runs first so the caches exist before lookups. For a link origin, the updater
		/// fixes the parent and the participants in the template. A link origin without an updater,
		/// or whose template stays null, yields null. For a node origin, the updater may replace
		/// the requested parent before creation.
		/// </summary>
		internal Reference createReference (Entity origin, Reference parentRef, Reference template)
		{
			initialize (null);
			Reference result = null;
			Reference _parentRef = parentRef;

			if (LinkHelper.IsLink (origin)) {
				ILinkReferenceUpdater linkUpdater = findLinkReferenceUpdater (origin);
				if (linkUpdater != null) {
					linkUpdater.resolveParentAndParticipantReferences (origin, this, ref _parentRef, template);
					result = createLinkReferenceByOrigin (origin, _parentRef, template);
				}
			} else {
				INodeReferenceUpdater nodeReferenceUpdater = findNodeReferenceUpdater (origin);
				nodeReferenceUpdater.resolveParentReference (origin, this, ref _parentRef, template);
				result = createNodeReferenceByOrigin (origin, _parentRef, template);
			}
			return result;
		}

		/// <summary>
		/// Creates a top-level reference straight from a descriptor, with no template.
		/// </summary>
		internal Reference createShortcutReference (DescriptorPerformerPair descrPerformer)
		{
			return createNodeReference (descrPerformer, this, null);
		}

		/// <summary>
		/// Asks the matching updater which entities belong under parentRef: the collection updater
		/// for the collection itself and the node updater for a node reference. A link reference
		/// gets no children, so originals stays null and the result is empty. Deleted origins are
		/// skipped. An exception on one origin is logged and the loop moves on. Node results
		/// include existing references that were reused; link results include only new ones.
		/// </summary>
		internal ICollection updateReference (Reference parentRef)
		{
			ArrayList newReferences = new ArrayList ();

			EntityEnumeration originals = null;

			// Call the performer manager to get the descriptors for the entities
			// to be referenced, creating the relative positions
			if (parentRef == this) {
				IReferenceCollectionUpdater refCollectionUpdater = findReferenceCollectionUpdater ();
				originals = refCollectionUpdater.getChildReferenceEntities (this);
			} else if (LinkHelper.IsLink (parentRef)) {
			} else {
				INodeReferenceUpdater nodeReferenceUpdater = findNodeReferenceUpdater (parentRef.getEntity ());
				originals = nodeReferenceUpdater.getChildReferenceEntities (parentRef, this);
			}
			while ((originals != null && originals.hasMoreElements ()) == true) {
				try {
					Entity origin = originals.next ();
					if (origin.isDeleted ()) {
						continue;
					}

					if (LinkHelper.IsLink (origin)) {
						ICollection refs = createLinkReferences (origin, parentRef);
						if (refs != null) {
							newReferences.AddRange (refs);
						}
					} else {
						Reference reference = createNodeReferenceByOrigin (origin, parentRef, null);
						if (reference != null) {
							newReferences.Add (reference);
						}
					}
				} catch (Exception e) {
					GlobalLog.Instance.TraceException ("Model", this, e);
				}
			}
			return newReferences;
		}

		/// <summary>
		/// Handles an origin that has just appeared. If the collection is not yet initialized and
		/// can hold the origin as a direct child node, nothing is built now, because initialize
		/// will build it later. Otherwise the origin gets link or node references.
		/// </summary>
		internal ReferenceEnumeration createReferences (Entity origin)
		{
			ICollection references = null;
			if (!IsInitialized && IsAutoreferencedEntity (origin)) {
				references = new ArrayList ();
			} else if (LinkHelper.IsLink (origin)) {
				references = createLinkReferences (origin, null);
			} else {
				references = createNodeReferences (origin);
			}
			return (EnumerationConverter.CreateReferenceEnumeration (references));
		}

		/// <summary>
		/// Asks the collection's meta info whether the origin's registration class may be a child
		/// node.
		/// </summary>
		private bool IsAutoreferencedEntity (Entity origin)
		{
			return getMetaInfo ().canHaveChildNode (origin.getMetaInfo ().TheRegistrationClass);
		}

		/// <summary>
		/// The template carries the participant pair, so without one no link reference is made. A
		/// new link is indexed under both participant references.
		/// </summary>
		private Reference createLinkReferenceByOrigin (Entity origin, Reference parentRef, Reference template)
		{
			if (template == null) { // we don't have a valid template
				return null;
			}
			Reference reference = DoCreateReferenceByOrigin (origin, parentRef, template);
			if (reference != null) {
				cacheLinkReference (reference);
			}
			return reference;
		}

		/// <summary>
		/// Reuses a live reference of the origin under the same parent instance. Only a newly
		/// created one triggers resolvePotentialLinks, which lets links waiting on this origin get
		/// their references.
		/// </summary>
		private Reference createNodeReferenceByOrigin (Entity origin, Reference parentRef, Reference template)
		{
			Reference reference = findNodeReference (origin, parentRef);
			if (reference == null) {
				reference = DoCreateReferenceByOrigin (origin, parentRef, template);
				if (reference != null) {
					// Process links added to the entity
					resolvePotentialLinks (origin);
				}
			}
			return reference;
		}

		/// <summary>
		/// Unlike createNodeReferenceByOrigin, there is no reuse check. Property references skip
		/// link resolution because they are never link participants.
		/// </summary>
		private Reference createNodeReference (DescriptorPerformerPair descrPerformer, Reference parentRef, Reference template)
		{
			Reference reference = DoCreateReferenceByDescriptor (descrPerformer, parentRef, template);
			if (reference != null && !reference.IsPropertyReference) {
				Entity origin = (Entity)ModelRef.findElement (descrPerformer.Descriptor.getOriginUin ());
				// Process links added to the entity
				resolvePotentialLinks (origin);
			}
			return reference;
		}

		private Reference createLinkReference (DescriptorPerformerPair descrPerformer, Reference parentRef, Reference template)
		{
			Reference reference = DoCreateReferenceByDescriptor (descrPerformer, parentRef, template);
			if (reference != null) {
				cacheLinkReference (reference);
			}
			return reference;
		}

		/// <summary>
		/// Returns null when the descriptor has no origin uin, there is no parent, the origin is
		/// gone, or no transaction can start. Any exception rolls back, logs and returns null.
		/// </summary>
		private Reference DoCreateReferenceByDescriptor (DescriptorPerformerPair descriptorPerformer, Reference parentRef, Reference template)
		{
			ReferenceImpl reference = null;
			try {
				UniqueNameDescriptor descriptor = descriptorPerformer.Descriptor;
				IPerformer origPerform = descriptorPerformer.Performer;
				if (descriptor.getOriginUin () == null || parentRef == null) {
					return null;
				}

				Entity origin = ModelRef.findElement (descriptor.getOriginUin ()) as Entity;
				if (origin == null) {
					// the entity was removed from the model and the descriptor is invalid
					return null;
				}
				int originId = origin.getUniqueName ().getID ();
				if (!ModelRef.BeginTransaction ()) {
					return null;
				}
				reference = createReferenceFromDescriptor (descriptor, origPerform, (ElementImpl)parentRef, template);
				ModelRef.CommitTransaction ();
			} catch (Exception e) {
				ModelRef.RollbackTransaction ();
				reference = null;
				GlobalLog.Instance.TraceException ("Model", this, e);
			}
			return reference;
		}

		/// <summary>
		/// The launcher's CreateAutoReference supplies both the descriptor and the performer. A
		/// null descriptor rolls the transaction back and yields null.
		/// </summary>
		private Reference DoCreateReferenceByOrigin (Entity origin, Reference parentRef, Reference template)
		{
			// Parameter sanity check
			ReferenceImpl reference = null;
			int originId = origin.getUniqueName ().getID ();
			if (origin == null || parentRef == null) {
				return null;
			}
			try {
				if (!ModelRef.BeginTransaction ()) {
					return null;
				}
				IPerformer origPerform = null;
				UniqueNameDescriptor descriptor = ModelRef.Launcher.CreateAutoReference (origin, parentRef, this, template, ref origPerform);
				if (descriptor != null) {
					reference = createReferenceFromDescriptor (descriptor, origPerform, (ElementImpl)parentRef, template);
					ModelRef.CommitTransaction ();
				} else {
					ModelRef.RollbackTransaction ();
				}
			} catch (Exception e) {
				ModelRef.RollbackTransaction ();
				reference = null;
				GlobalLog.Instance.TraceException ("Model", this, e);
			}
			return reference;
		}

		/// <summary>
		/// Runs inside the caller's transaction in a fixed order. The previous child item is
		/// cleared first, then the registry item and the ReferenceImpl are created. The performer's
		/// OnCreate runs next, then the reference is indexed, and only then do the launcher and the
		/// transaction helper see it. An imported reference in a cut collection is marked cut as
		/// well.
		/// </summary>
		private ReferenceImpl createReferenceFromDescriptor (UniqueNameDescriptor descr, IPerformer performer, ElementImpl parentRef, Reference template)
		{
			ReferenceImpl reference = null;
			Entity origin = ModelRef.findElement (descr.getOriginUin ()) as Entity;
			if (origin == null) {// the entity was removed from the model and the descriptor is invalid
				return null;
			}

			// An existing registry child with the same descriptor is deleted first, so the new
			// item does not collide with it. One already deleted (a reload inside an outer
			// transaction) keeps its registry item until the outermost commit: it only gives up its
			// place, as deleting it again would delete the design element the descriptor names.
			IUINRegistryItem prevItem = parentRef.RegistryItem.getChildItem (descr);
			if (prevItem != null) {
				if (prevItem.getModelElement ().isDeleted ())
					parentRef.RegistryItem.RemoveChildItem (prevItem);
				else
					prevItem.getModelElement ().delete ();
			}

			// The new registry item sits under the parent's item with this single descriptor.
			IUINRegistryItem regItem = ModelRef.Registry.Create (parentRef.RegistryItem, new UniqueNameDescriptor [] { descr }, null, null, false);

			reference = new ReferenceImpl (regItem, ModelRef, origin.getUniqueName ().getID (), this);

			performer.Perform (PerformerAction.OnCreate, new object [] { reference, template });
			ReferenceAdded (reference);

			// Update the links
			ModelRef.Launcher.PostCreateReference (parentRef as Reference, reference, this);

			ModelRef.TransactionHelper.ReferenceAdded (reference);
			// Compares against bool.TrueString, so only the exact string "True" counts as
			// imported.
			if (reference != null && reference.getPropertyValue ("$imported") == bool.TrueString && IsCut ()) {
				reference.SetIsCut (true);
			}
			return reference;			
		}

		/// <summary>
		/// The updater names the origin's parent entity; if there is none or it is deleted, the
		/// list is empty. If the parent entity is the collection itself, one top-level reference is
		/// made. Otherwise one reference goes under each reference of the parent entity that the
		/// updater accepts. For example, a parent with valid references R1 and R2 gives two
		/// references, plus a top-level one if the parent is AutoSource and the autoreference check
		/// passes.
		/// </summary>
		private ICollection createNodeReferences (Entity origin)
		{
			ArrayList references = new ArrayList ();
			INodeReferenceUpdater nodeReferenceUpdater = findNodeReferenceUpdater (origin);
			Entity parentOrigin = nodeReferenceUpdater.getParentReferenceEntity (origin, this);
			if (parentOrigin == null || parentOrigin.isDeleted ()) {
				return references;
			}

			if (parentOrigin == this) { // autoreferenced
				Reference reference = createNodeReferenceByOrigin (origin, this, null);
				references.Add (reference);
			} else {
				// References candidates
				ReferenceEnumeration candidates = FindReferencesForOrigin (parentOrigin, null);
				while (candidates.hasMoreElements ()) {
					Reference parentRef = candidates.next ();
					bool isValidParent = nodeReferenceUpdater.isValidParentReference (origin, this, parentRef, null);
					if (isValidParent) {
						Reference reference = createNodeReferenceByOrigin (origin, parentRef, null);
						references.Add (reference);
					}
				}
				if (AutoSource == parentOrigin) {
					Reference autoReferenceTemplate = ModelRef.createReferenceTemplate ();
					autoReferenceTemplate.setObjectPropertyValue ("autoreference", bool.TrueString);
					bool isValidParent = nodeReferenceUpdater.isValidParentReference (origin, this, this, autoReferenceTemplate);
					if (isValidParent) {
						Reference reference = createNodeReferenceByOrigin (origin, this, null);
						references.Add (reference);
					}
				}
			}
			return references;
		}

		/// <summary>
		/// Tries every pair of live entity references of the source and the destination. For
		/// example, 2 source references and 3 destination references give up to 6 link references.
		/// The updater validates each pair and chooses its parent, and pairs that already have a
		/// link reference are skipped. The link entity is cached even when no pair exists yet, so
		/// it can be resolved later.
		/// </summary>
		private ICollection createLinkReferences (Entity origin, Reference parentRef)
		{
			ArrayList newReferences = new ArrayList ();
			Entity sourceEntity = null;
			Entity destEntity = null;

			ILinkReferenceUpdater linkReferenceUpdater = findLinkReferenceUpdater (origin);
			if (linkReferenceUpdater == null) {
				return newReferences; // empty
			}
			linkReferenceUpdater.resolveParticipantReferenceEntities (origin, this, ref sourceEntity, ref destEntity);
			cacheLinkEntity (origin, sourceEntity, destEntity);
													
			// We try to create link references for each possible source and dest refs
			Reference template = null;
			ReferenceEnumeration sourceRefs = FindReferencesForOrigin (sourceEntity, AcceptEntityReferences);
			while (sourceRefs.hasMoreElements ()) {
				Reference sourceRef = sourceRefs.next ();
				if (sourceRef.isDeleted ()) {
					continue;
				}
				ReferenceEnumeration refsForDest = FindReferencesForOrigin (destEntity, AcceptEntityReferences);
				while (refsForDest.hasMoreElements ()) {
					Reference destRef = refsForDest.next ();
					if (destRef.isDeleted ()) {
						continue;
					}
					Reference _parentRef = parentRef;
					bool isValid = linkReferenceUpdater.isValidParticipantAndParentReferences (origin, this, sourceRef, destRef, ref _parentRef);
					if (isValid && _parentRef != null) {
						template = TemplateHelper.CreateTemplateForLinkReference (sourceRef, destRef);
						if (findLinkReference (origin, sourceRef, destRef) == null) {
							Reference reference = createLinkReferenceByOrigin (origin, _parentRef, template);
							newReferences.Add (reference);
						}
					}
				}
			}
			return newReferences;
		}
												
		/// <summary>
		/// Carries the reference's $imported value and a for-delete flag, so the updater knows it
		/// is deciding whether to keep an existing reference.
		/// </summary>
		private Reference createReferenceTemplateForDelete (Reference reference)
		{
			Reference referenceTemplate = ModelAccess.getInstance ().createReferenceTemplate ();
			referenceTemplate.setPropertyValue ("$imported", reference.getPropertyValue ("$imported"));
			referenceTemplate.setPropertyValue ("for-delete", bool.TrueString);
			return referenceTemplate;
		}

		/// <summary>
		/// Imported references are left alone. Link references have their participants re-resolved,
		/// and node references whose parent is no longer valid are deleted.
		/// </summary>
		internal void DeleteInvalidReferencesForOrigin (Entity origin)
		{
			ReferenceEnumeration candidates = FindReferencesForOrigin (origin, null);

			while (candidates.hasMoreElements ()) {
				ReferenceImpl reference = candidates.next () as ReferenceImpl;

				if (bool.TrueString.Equals (reference.getPropertyValue ("$imported")))
					continue;

				if (LinkHelper.IsLink (reference)) {
					updateLinkReferenceParticipants (reference);
					continue;
				}

				Entity referenceOrigin = reference.getEntity ();
				INodeReferenceUpdater nodeReferenceUpdater = findNodeReferenceUpdater (referenceOrigin);
				Reference referenceParent = reference.getParentReference ();
				Reference referenceTemplate = createReferenceTemplateForDelete (reference);
				bool isValid = nodeReferenceUpdater.isValidParentReference (referenceOrigin, this, referenceParent, referenceTemplate);
				if (!isValid) {
					reference.delete ();
				}
			}
		}

		/// <summary>
		/// Drops the link's cache entries and re-resolves its participant entities. It then tries
		/// pairs of live references that keep at least one old participant. For example, with old
		/// source S1 and old destination D1, the pair S1 with D2 is tried, while S2 with D2 is
		/// skipped. Each valid pair removes duplicates, reparents if needed, sets the participants
		/// and recaches, so the last valid pair wins. With no valid pair the link is deleted. An
		/// already deleted link returns at once.
		/// </summary>
		internal void updateLinkReferenceParticipants (Reference linkRef)
		{
			if (linkRef.isDeleted ())
				return;

			int linkRefId = linkRef.getUniqueName ().getID ();

			Reference oldSource = ((Link)linkRef).Source as Reference;
			if (oldSource != null) {
				myLinkReferences.removeValue (oldSource.getUniqueName ().getID (), linkRefId);
			}
			Reference oldTarget = ((Link)linkRef).Destination as Reference;
			if (oldTarget != null) {
				myLinkReferences.removeValue (oldTarget.getUniqueName ().getID (), linkRefId);
			}

			Entity origin = linkRef.getEntity ();
			Entity newSourceEntity = null;
			Entity newDestEntity = null;

			// Drops this link entity's id from myLinkEntities before it is re-cached under the
			// newly resolved participants.
			myLinkEntities.removeValues (origin.getUniqueName ().getID ());

			bool validUpdate = false;
			ILinkReferenceUpdater linkReferenceUpdater = findLinkReferenceUpdater (origin);
			if (linkReferenceUpdater != null) {
				linkReferenceUpdater.resolveParticipantReferenceEntities (origin, this, ref newSourceEntity, ref newDestEntity);
				cacheLinkEntity (origin, newSourceEntity, newDestEntity);

				ReferenceEnumeration sourceRefEnum = FindReferencesForOrigin (newSourceEntity, AcceptEntityReferences);
				while (sourceRefEnum.hasMoreElements () && !linkRef.isDeleted ()) {
					Reference newSourceRef = sourceRefEnum.next ();
					if (newSourceRef.isDeleted ())
						continue;

					ReferenceEnumeration destRefEnum = FindReferencesForOrigin (newDestEntity, AcceptEntityReferences);
					while (destRefEnum.hasMoreElements ()) {
						Reference newDestRef = destRefEnum.next ();
						if (newDestRef.isDeleted ())
							continue;

						// if one of the participant references is the same as the reference link
						if (!ReferenceEquals (newSourceRef, oldSource) && !ReferenceEquals (newDestRef, oldTarget))
							continue;

						Reference oldParentRef = linkRef.getParentReference ();
						// Starts as null so the updater alone chooses the parent for this pair.
						Reference _parentRef = null;
						bool isValid = linkReferenceUpdater.isValidParticipantAndParentReferences (origin, this, newSourceRef, newDestRef, ref _parentRef);
						if (isValid) {
							// Check whether exists another link reference between source and destination	
							EliminateMultipleLinkReference (origin, newSourceRef, newDestRef, linkRef);
							
							if (!ReferenceEquals (oldParentRef, _parentRef)) {		
								ReferenceCollectionImpl.MoveSupport.SetParentForReference (linkRef as ReferenceImpl, _parentRef, false);
							}	
							ModelRef.Launcher.SetReferenceParticipants (linkRef, newSourceRef, newDestRef);
							cacheLinkReference (linkRef);
							validUpdate = true;
						}
					}
				}
			}
			if (!validUpdate) {
				linkRef.delete ();
			}
		}

		/// <summary>
		/// Returns the first live reference of the origin whose participants are exactly these
		/// instances, or null.
		/// </summary>
		private Reference findLinkReference (Entity origin, Reference sourceRef, Reference destRef)
		{
			Reference foundReference = null;
			ReferenceEnumeration candidates = FindReferencesForOrigin (origin, AcceptEntityReferences);
			while (candidates.hasMoreElements ()) {
				Reference candidate = candidates.next ();
				if (candidate.isDeleted ()) {
					continue;
				}
				if (ReferenceEquals (((Link)candidate).Source, sourceRef)
					&& ReferenceEquals (((Link)candidate).Destination, destRef)) {
					foundReference = candidate;
					break;
				}
			}
			return foundReference;
		}

		private Reference findAnotherLinkReference (Entity origin, Reference sourceRef, Reference destRef, Reference reference)
		{
			Reference foundReference = null;
			ReferenceEnumeration candidates = FindReferencesForOrigin (origin, AcceptEntityReferences);
			while (candidates.hasMoreElements ()) {
				Reference candidate = candidates.next ();
				if (candidate.isDeleted () || reference.Equals (candidate)) {
					continue;
				}
				if (ReferenceEquals (((Link)candidate).Source, sourceRef)
					&& ReferenceEquals (((Link)candidate).Destination, destRef)) {
					foundReference = candidate;
					break;
				}
			}
			return foundReference;
		}

		/// <summary>
		/// Deletes every other live link reference of the origin with the same participant
		/// instances, so a pair keeps a single link reference.
		/// </summary>
		private void EliminateMultipleLinkReference (Entity origin, Reference sourceRef, Reference destRef, Reference reference)
		{
			ReferenceEnumeration candidates = FindReferencesForOrigin (origin, AcceptEntityReferences);
			while (candidates.hasMoreElements ()) {
				Reference candidate = candidates.next ();
				if (candidate.isDeleted () || reference.Equals (candidate)) {
					continue;
				}
				if (ReferenceEquals (((Link)candidate).Source, sourceRef) 
						&& ReferenceEquals (((Link)candidate).Destination, destRef)) {
					candidate.delete ();
				}
			}
		}

		/// <summary>
		/// Returns the first live entity reference of the origin whose parent is this exact parent
		/// instance, or null.
		/// </summary>
		private Reference findNodeReference (Entity origin, Reference parentRef)
		{
			Reference foundReference = null;
			ReferenceEnumeration candidates = FindReferencesForOrigin (origin, AcceptEntityReferences);
			while (candidates.hasMoreElements ()) {
				Reference candidate = candidates.next ();
				if (candidate.isDeleted ()) {
					continue;
				}
				if (ReferenceEquals (candidate.getParentReference (), parentRef)) {
					foundReference = candidate;
					break;
				}
			}
			return foundReference;
		}

		//	Link Entities and Link References Cache operations
		private void cacheLinkEntity (Entity linkEntity, Entity source, Entity dest)
		{
			int linkId = linkEntity.getUniqueName ().getID ();
			if (source != null) {
				myLinkEntities.addValue (source.getUniqueName ().getID (), linkId);
			}
			if (dest != null) {
				myLinkEntities.addValue (dest.getUniqueName ().getID (), linkId);
			}
		}

		/// <summary>
		/// Indexes the link reference under each participant reference id it currently has.
		/// </summary>
		private void cacheLinkReference (Reference linkRef)
		{
			int linkRefId = linkRef.getUniqueName ().getID ();
			if (((Link)linkRef).Source != null) {
				myLinkReferences.addValue (((Link)linkRef).Source.getUniqueName ().getID (), linkRefId);
			}
			if (((Link)linkRef).Destination != null) {
				myLinkReferences.addValue (((Link)linkRef).Destination.getUniqueName ().getID (), linkRefId);
			}
		}

		/// <summary>
		/// Handles three cases. If the origin is gone, its id is cleared from myLinkEntities as
		/// both value and key. A deleted link reference leaves myLinkReferences, and its link
		/// entity leaves myLinkEntities if that entity is deleted. For a node reference, every link
		/// reference using it as a participant is deleted; for example, node reference 7 with links
		/// 20 and 21 loses both.
		/// </summary>
		internal void removeLinkFromCache (Reference delRef)
		{
			int originalId = ((ReferenceImpl)delRef).OriginId;
			Entity origin = delRef.getEntity ();
			if (origin == null) { // removing the reference to a deleted entity
				myLinkEntities.removeValues (originalId);
				myLinkEntities.removeKey (originalId);
				return;
			}

			int delRefId = delRef.getUniqueName ().getID ();
			if (LinkHelper.IsLink (delRef)) {
				myLinkReferences.removeValues (delRefId);
				if (origin == null || origin.isDeleted ()) {
					myLinkEntities.removeValues (originalId);
				}
			} else { // a node reference
				IEnumerator refEnum = myLinkReferences.getValueEnumerator (delRefId);
				while ((refEnum != null && refEnum.MoveNext () == true)) {
					int linkId = (int)refEnum.Current;
					myLinkReferences.removeValues (linkId);
					Reference linkRef = ModelRef.findElement (linkId) as Reference;
					if (linkRef != null && !linkRef.isDeleted ()) {
						linkRef.delete ();
					}
				}
				if (origin.isDeleted ()) {
					myLinkEntities.removeKey (originalId);
				}
			}
		}

		/// <summary>
		/// For each link entity cached under this node, a missing or deleted one is purged. A live
		/// one has its participant cache cleared and link references created for any new
		/// participant pairs.
		/// </summary>
		private void resolvePotentialLinks (Entity node)
		{
			int nodeId = node.getUniqueName ().getID ();
			IEnumerator potentialEntityIds = myLinkEntities.getValueEnumerator (nodeId);
			if (potentialEntityIds == null)
				return;
			while (potentialEntityIds.MoveNext ()) {
				int potentialEntityId = (int)potentialEntityIds.Current;
				Entity potentialEntity = ModelRef.findElement (potentialEntityId) as Entity;
				if (potentialEntity == null || potentialEntity.isDeleted ()) {
					myLinkEntities.removeValues (potentialEntityId);
				} else {
					(potentialEntity as EntityImpl).ClearParticipantsCache ();
					createLinkReferences (potentialEntity, null);
				}
			}
		}

		/// <summary>
		/// The updater is chosen by three meta infos: the origin's, the collection's and the
		/// origin's parent's.
		/// </summary>
		private INodeReferenceUpdater findNodeReferenceUpdater (Entity origin)
		{
			return ModelRef.ModelRegistry.getNodeReferenceUpdater (origin.getMetaInfo (), getMetaInfo (), origin.getParent ().getMetaInfo ());
		}

		/// <summary>
		/// Returns null when the link lacks a source or destination entity; callers treat null as
		/// no link references.
		/// </summary>
		private ILinkReferenceUpdater findLinkReferenceUpdater (Entity origin)
		{
			ILinkReferenceUpdater updater = null;
			Entity source = ((Link)origin).Source as Entity;
			Entity target = ((Link)origin).Destination as Entity;
			if (source != null && target != null) {
				updater = ModelRef.ModelRegistry.getLinkReferenceUpdater (origin.getMetaInfo (), source.getMetaInfo (), target.getMetaInfo (), getMetaInfo ());
			}
			return updater;
		}

		private IReferenceCollectionUpdater findReferenceCollectionUpdater ()
		{
			return ModelRef.ModelRegistry.getReferenceCollectionUpdater (getMetaInfo ());
		}

		/// <summary>
		/// Every live cached reference is marked deleted and reported. The collection becomes
		/// uninitialized, the launcher and the helper are notified, and the transaction commits.
		/// initialize then rebuilds in its own transaction. An exception rolls back and is logged.
		/// </summary>
		public void Reload ()
		{
			try {
				if (ModelRef.BeginTransaction ()) {
					ReferenceEnumeration refs = cachedReferences ();
					while (refs.hasMoreElements ()) {
						ReferenceImpl reference = refs.next () as ReferenceImpl;
						reference.MarkAsDeleted ();
						ModelRef.TransactionHelper.ReferenceDeleted (reference, this);
					}

					IsInitialized = false;

					ModelRef.Launcher.RefCollectionReloaded (this);
					ModelRef.TransactionHelper.ReferenceCollectionReloaded (this);
					ModelRef.CommitTransaction ();
					initialize (null);
				}
			} catch (Exception e) {
				ModelRef.RollbackTransaction ();
				GlobalLog.Instance.TraceException ("Model", this, e);
			}
		}

		/// <summary>
		/// Same teardown as Reload without the rebuild; the collection stays empty until something
		/// calls initialize again.
		/// </summary>
		public void Unload ()
		{
			try {
				if (ModelRef.BeginTransaction ()) {
					// Get all references 
					ReferenceEnumeration refs = cachedReferences ();
					while (refs.hasMoreElements ()) {
						ReferenceImpl reference = refs.next () as ReferenceImpl;
						reference.MarkAsDeleted ();
						ModelRef.TransactionHelper.ReferenceDeleted (reference, this);
					}

					IsInitialized = false;

					ModelRef.Launcher.RefCollectionUnloaded (this);
					ModelRef.TransactionHelper.ReferenceCollectionUnloaded (this);
					ModelRef.CommitTransaction ();
				}
			} catch (Exception e) {
				ModelRef.RollbackTransaction ();
				GlobalLog.Instance.TraceException ("Model", this, e);
			}
		}

		public ReferenceEnumeration references ()
		{
			return references (null);
		}

		/// <summary>
		/// Triggers the lazy initialize, then returns the top-level non-property references. The
		/// true flag lets deleted ones through.
		/// </summary>
		public ReferenceEnumeration references (RCEventHandler rcEH)
		{
			//Build the references to child entities and return them
			initialize (rcEH);
			ReferenceEnumeration children = getChildReferences (this, true, AcceptEntityReferences);
			return children;
		}

		// Build and Update the hierarchy
		public void initialize (RCEventHandler rcEH)
		{
			if (IsInitialized) {
				return;
			}

			try {
				if (ModelRef.BeginTransaction ()) {
					IsInitialized = true;
					Update ();
					// Update the references in the parent hierarchy
					ReferenceEnumeration refs = getChildReferences (this, true, AcceptEntityReferences);
					while (refs.hasMoreElements ()) {	
						Reference reference = refs.next ();	
						if (rcEH != null) {
							rcEH (reference, refs.getCount ());
						}
						initializeReferences (reference);
					}
					ModelRef.Launcher.RefCollectionInitialized (this);
					ModelRef.CommitTransaction ();	
				}
			} catch (Exception e) {
				ModelRef.RollbackTransaction ();
				GlobalLog.Instance.TraceException ("Model", this, e);
			}								
		}

		public ReferenceEnumeration propertyReferences ()
		{
			return propertyReferences (this);
		}

		private static bool ReferenceFilter_acceptEntityReferences (Reference reference)
		{
			return !(reference.IsPropertyReference);
		}

		private static bool ReferenceFilter_acceptPropertyReferences (Reference reference)
		{
			return reference.IsPropertyReference;
		}

		/// <summary>
		/// Returns only live property references directly under parentRef.
		/// </summary>
		internal ReferenceEnumeration propertyReferences (ElementImpl parentRef)
		{
			return getChildReferences (parentRef, false, AcceptPropertyReferences);
		}
																		
		/// <summary>
		/// Calling references() on each reference makes it build its children, and the recursion
		/// reaches the full depth; the enumerations themselves are discarded.
		/// </summary>
		private void initializeReferences (Reference parentRef)
		{
			ReferenceEnumeration references = parentRef.references ();
			while (references.hasMoreElements ()) {	
				Reference reference = references.next ();
				initializeReferences (reference);
			}
		}

		/// <summary>
		/// Returns the live top-level references without any filter or lazy initialize.
		/// </summary>
		internal ReferenceEnumeration cachedReferences ()
		{
			return getChildReferences (this, false, null);
		}

		/// <summary>
		/// Walks the element's registry children. Items that are not references are ignored. A
		/// reference whose origin is gone is marked deleted and excluded. A null filter accepts
		/// everything.
		/// </summary>
		internal ReferenceEnumeration getChildReferences (ElementImpl element, bool returnDeleted, ReferenceFilter accept)
		{
			ArrayList childReferences = new ArrayList ();

			IEnumerator childRegItems = element.RegistryItem.ChildrenEnumerator;
			while (childRegItems.MoveNext ()) {
				ReferenceImpl childRef = ((IUINRegistryItem)childRegItems.Current).getModelElement () as ReferenceImpl;
				if (childRef != null) {
					if (returnDeleted || !childRef.isDeleted ()) {
						if (childRef.getEntity () == null) {
							childRef.MarkAsDeleted ();
						} else if (accept == null || accept (childRef)) {
							childReferences.Add (childRef);
						}
					}
				}
			}
			return EnumerationConverter.CreateReferenceEnumeration (childReferences);
		}

		/// <summary>
		/// An uninitialized collection only clears its property cache and builds nothing. Otherwise
		/// the descriptor-based children come first, then the origin-based ones; findNodeReference
		/// keeps the second step from duplicating the first.
		/// </summary>
		protected override void DoUpdate ()
		{
			if (!IsInitialized) {
				ClearPropertyCache ();
				return;
			}
			base.DoUpdate ();

			initializeChildReferences (this);

			// create the references for the child entities
			updateReference (this);
		}

		/// <summary>
		/// Only the first descriptor per uin is used. Deleted or missing origins are skipped, and
		/// link origins are taken only as property references. The template passes the element kind
		/// on to the performer.
		/// </summary>
		internal void initializeChildReferences (ElementImpl parentRef)
		{
			// Call the performer manager to get the descriptors of the entities that should
			// be referenced through the referenced collection, creating the relative positions
			UinDescriptorTable refInfo = ModelRef.Launcher.GetChildReferences ((Reference)parentRef, this);
			foreach (string uin in refInfo.getUinCollection ()) {
				DescriptorPerformerPair[] descrPerformer = refInfo.getDescriptors (uin);
				UniqueNameDescriptor descr = descrPerformer [0].Descriptor;
				string originUin = descr.getOriginUin ();
				Entity origin = ModelRef.findElement (originUin) as Entity;
				string kind = descr.getElementKind ();
				if (origin != null && !origin.isDeleted ()) {
					if (!LinkHelper.IsLink (origin) || kind == "property-reference") {
						// add lazily created shortcuts (like property references)
						Reference template = ModelAccess.getInstance ().createReferenceTemplate ();
						template.setObjectPropertyValue ("element-kind", kind);
						createNodeReference (descrPerformer [0], (Reference)parentRef, template);
					}
				}
			}
		}

		/// <summary>
		/// Descriptors already present as registry children are skipped, so repeated calls do not
		/// recreate property references.
		/// </summary>
		internal void updatePropertyReferences (ElementImpl parentRef)
		{
			UinDescriptorTable refInfo = ModelRef.Launcher.GetChildPropertyReferences ((Reference)parentRef, this);
			foreach (string uin in refInfo.getUinCollection ()) {
				DescriptorPerformerPair[] descrPerformer = refInfo.getDescriptors (uin);
				UniqueNameDescriptor descr = descrPerformer [0].Descriptor;
				string originUin = descr.getOriginUin ();
				Entity origin = ModelRef.findElement (originUin) as Entity;
				if (origin != null && parentRef.RegistryItem.getChildItem (descr) == null) {
					// add the child property reference relative to its parent
					Reference template = ModelRef.createReferenceTemplate ();
					template.setObjectPropertyValue ("element-kind", "property-reference");
					createNodeReference (descrPerformer [0], (Reference)parentRef, template);
				}
			}
		}

		internal bool IsLoaded { 
			get { return myLoaded; }
			set { myLoaded = value; }
		}

		/// <summary>
		/// A reference without an origin is not indexed.
		/// </summary>
		internal void ReferenceAdded (Reference reference)
		{
			Entity origin = reference.getEntity ();
			if (origin != null)
				myTotalBooster.addValue (origin.getUniqueName ().getID (), reference.getUniqueName ().getID ());
		}

		/// <summary>
		/// When the origin is gone, the reference id is removed from every booster entry, because
		/// its key is unknown. The link caches are then cleaned before the transaction helper is
		/// told.
		/// </summary>
		internal void ReferenceDeleted (ReferenceImpl reference)
		{
			Entity origin = reference.getEntity ();
			if (origin != null) {
				myTotalBooster.removeValue (origin.getUniqueName ().getID (), reference.getUniqueName ().getID ());
			} else {
				myTotalBooster.removeValues (reference.getUniqueName ().getID ());
			}
			removeLinkFromCache (reference);
			ModelRef.TransactionHelper.ReferenceDeleted (reference, this);
		}

		/// <summary>
		/// True if the link entity is cached under any participant.
		/// </summary>
		internal bool ContainsPotentialLinkReferences (Entity link)
		{
			return myLinkEntities.containsValue (link.getUniqueName ().getID ());
		}

		/// <summary>
		/// Deletes every link reference that uses this reference as a participant, and with
		/// recursive set, also those that use its descendants.
		/// </summary>
		internal void DeleteLinkedReferencesWithNotify (ReferenceImpl reference, bool recursive)
		{
			IEnumerator linkedRefIds = myLinkReferences.getValueEnumerator (reference.getUniqueName ().getID ());
			if (linkedRefIds != null) {
				while (linkedRefIds.MoveNext ()) {
					int linkedRefId = (int)linkedRefIds.Current;
					ReferenceImpl linkedRef = ModelRef.findElement (linkedRefId) as ReferenceImpl;
					if (linkedRef != null) {
						linkedRef.delete ();
						
					}
				}
			}
			if (recursive) {
				ReferenceEnumeration childReferences = reference.cachedReferences ();
				while (childReferences.hasMoreElements ()) {
					ReferenceImpl childRef = childReferences.next () as ReferenceImpl;
					DeleteLinkedReferencesWithNotify (childRef, recursive);
				}
			}
		}

		internal bool HasAutoSource {
			get { return AutoSource != null; }
		}

		internal EntityImpl AutoSource {
			get { return myAutoSource; }
			set { myAutoSource = value; }
		}

		/// <summary>
		/// Takes the first cached id for the origin. It returns null if there is none or the id no
		/// longer resolves; a deleted reference can still be returned.
		/// </summary>
		public Reference FindReferenceForOrigin (Entity origin)
		{
			Reference reference = null;
			if (origin != null) {
				int originId = origin.getUniqueName ().getID ();
				object value = myTotalBooster.getFirstValue (originId);
				if (value != null) {
					int refId = (int)value;
					reference = ModelRef.findElement (refId) as Reference;
				}
			}
			return reference;
		}

		/// <summary>
		/// A null origin gives an empty enumeration.
		/// </summary>
		public ReferenceEnumeration FindReferencesForOrigin (Entity origin, ReferenceFilter accept)
		{
			if (origin != null) {
				return FindReferencesForOrigin (origin.getUniqueName ().getID (), accept);
			}
			return EnumerationConverter.CreateReferenceEnumeration (new ArrayList ());
		}

		/// <summary>
		/// Ids that no longer resolve are skipped. Deleted references are not filtered out, so
		/// callers check isDeleted.
		/// </summary>
		public ReferenceEnumeration FindReferencesForOrigin (int originId, ReferenceFilter accept)
		{
			ArrayList references = new ArrayList ();
			IEnumerator refIds = myTotalBooster.getValueEnumerator (originId);
			while (refIds.MoveNext ()) {
				int refId = (int)refIds.Current;
				Reference reference = ModelRef.findElement (refId) as Reference;
				if (reference != null) {
					if (accept == null || accept (reference)) {
						references.Add (reference);
					}
				}
			}
			return EnumerationConverter.CreateReferenceEnumeration (references);
		}

		/// <summary>
		/// Moves everything cached under oldId to newId. Booster entries are moved and each
		/// reference's OriginId is updated. Participant keys are moved in myLinkEntities. Where
		/// oldId is a link id stored as a value, it is replaced under each key; for example, link
		/// 40 under participants 5 and 6 becomes 41 under both. Keys are removed only when the ids
		/// differ, otherwise the re-added entries would be lost.
		/// </summary>
		public void FixUpOriginIdReset (int oldId, int newId)
		{
			// Fix up the entity id in the references list
			IEnumerator refIds = myTotalBooster.getValueEnumerator (oldId);
			while (refIds.MoveNext ()) {
				int refId = (int)refIds.Current;
				ReferenceImpl reference = ModelRef.findElement (refId) as ReferenceImpl;
				if (reference != null) {
					// fix up the reference's origin id
					reference.OriginId = newId;
					// fix up the booster
					myTotalBooster.addValue (newId, refId);
				}
			}
			if (oldId != newId) {
				myTotalBooster.removeKey (oldId);
			}
			// Fix up the link entity cache mapping participant ids to link ids
			IEnumerator linkIds = myLinkEntities.getValueEnumerator (oldId);
			while (linkIds.MoveNext ()) {
				int linkId = (int)linkIds.Current;
				myLinkEntities.addValue (newId, linkId);
			}
			if (oldId != newId) {
				myLinkEntities.removeKey (oldId);
			}
			// Fix up the link entity cache mapping link ids to originals (source, dest) ids
			IEnumerator sourceIds = myLinkEntities.getKeyEnumerator (oldId);
			while (sourceIds.MoveNext ()) {
				int sourceId = (int)sourceIds.Current;
				myLinkEntities.removeValue (sourceId, oldId);
				myLinkEntities.addValue (sourceId, newId);
			}
		}

		/// <summary>
		/// Lets the static MoveSupport methods reach the helper of the other collection involved in
		/// a move.
		/// </summary>
		protected MoveSupport ReferenceMoveSupport {
			get { return myMoveSupport; }
		}

		#endregion End ReferenceCollection implementation

		public ReferenceFilter AcceptEntityReferences {
			get { return ourAcceptEntityReferencesFilter; }
		}

		public ReferenceFilter AcceptPropertyReferences {
			get { return ourAcceptPropertyReferencesFilter; }
		}
	}
}
