/*
 * Keeps a model entity's children, links and reference collections in step with what the launcher
 * reports, mirroring them as child items in the unique-name registry. Public queries such as
 * childEntities first call fetch. While isInitialized is false, fetch_3 asks the launcher for
 * child nodes, links and reference collections, reuses or creates the matching elements, marks
 * unreported ones deleted, and orders the children. Creating children, setting link participants
 * and deleting each run inside a model transaction: it commits on success, rolls back on refusal
 * or failure, rethrows VetoException and logs other exceptions. Link endpoints are cached as
 * registry ids and reset by ClearParticipantsCache, while DoUpdate, UpdateRecursively and
 * ReloadOnly clear isInitialized so the next fetch queries the launcher again.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.Model3.Uniquename;
using Elrevia.Together.Model3.Uniquename.Registry;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.OpenAPI3.Model.Extension.Cache;
using Elrevia.Together.OpenAPI3.Model.Extension.Performers;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.OpenAPI3.Model.Utils.Enums;

namespace Elrevia.Together.Model3.Elements
{
	// a Entity is the Element with the META-info given from outside.
	internal class EntityImpl: ElementImpl, Entity, Link, Container, LinkParticipantsCache
	{
		/// <summary>
		/// True while fetch_3 reconciles children. A nested fetch_3 on the same entity during that
		/// pass skips the reconciliation but still sets isInitialized.
		/// </summary>
		bool collecting = false;
		/// <summary>
		/// Set once fetch_3 has run. DoUpdate, UpdateRecursively and ReloadOnly clear it. While it
		/// is true, fetch does not query the launcher.
		/// </summary>
		bool isInitialized = false;
		/// <summary>
		/// Guards fetch against re-entry on this instance and is reset in a finally block, so an
		/// exception cannot leave it stuck at true.
		/// </summary>
		bool isFetching = false;
		/// <summary>
		/// Loaded lazily by getMetaInfo and dropped by resetMetaInfo. If the model returns null,
		/// the next call asks again.
		/// </summary>
		protected MetaInfo myMetaInfo=null;
		/// <summary>
		/// Registry id of the link's source, or -1 when not yet resolved or just reset by
		/// ClearParticipantsCache.
		/// </summary>
		private int myLinkSourceId=-1;
		private int myLinkDestinationId=-1;

		#region ctor
		// c-tor
		internal EntityImpl(IUINRegistryItem objRegistryItem, IModelEx objModel) : base(objRegistryItem, objModel)
		{
		}

		// Used ONLY by DummyEntity for file fetch error! Anybody else should use the constructor with the two arguments!
		protected EntityImpl() : base()
		{}
		#endregion
		#region Element Implementation
		public override MetaInfo getMetaInfo()
		{
			// Only the first call, or the first call after resetMetaInfo, asks the model; later
			// calls return the stored value.
			if (myMetaInfo == null)
			{
				myMetaInfo = ((Model) ModelRef).getMetaInfo(this);
			}
			return myMetaInfo;
		}

		protected override void resetMetaInfo() 
		{
			myMetaInfo = null;
		}
		#endregion
		#region Entity Implementation
		/// <summary>
		/// fetch(true) reconciles silently, so children added or removed during this call are
		/// registered without change notifications. The result leaves out deleted elements and
		/// reference collections.
		/// </summary>
		public EntityEnumeration childEntities()
		{
			ArrayList arrReceiver = new ArrayList();
			fetch(true);
			DoGetChildEntities(arrReceiver);
			return (EntityEnumeration)EnumerationConverter.CreateEntityEnumeration(arrReceiver);
		}

		/// <summary>
		/// Does not fetch: it returns only children already in the registry, so it never triggers a
		/// launcher query. MarkAsDeleted relies on this when it walks the tree.
		/// </summary>
		public EntityEnumeration cachedChildEntities()
		{
			ArrayList arrReceiver = new ArrayList();
			DoGetChildEntities(arrReceiver);
			return (EntityEnumeration)EnumerationConverter.CreateEntityEnumeration(arrReceiver);
		}

		/// <summary>
		/// Reference collections are not filtered by isDeleted here, unlike the entity queries.
		/// </summary>
		public ReferenceCollectionEnumeration childReferenceCollections()
		{
			ArrayList arrReceiver = new ArrayList();
			fetch(true);
			DoGetChildReferenceCollection(arrReceiver);
			return (ReferenceCollectionEnumeration)EnumerationConverter.CreateReferenceCollectionEnumeration(arrReceiver);
		}

		public ReferenceCollectionEnumeration cachedChildReferenceCollections()
		{
			ArrayList arrReceiver = new ArrayList();
			DoGetChildReferenceCollection(arrReceiver);
			return (ReferenceCollectionEnumeration)EnumerationConverter.CreateReferenceCollectionEnumeration(arrReceiver);
		}

		/// <summary>
		/// Unlike childEntities, this keeps every non-deleted child that is an Entity, with no
		/// check that excludes reference collections.
		/// </summary>
		public EntityEnumeration children()
		{
			ArrayList arrReceiver = new ArrayList();
			fetch(true);
			DoGetCachedChildren(arrReceiver);
			return (EntityEnumeration)EnumerationConverter.CreateEntityEnumeration(arrReceiver);
		}

		/// <summary>
		/// Returns the raw ArrayList without fetching. UpdateRecursively iterates it to reach
		/// already-known children.
		/// </summary>
		internal System.Collections.ICollection cachedChildren()
		{
			ArrayList arrReceiver = new ArrayList();
			DoGetCachedChildren(arrReceiver);
			return arrReceiver;
		}

		// the actual method
		public Entity createChildEntity(string shapeType, Entity template)
		{
			Entity createdEntity = null;
			// The children are fetched first: the first fetch drops every child the launcher does
			// not report yet, and a child created before it would be one of them.
			fetch(true);

			try
			{
				// When no transaction can start, the method returns null without rolling anything
				// back.
				if (!ModelRef.BeginTransaction())
					return null;

				// A null or empty descriptor array means the launcher refused: the transaction is
				// rolled back and null is returned.
				DescriptorPerformerPair[] descriptors = ModelRef.Launcher.CreateEntity(this, shapeType, template);

				if (descriptors == null || descriptors.Length == 0)
				{
					ModelRef.RollbackTransaction();              
				}
				else
				{
					// createReferences is true and POPKIND.CREATE selects PostCreateEntity as the
					// post hook.
					createdEntity = createEntityFromDescriptors(descriptors, template, true, POPKIND.CREATE);
					ModelRef.CommitTransaction();
				}
			}
			catch (VetoException ve) 
			{
				ModelRef.RollbackTransaction();
				// After rolling back, a veto is passed on to the caller. Any other exception is
				// only logged, and the method returns createdEntity.
				throw ve;
			}
			catch (Exception e)
			{
				ModelRef.RollbackTransaction();
				GlobalLog.Instance.TraceException("Model", this, e);
			}
			return createdEntity;
		}

		public bool canCreateChildEntity(string shapeType, Entity template)
		{
			return ModelRef.Launcher.CanCreateEntity(this, shapeType, template);
		}

		/// <summary>
		/// Reuses an existing element when one matches a descriptor; otherwise it registers a new
		/// child, anchored by the template's anchor properties. For a new child it adds
		/// initialization listeners, runs the post hook chosen by popkind and reports EntityAdded.
		/// Any resulting link is added to the LinkBooster.
		/// </summary>
		internal Entity createEntityFromDescriptors(DescriptorPerformerPair[] descriptors, Entity template, bool createReferences, POPKIND popkind)
		{
			Entity createdEntity = null;

			// Every descriptor is checked, and a later match overwrites createdEntity, so the last
			// matching descriptor decides which element is reused.
			for (int i = 0; i < descriptors.Length; i++)
			{
				// The first check is among this entity's own registry children, by descriptor.
				IUINRegistryItem existingEntityDescriptor = RegistryItem.getChildItem(descriptors[i].Descriptor);
				if (existingEntityDescriptor != null && existingEntityDescriptor.getModelElement() != null)
                {
					createdEntity = existingEntityDescriptor.getModelElement() as Entity;
					// A child still registered by its former uin was renamed and the change not yet merged (a fetch
					// following a link to it): its performers are told of the change, as of a merged one.
					((ElementImpl)createdEntity).ProcessUinChanges(ModelRef.Registry.getUin(existingEntityDescriptor.getID()));
					ModelRef.TransactionHelper.EntityModified(createdEntity);
				}
				else
				{
					string uin = descriptors[i].Descriptor.getUin();
					// The fallback is a registry-wide lookup by uin. That element is reused only
					// if one of its registered descriptors equals the reported one.
					existingEntityDescriptor = ModelRef.Registry.Find(uin);
					if (existingEntityDescriptor != null) 
					{
						UniqueNameDescriptor[] descs = existingEntityDescriptor.getDescriptors();
						
						for (int j = 0; j < descs.Length; j++)
						{
							if (descs[j].Equals(descriptors[i].Descriptor))
								createdEntity = ModelRef.findElement(uin) as Entity;
						}
					}
				}
			}

			if (createdEntity == null)
			{
				bool anchoredBefore = false;
				IUINRegistryItem anchorRegistryItem = null;

				// Example: a template whose anchorBefore is X places the new item before X with
				// anchoredBefore true. If only anchorAfter is Y, it goes after Y with
				// anchoredBefore false. If neither is set, no anchor is passed.
				if (template != null)
				{
					EntityImpl anchor = template.getObjectPropertyValue("anchorBefore") as EntityImpl;
					if (anchor == null)
						anchor = template.getObjectPropertyValue("anchorAfter") as EntityImpl;
					else
						anchoredBefore = true;

					if (anchor != null)
						anchorRegistryItem = anchor.RegistryItem;
				}
				// A null registry item means registration was refused. The transaction is rolled
				// back here, inside the caller's transaction, and null is returned.
				IUINRegistryItem regItem = ModelRef.Registry.Create(RegistryItem, DescriptorPerformerPair.toDescriptorArray(descriptors), null, anchorRegistryItem, anchoredBefore);
				if (regItem == null)
				{
					ModelRef.RollbackTransaction();
					return null;
				}

				// Each performer gets the new entity and the template. The property cache is
				// cleared afterwards, so later reads see values set by the listeners.
				createdEntity = new EntityImpl(regItem, ModelRef);
				foreach(DescriptorPerformerPair descriptorPerformer in descriptors)
					descriptorPerformer.Performer.Perform(PerformerAction.PERFORMER_ADD_INITIALIZATION_LISTENERS, new object[2]{createdEntity, template });

				((PropertyCache) createdEntity).ClearPropertyCache(null, false);

				// Only CREATE and FETCH have a post hook; any other popkind calls none.
				switch(popkind)
				{
					case POPKIND.CREATE:
						ModelRef.Launcher.PostCreateEntity(this, createdEntity, template);
						break;
					case POPKIND.FETCH:
						ModelRef.Launcher.PostFetchEntity(this, createdEntity, template);
						break;
				}
				ModelRef.TransactionHelper.EntityAdded(createdEntity, true, createReferences);

				// A child created under a cut entity is itself marked as cut.
				if (IsCut())
					((EntityImpl)createdEntity).SetIsCut(true);
			}
			// the link might have been already created at this point!
			if (createdEntity != null && LinkHelper.IsLink(createdEntity))
				ModelRef.LinkBooster.AddLink(createdEntity);

			return createdEntity;
		}

		/// <summary>
		/// The launcher returns a single descriptor and fills the performer through the ref
		/// argument. A reference collection already registered under the same uin is reused;
		/// otherwise one is created from that descriptor-performer pair.
		/// </summary>
		public ReferenceCollection createChildReferenceCollection(string shapeType, Entity template)
		{
			ReferenceCollectionImpl createReferenceCollection = null;

			try
			{
				if (!ModelRef.BeginTransaction())
					return null;

				IPerformer performer = null;
				UniqueNameDescriptor descriptor = ModelRef.Launcher.CreateReferenceCollection(this, shapeType, template, ref performer);

				// veto
				if (descriptor == null)
				{
					ModelRef.RollbackTransaction();
					return null;
				}

				IUINRegistryItem createdRefColItem = null;
				// first check if the refcol already exists
				if ((createdRefColItem = ModelRef.Registry.Find(descriptor.getUin())) != null)
				{
					ModelTracer.TraceModel(this, "createChildReferenceCollection",
						"ReferenceCollection with uin=" + descriptor.getUin() + " already exists with id=" +
						ModelRef.Registry.Find(descriptor.getUin()).getID());
					// If the registered element is not a ReferenceCollectionImpl, the as-cast
					// yields null and the code below creates one.
					createReferenceCollection = createdRefColItem.getModelElement() as ReferenceCollectionImpl;
				}
				DescriptorPerformerPair[] descPerfs = new DescriptorPerformerPair[1];
				descPerfs[0] = new DescriptorPerformerPair(descriptor, performer);
				if (createReferenceCollection == null)
					createReferenceCollection = createRefcolFromDescriptors(descPerfs, template, false);

				// no veto in register, end transaction
				if (createReferenceCollection == null)
				{
					ModelRef.RollbackTransaction();
					return null;
				}
				ModelRef.CommitTransaction();
			}
			catch (VetoException ve) 
			{
				ModelRef.RollbackTransaction();
				throw ve;
			}
			catch (Exception e)
			{
				ModelRef.RollbackTransaction();
				GlobalLog.Instance.TraceException("Model", this, e);
			}
			return createReferenceCollection;
		}

		// ONLY to be used ONLY by this.createChildReferenceCollection
		internal ReferenceCollectionImpl createRefcolFromDescriptors(DescriptorPerformerPair[] descriptors, Entity template, bool createReferences)
		{
			ReferenceCollectionImpl referenceCollection = null;

			IUINRegistryItem regItem = ModelRef.Registry.Create(RegistryItem, DescriptorPerformerPair.toDescriptorArray(descriptors), null, null, false);
			if (regItem == null)
			{
				return null;
			}
			referenceCollection = new ReferenceCollectionImpl(regItem, ModelRef);

			// The first descriptor whose auto-source id is not -1 wins. Example: ids -1, 42, 7
			// select 42. If element 42 is not an EntityImpl, AutoSource stays unset.
			int autosourceId = -1;
			foreach (DescriptorPerformerPair descriptor in descriptors)
			{
				int id = descriptor.Descriptor.getAutoSourceId();
				if (id != -1)
				{
					autosourceId = id;
					break;
				}
			}
			if (autosourceId != -1)
			{
				EntityImpl e = ModelRef.findElement(autosourceId) as EntityImpl;
				if (e != null)
					referenceCollection.AutoSource = e;
			}
			try
			{
				foreach (DescriptorPerformerPair descriptor in descriptors)
					descriptor.Performer.Perform(PerformerAction.PERFORMER_ADD_INITIALIZATION_LISTENERS, new object[2]{referenceCollection, template});
				
				ModelRef.Launcher.PostCreateReferenceCollection(this, referenceCollection, template);
			}
			catch (Exception e)
			{
				regItem.Delete();
				ModelRef.RollbackTransaction();
				referenceCollection = null;
				ModelTracer.TraceModel(this, "Create", "could not create diagram", e.Message);
			}

			ModelRef.TransactionHelper.EntityAdded(referenceCollection, true, createReferences);
			if (IsCut())
				referenceCollection.SetIsCut(true);
			return referenceCollection;
		}

		public bool canCreateChildReferenceCollection(string shapeType, Entity template)
		{
			return ModelRef.Launcher.CanCreateReferenceCollection(this, shapeType, template);
		}

		#endregion
		/// <summary>
		/// Reads only the cached id and never asks the launcher. Source uses it to answer
		/// re-entrant calls.
		/// </summary>
		internal Element StaticSource 
		{ 
			get { return ModelRef.findElement(myLinkSourceId); }
		}
		internal Element StaticDestination 
		{
			get { return ModelRef.findElement(myLinkDestinationId); }
		}

		/// <summary>
		/// Tries the cached id first. On a miss it asks the launcher for the source uin, resolves
		/// it and caches the element's id. A null uin, or one that resolves to nothing, returns
		/// null and leaves the cache unchanged.
		/// </summary>
		internal Element GetSourceWithoutBooster()
		{
			Element retval = ModelRef.findElement(myLinkSourceId);
			if (retval == null)
			{
				string uin = ModelRef.Launcher.GetSource(this);
				if (uin != null)
				{
					retval = ModelRef.findElement(uin);
					if (retval != null)
						myLinkSourceId = retval.getUniqueName().getID();
				}
			}
			return retval;
		}
		internal Element GetDestinationWithoutBooster()
		{
			Element retval = ModelRef.findElement(myLinkDestinationId);
			if (retval == null)
			{
				string uin = ModelRef.Launcher.GetDestination(this);
				if (uin != null)
				{
					retval = ModelRef.findElement(uin);
					if (retval != null)
						myLinkDestinationId = retval.getUniqueName().getID();
				}
			}
			return retval;
		}
		#region Link Implementation

		/// <summary>
		/// These sets are shared by all instances. They hold the links whose Source or Destination
		/// getter is running, so a nested call for the same link does not query the launcher again.
		/// </summary>
		private static Hashset staticSources = new Hashset();
		private static Hashset staticDests = new Hashset();
		

		/// <summary>
		/// Example: while link A resolves its source through the launcher, code that reads A.Source
		/// again finds A in staticSources and gets StaticSource, which is only the cached id.
		/// Without this, the getter would recurse.
		/// </summary>
		public Element Source 
		{
			get
			{
				Element retval = null;
				if (staticSources.Contains(this))
					retval = StaticSource;
				else
				{
					try
					{
						staticSources.Add(this);
						retval = GetSourceWithoutBooster();
					}
					finally { staticSources.Remove(this); }
				}
				return retval;
			}
		}

		public Element Destination
		{
			get
			{
				Element retval = null;
				if (staticDests.Contains(this))
					retval = StaticDestination;
				else
				{
					try
					{
						staticDests.Add(this);
						retval = GetDestinationWithoutBooster();
					}
					finally { staticDests.Remove(this); }
				}
				return retval;
			}
		}

		public bool canSetParticipants(Entity source, Entity dest)
		{
			return ModelRef.Launcher.CanSetParticipants(this, source, dest);
		}

		/// <summary>
		/// The link leaves the LinkBooster before the launcher changes its endpoints and is
		/// re-added after either a commit or a rollback. The property caches of the link and both
		/// participants are cleared, so derived values are read fresh.
		/// </summary>
		public bool setParticipants(Entity source, Entity dest)
		{
			bool retVal = false;

			try
			{
				if (!ModelRef.BeginTransaction())
					return false;

				if (LinkHelper.IsLink(this))
					ModelRef.LinkBooster.RemoveLink(this);

				retVal = ModelRef.Launcher.SetParticipants(this, source, dest);
				if (retVal)
				{
					// Resets the cached endpoint ids and refreshes the link's LinkBooster entry.
					ClearParticipantsCache();

					((PropertyCache)source).ClearPropertyCache(null, true);
					((PropertyCache)dest).ClearPropertyCache(null, true);

					ClearPropertyCache(null, true);

					ModelRef.TransactionHelper.ParticipantChanged(this);
					ModelRef.Launcher.PostSetParticipants(this, source, dest);
					ModelRef.CommitTransaction();
				}
				else
				{
					ModelRef.RollbackTransaction();
				}
				// the link might have been already added at this point
				if (LinkHelper.IsLink(this))
					ModelRef.LinkBooster.AddLink(this);
			}
			catch(VetoException ve)
			{
				ModelRef.RollbackTransaction();
				throw ve;
			}
			catch (Exception e)
			{
				ModelRef.RollbackTransaction();
				GlobalLog.Instance.TraceException("Model", this, e);
			}
			return retVal;
		}

		public void ClearParticipantsCache()
		{
			ClearParticipantsCache(false);
		}

		/// <summary>
		/// Removing and re-adding the link refreshes its LinkBooster entry; a deleted link stays
		/// removed. With notify set, ParticipantChanged is reported in a transaction of its own,
		/// and failures are rolled back and logged.
		/// </summary>
		public void ClearParticipantsCache(bool notify)
		{
			ModelRef.LinkBooster.RemoveLink(this);
			if (!isDeleted())
				ModelRef.LinkBooster.AddLink(this);
			myLinkDestinationId = -1;
			myLinkSourceId = -1;

			if (notify)
			{
				try
				{
					ModelRef.BeginTransaction();
					ModelRef.TransactionHelper.ParticipantChanged(this);
					ModelRef.CommitTransaction();
				}
				catch (Exception e)
				{
					ModelRef.RollbackTransaction();
					GlobalLog.Instance.TraceException("Model", this, e);
				}
			}
		}
		#endregion
		/// <summary>
		/// Returns early if already deleted, so repeated calls do nothing. The entity is marked
		/// first. Cached child entities are then marked recursively and cached reference
		/// collections deleted, all without fetching from the launcher.
		/// </summary>
		internal override void MarkAsDeleted()
		{
			if (isDeleted())
				return;

			base.MarkAsDeleted();

			EntityEnumeration children = cachedChildEntities();
			while (children.hasMoreElements())
			{
				Entity child = children.next();
				((EntityImpl)child).MarkAsDeleted();
			}
			ReferenceCollectionEnumeration refCols = cachedChildReferenceCollections();
			while (refCols.hasMoreElements())
			{
				ReferenceCollection refCol = refCols.next(); 
				refCol.delete();
			}
		}

		// add all known children to the Receiving array.
		// if called from fetch, the array only contains the ones that are already
		// FULLY initialized and does not trigger read out of the cache, children() does this
		protected virtual void DoGetChildEntities(ArrayList arrReceiver)
		{
			// Registry children with no model element yet are skipped, as are deleted ones.
			IEnumerator enumerator = RegistryItem.ChildrenEnumerator; 
			while (enumerator.MoveNext())
			{
				Element child = ((IUINRegistryItem)enumerator.Current).getModelElement();
				// Put entities in that have been fetched and aren't deleted
				if ((child != null) && !child.isDeleted() && (child is Entity) && !(child is ReferenceCollection))
					arrReceiver.Add(child);
			}
		}

		/// <summary>
		/// Same filter as DoGetChildEntities, except that deleted children are kept.
		/// </summary>
		protected internal System.Collections.ICollection GetAllCachedChildEntities()
		{
			ArrayList arrReceiver = new ArrayList();
			IEnumerator enumerator = RegistryItem.ChildrenEnumerator; 
			while (enumerator.MoveNext())
			{
				Element child = ((IUINRegistryItem)enumerator.Current).getModelElement();
				if ((child != null) && (child is Entity) && !(child is ReferenceCollection))
					arrReceiver.Add(child);
			}
			return arrReceiver;
		}

		/// <summary>
		/// Keeps any non-deleted child that is an Entity; reference collections are not excluded.
		/// </summary>
		protected void DoGetCachedChildren(ArrayList arrReceiver)
		{
			IEnumerator enumerator = RegistryItem.ChildrenEnumerator; 
			while (enumerator.MoveNext())
			{
				Element child = ((IUINRegistryItem)enumerator.Current).getModelElement();
				// Put entities in that have been fetched and aren't deleted
				if ((child != null) && !child.isDeleted() && (child is Entity))
					arrReceiver.Add(child);
			}
		}

		/// <summary>
		/// Like DoGetCachedChildren, but deleted children are included too.
		/// </summary>
		protected internal System.Collections.ICollection GetAllCachedChildren()
		{
			ArrayList arrReceiver = new ArrayList();
			IEnumerator enumerator = RegistryItem.ChildrenEnumerator; 
			while (enumerator.MoveNext())
			{
				Element child = ((IUINRegistryItem)enumerator.Current).getModelElement();
				if ((child != null) && (child is Entity))
					arrReceiver.Add(child);
			}
			return arrReceiver;
		}


		protected virtual void DoGetChildReferenceCollection (ArrayList arrReceiver)
		{
			// With no registry item, nothing is added and the receiver stays empty.
			if (RegistryItem == null)
				return;
			IEnumerator enumerator = RegistryItem.ChildrenEnumerator; 
			while (enumerator.MoveNext())
			{
				Element child = ((IUINRegistryItem)enumerator.Current).getModelElement();
				if ((child != null) && (child is ReferenceCollection))
					arrReceiver.Add(child);
			}
		}

		protected override bool DoCanDelete()
		{
			return ModelRef.Launcher.CanDeleteEntity(this);
		}

		/// <summary>
		/// vetoed holds the launcher's DeleteEntity result, and true means the deletion went ahead.
		/// The method returns true when the entity was already deleted or the launcher accepted. It
		/// returns false when no transaction starts or the launcher refuses.
		/// </summary>
		protected override bool DoDelete()
		{
            bool result = isDeleted();
			bool vetoed = true;

            if (!result)
            {
				try	
				{
					if (!ModelRef.BeginTransaction()) 
						return false;
				
					vetoed = ModelRef.Launcher.DeleteEntity(this);
					if (!vetoed)
					{
						ModelRef.RollbackTransaction();
						return false;
					}
                    // Marking comes before reporting, so the deletion covers the whole cached
                    // subtree before the commit.
                    MarkAsDeleted();
					if (this is ReferenceCollection)
						ModelRef.TransactionHelper.ReferenceCollectionDeleted((ReferenceCollection)this);
					else
						ModelRef.TransactionHelper.EntityDeleted(this, true);
					ModelRef.CommitTransaction();
				}
				catch (VetoException ve) 
				{
					ModelRef.RollbackTransaction();
					throw ve;
				}
				catch (Exception e)
				{
					ModelRef.RollbackTransaction();
					GlobalLog.Instance.TraceException("Model", this, e);
				}
            }

            if (!vetoed)
            {
                return result;
            }

            return true;
		}

		/// <summary>
		/// Clearing isInitialized and rehashing forces fetch to query the launcher again instead of
		/// returning early. An entity whose children were never fetched is rehashed and no more
		/// fetched than a reference collection not loaded is (ReferenceCollectionImpl.DoUpdate): its
		/// first fetch reads them, so an update makes none that nobody asked for.
		/// </summary>
		protected override void DoUpdate()
		{
            bool fetched = isInitialized;
            isInitialized = false;
            ModelRef.Registry.Rehash(RegistryItem);
			if (!fetched) { ClearPropertyCache(); return; }
			// Not silent, so children added or removed by the launcher are reported through
			// TransactionHelper.
			fetch(false);

			ClearPropertyCache();
			// isInitialized is true again after the fetch above, so this call does not query the
			// launcher; it only lists the collections to update.
			ReferenceCollectionEnumeration refCols = this.childReferenceCollections();
			while (refCols.hasMoreElements())
			{
				ReferenceCollectionImpl refCol = refCols.next() as ReferenceCollectionImpl;
				if (refCol != null)
					refCol.Update();
			}
		}

		/// <summary>
		/// For an element whose first descriptor has metaclass "Project", descriptors are reloaded
		/// from the launcher while delta providers are released, and identity properties are
		/// rewritten. The element is then refetched with notifications and its caches cleared. Only
		/// children already initialized are updated recursively; the others fetch lazily on first
		/// access. Exceptions are logged, not thrown.
		/// </summary>
		internal virtual void UpdateRecursively()
		{
			if (isDeleted())
				return;
			try
			{
				if (RegistryItem.getDescriptors()[0].getMetaclass() == "Project")
				{
					try
					{
					// the next line is to prevent the whole thing from being recurisvely called
					ModelRef.releaseDeltaProviders();

						DescriptorPerformerPair[] descPerfs = ModelRef.Launcher.ReloadElement(this);
						if(descPerfs != null && descPerfs.Length != 0 && descPerfs[0] != null)
						{
							try
							{
								GlobalLog.Instance.Trace(Log.Level.CriticalError, "Logic error", "Model", this, "Erroneous descriptor array from ReloadElement", "descriptors[0] == null, this be {0}", this.ToString());
							}
							catch (Exception)
							{
							}
							if (descPerfs.Length == 0)
							{
								GlobalLog.Instance.Trace(Log.Level.HighSeverityError, "Logic error", "Model", this, "Empty descriptor array from ReloadElement");
							}
							else if (descPerfs[0] == null)
							{
								GlobalLog.Instance.Trace(Log.Level.HighSeverityError, "Logic error", "Model", this, "Null descriptor from ReloadElement");
							}
#pragma warning disable
							((UINRegistryItem)RegistryItem).SetDescriptors(DescriptorPerformerPair.toDescriptorArray(descPerfs));

							// Traverse it top down, to get the innermost key in if it is present in more than one descriptor.
							for (int i = descPerfs.Length - 1 ; i >= 0 ;  i--)
							{
								UniqueNameDescriptor descriptor = descPerfs[i].Descriptor;
								// Example: descriptors d0 and d1 both carry key k. d1 is written
								// first and d0 overwrites it, so d0's identity object is the one
								// kept.
								setObjectPropertyValue((string)descriptor.getIdentityObjectKey(), descriptor.getIdentityObject());
							}
#pragma warning restore
						}
					
					}
					finally
					{
					// OK, don't block all the listeners any more.
					ModelRef.attachDeltaProviders();
					}
				}

				// Clearing isInitialized and rehashing makes the next fetch query the launcher
				// again.
				isInitialized = false;
				ModelRef.Registry.Rehash(RegistryItem);

				fetch(false);
				ClearPropertyCache();
				ClearParticipantsCache();
				foreach (EntityImpl child in cachedChildren())
				{
					// A child never fetched is left alone, so the update does not force loading
					// whole unopened subtrees.
					if (child.isInitialized)
						child.UpdateRecursively();
				}
			}
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException("Model", this, e);
			}
		}

		/// <summary>
		/// Performs the same reload, refetch and cache reset as UpdateRecursively, but does not
		/// recurse into children. Its only check on the reload result is for null.
		/// </summary>
		internal virtual void ReloadOnly()
		{
			if (isDeleted())
				return;
			try
			{
				if (RegistryItem.getDescriptors()[0].getMetaclass() == "Project")
				{
					try
					{
						// the next line is to prevent the whole thing from being recurisvely called
						ModelRef.releaseDeltaProviders();

						DescriptorPerformerPair[] descPerfs = ModelRef.Launcher.ReloadElement(this);
						if (descPerfs != null)
						{
							((UINRegistryItem)RegistryItem).SetDescriptors(DescriptorPerformerPair.toDescriptorArray(descPerfs));
#pragma warning disable
							// Traverse it top down, to get the innermost key in if it is present in more than one descriptor.
							for (int i = descPerfs.Length - 1 ; i >= 0 ;  i--)
							{
								UniqueNameDescriptor descriptor = descPerfs[i].Descriptor;
								setObjectPropertyValue((string)descriptor.getIdentityObjectKey(), descriptor.getIdentityObject());
							}
#pragma warning restore
						}
					}
					finally
					{
						// OK, don't block all the listeners any more.
						ModelRef.attachDeltaProviders();
					}
				}

				isInitialized = false;
				ModelRef.Registry.Rehash(RegistryItem);

				fetch(false);
				ClearPropertyCache();
				ClearParticipantsCache();
			}
			catch (Exception e)
			{
				GlobalLog.Instance.TraceException("Model", this, e);
			}
		}

		// Use this to cut on the element itself and on all its children 
		internal override void SetIsCut(bool blnOnOff)
		{
			base.SetIsCut(blnOnOff);
			// children() fetches first, so the cut state also reaches children the launcher
			// reports now. Deleted children are skipped.
			EntityEnumeration childEnum = children();
			while (childEnum.hasMoreElements())
			{
				ElementImpl child = childEnum.next() as ElementImpl;
				if(child != null && !child.isDeleted())
					child.SetIsCut(blnOnOff);
			}
		}

		/// <summary>
		/// Does nothing for deleted entities or while a fetch is already running on this instance.
		/// fetch_3 runs only if BeginTransaction(false) returns true, and CommitTransaction(false)
		/// runs in the finally whatever it returned.
		/// </summary>
		private void fetch(bool silent)
		{
			if (isDeleted())
				return;
			// very sick, do I have to go this deep just to prevent a lot of strange errors which might occur,
			// when for example one calls "endCompound etc" after fetch has thrown an exception???
			if(!isFetching)
			{
				try // dreaded try finally block for isFetching - no way to do it without this
				{					
					isFetching = true;
					try
					{
						if(ModelRef.BeginTransaction(false))
							fetch_3(silent);
					}
					finally
					{
						ModelRef.CommitTransaction(false);
					}
				}
				finally
				{
					isFetching = false;
				}
			}
           
		}

		/// <summary>
		/// Example: children B and C of P give "fetch_3(): Child nodes for P", then "B" and "C",
		/// each on its own line.
		/// </summary>
		private string makeChildEntitiesListForTrace(UinDescriptorTable entities)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			builder = builder.Append("fetch_3(): Child nodes for " + getUniqueName().getUin());
			foreach (string uin in entities.getUinCollection())
			{
				builder = builder.Append("\n");
				builder = builder.Append(uin);
			}

			return builder.ToString();
		}
		
		/// <summary>
		/// Reconciles in this order: snapshot the registry children, merge reported nodes and
		/// links, merge reported reference collections, remove what was not confirmed, then order
		/// the children. The order is nodes first, then links, as the launcher listed them.
		/// </summary>
		private void fetch_3(bool silent)
		{
			if (!isInitialized)
			{
				if (!collecting)
				{
					collecting = true;
					try
					{

					Hashtable existingEntities = new Hashtable();
					Hashtable existingRefCols = new Hashtable();
					Hashtable existingEntitiesUin = new Hashtable();
					ArrayList allChildren = new ArrayList();
					// All keys start with a null value. The lazyCreate methods replace the value
					// for each descriptor they confirm, and the remove methods act only on keys
					// whose value is still null.
					collectExistingChildren(existingEntities, existingRefCols, existingEntitiesUin);

					UinDescriptorTable childEntities = ModelRef.Launcher.GetChildNodes(this, false);
					allChildren.AddRange(childEntities.getUinCollection());
					lazyCreateEntities(childEntities, existingEntities, existingEntitiesUin, silent);
					GlobalLog.Instance.Trace(Log.Level.Info, "Info", "Model", this, "fetch_3() child nodes list (see detail)", makeChildEntitiesListForTrace(childEntities));

					UinDescriptorTable childLinks = ModelRef.Launcher.GetChildLinks(this, false);
					allChildren.AddRange(childLinks.getUinCollection());
					lazyCreateEntities(childLinks, existingEntities, existingEntitiesUin, silent);

					// Nodes and links together decide staleness, so a child reported in either
					// list survives.
					UinDescriptorTable allEntitiesByQuery = new UinDescriptorTable(childEntities, childLinks);

					UinDescriptorTable referenceCollections = ModelRef.Launcher.GetChildReferenceCollections(this, false);

					// Collects reference collections found by uin, even outside this entity, so
					// the removal pass spares them.
					Hashset thisIsNotStaleNoMatterWhat = new Hashset();

					lazyCreateReferenceCollections(referenceCollections, existingRefCols, thisIsNotStaleNoMatterWhat);

					// Removal runs after creation, so an element reused through its uin has
					// already been confirmed and is not deleted.
					removeStaleEntities(existingEntities, allEntitiesByQuery, silent);
					removeStaleReferenceCollections(existingRefCols, referenceCollections, thisIsNotStaleNoMatterWhat, silent);

					RegistryItem.orderChildren(allChildren.GetEnumerator());
					}
					finally
					{
					collecting = false;
					}
				}
				// Set even when a nested call skipped collection, so the outer pass is not
				// repeated.
				isInitialized = true;
			}
		}

		/// <summary>
		/// For each reported uin, every descriptor is checked against this entity's child items. If
		/// one is found, it is confirmed in existingEntities. If not, an element is looked up by
		/// uin: first in this entity's snapshot, then in the whole registry. A live element
		/// parented here is reused; one parented elsewhere has its registry item deleted. If no
		/// descriptor matched and nothing was reused, a new child is created.
		/// </summary>
		private void lazyCreateEntities(UinDescriptorTable entities, Hashtable existingEntities, Hashtable existingEntitiesUin, bool silent)
		{
			IEnumerator desenum = entities.getUinEnumerator();
			while (desenum.MoveNext())
			{
				bool isExisting = false;

				string uin = (string) desenum.Current;
				DescriptorPerformerPair[] descriptors  = entities.getDescriptors((string) uin);

				EntityImpl existingEntity = null;
				for (int i = 0; i < descriptors.Length; i++)
				{
					UniqueNameDescriptor descriptor = descriptors[i].Descriptor;
					// Nested if! I can't really code this without a bigger mess.
					if (RegistryItem.getChildItem(descriptor) == null)
					{
						// existingEntitiesUin is keyed by the first descriptor's uin of each child
						// item.
						existingEntity = existingEntitiesUin[descriptor.getUin()] as EntityImpl;
						if (existingEntity == null)
						{
							IUINRegistryItem existingEntityDescriptor = ModelRef.Registry.Find(descriptor.getUin());
							if (existingEntityDescriptor != null)
							{
								EntityImpl element = existingEntityDescriptor.getModelElement() as EntityImpl;
								if (element != null && !element.isDeleted())
								{
									if (element.getParent() == this)
										existingEntity = element;
									else
										existingEntityDescriptor.Delete();
								}
							}
						}
					}
					else
					{
						isExisting = true;
						existingEntities[descriptor] = descriptor;
					}
				}
				Entity createdEntity;
				if (existingEntity != null)
				{
					// The reused entity takes the reported descriptors and identity properties,
					// has its cache cleared and gets fresh initialization listeners. Its old
					// descriptors are removed from existingEntities, so the stale pass does not
					// delete it.
					UniqueNameDescriptor[] oldDescriptors = existingEntity.RegistryItem.getDescriptors();
					// Ugly type cast.
					((UINRegistryItem)existingEntity.RegistryItem).SetDescriptors(DescriptorPerformerPair.toDescriptorArray(descriptors));
					// Traverse it top down, to get the innermost key in if it is present in more than one descriptor.
					for (int i = descriptors.Length - 1 ; i >= 0 ;  i--)
					{
						UniqueNameDescriptor descriptor = descriptors[i].Descriptor;
						existingEntity.setObjectPropertyValue((string)descriptor.getIdentityObjectKey(),
							descriptor.getIdentityObject());
					}
					existingEntity.ClearPropertyCache();

                    System.Collections.ICollection perfI = ModelRef.Launcher.GetCreateEntityBeforeCommitPerformer(this, (string)existingEntity.getPropertyValue("$registrationClass"), null);
					foreach(IPerformer p in perfI)
						p.Perform(PerformerAction.PERFORMER_ADD_INITIALIZATION_LISTENERS, new object[2]{existingEntity,null});
					// remove the ones that are still present from the list of existing entities.
					for (int i = 0; i < oldDescriptors.Length; i++)
					{
						// Hashtable.Remove ignores keys that are absent.
						existingEntities.Remove(oldDescriptors[i]);
					}

					if (!silent)
						ModelRef.TransactionHelper.EntitySynchroModified(existingEntity);
				}
				
				// One descriptor already registered here is enough to skip creation, even if other
				// descriptors of the same uin are not.
				if (!isExisting && existingEntity == null)
				{
					createdEntity = silentCreateChildEntity(descriptors);
					ModelRef.TransactionHelper.EntityAdded(createdEntity, !silent, !silent);
				}
			}
		}
		/// <summary>
		/// Registers without an anchor and passes listeners only the new entity, without a
		/// template. It runs PostFetchEntity but reports nothing itself; callers report
		/// EntityAdded. Returns null when the registry refuses.
		/// </summary>
		public Entity silentCreateChildEntity(DescriptorPerformerPair[] descriptorPerformer)
		{
			Entity createdEntity = null;
			UniqueNameDescriptor[] descriptors = DescriptorPerformerPair.toDescriptorArray(descriptorPerformer);
			IUINRegistryItem register = ModelRef.Registry.Create(RegistryItem, descriptors, null, null, false);
			if (register != null)
			{
				createdEntity = new EntityImpl(register, ModelRef);
				for (int i = 0; i < descriptorPerformer.Length; i++)
					descriptorPerformer[i].Performer.Perform(PerformerAction.PERFORMER_ADD_INITIALIZATION_LISTENERS , new object[1]{createdEntity});
				ModelRef.Launcher.PostFetchEntity(this, createdEntity, null);
				// the link might have been already created at this point!
				if (LinkHelper.IsLink(createdEntity))
					ModelRef.LinkBooster.AddLink(createdEntity);
			}

			return createdEntity;
		}

		/// <summary>
		/// If any descriptor is already a child item here, that item's element is returned and
		/// nothing new is created. Otherwise the collection is registered, given an AutoSource and
		/// initialized.
		/// </summary>
		private ReferenceCollection silentCreateReferenceCollection(DescriptorPerformerPair[] descriptorPerfs)
		{
			ReferenceCollectionImpl referenceCollection = null;

			if(descriptorPerfs == null || descriptorPerfs.Length == 0)
				return null;
			IUINRegistryItem regItem = null;
			for(int i = 0; regItem == null && i < descriptorPerfs.Length; i++)
				regItem = RegistryItem.getChildItem(descriptorPerfs[i].Descriptor);

			if (regItem == null)
			{
				regItem = ModelRef.Registry.Create(RegistryItem, DescriptorPerformerPair.toDescriptorArray(descriptorPerfs), null, null, false);
				if (regItem == null)
				{
					return null;
				}

				referenceCollection = new ReferenceCollectionImpl(regItem, ModelRef);
				int autosourceId = -1;
				// The loop stops at the first id other than -1. Example: ids -1, 9, 4 stop at 9.
				// If element 9 is not an EntityImpl, AutoSource stays unset and id 4 is never
				// tried.
				for(int i = 0; i < descriptorPerfs.Length && autosourceId == -1; i++)
				{
					autosourceId = descriptorPerfs[i].Descriptor.getAutoSourceId();
					if(autosourceId != -1)
					{
						EntityImpl source = ModelRef.findElement(autosourceId) as EntityImpl;
						if(source != null)
							referenceCollection.AutoSource = source;
					}
				}
				for(int i = 0; i < descriptorPerfs.Length; i++)
					descriptorPerfs[i].Performer.Perform(PerformerAction.PERFORMER_ADD_INITIALIZATION_LISTENERS , new object[1]{referenceCollection});
				ModelRef.Launcher.PostCreateReferenceCollection(this, referenceCollection, null);
			}
			else
			{
				referenceCollection = (ReferenceCollectionImpl) regItem.getModelElement();
			}
			return referenceCollection;
		}


		/// <summary>
		/// A descriptor known here or anywhere in the registry marks the collection as existing:
		/// its key is confirmed and its element added to the not-stale set. A collection whose
		/// parent is deleted is moved under this entity. Only a uin with no known descriptor is
		/// created.
		/// </summary>
		private void lazyCreateReferenceCollections(UinDescriptorTable referenceCollections, Hashtable existingRefCols, Hashset thisIsNotStaleNoMatterWhat)
		{
			IEnumerator desenum = referenceCollections.getUinEnumerator();
			while (desenum.MoveNext())
			{
				string uin = (string) desenum.Current;

				DescriptorPerformerPair[] descriptors = referenceCollections.getDescriptors(uin);
				bool newbie = true;
				for (int i = 0; i < descriptors.Length; i++)
				{
					UniqueNameDescriptor descriptor = descriptors[i].Descriptor;
					if (RegistryItem.getChildItem(descriptor) != null || ModelRef.Registry.Find(descriptor.getUin()) != null)
					{
						IUINRegistryItem regColItem = ModelRef.Registry.Find(descriptor.getUin());
						Element refCol = regColItem.getModelElement();
						if (refCol == null || !refCol.isDeleted())
						{
							if (existingRefCols != null)
							{
								existingRefCols[descriptor] = descriptor;
								newbie = false;
								thisIsNotStaleNoMatterWhat.Add(refCol);
							}
							// One still under a deleted entity (a unit's package deleted and made again in one step, as
							// the Undo of Rename namespace... does) moves under the entity whose child reference
							// collections list it (048 ChildRefCollectionsPerformer): this one.
							if (refCol != null && refCol.getParent() != null && refCol.getParent().isDeleted())
							{
								regColItem.getParent().RemoveChildItem(regColItem);
								RegistryItem.AddChildItem(regColItem);
								ModelRef.TransactionHelper.EntityMovedInternally((Entity)refCol);
							}
						}
					}
				}
				if (newbie)
				{
					silentCreateReferenceCollection(descriptors);
				}
			}
		}

		/// <summary>
		/// Builds the fetch snapshot. Hashtable.Add throws ArgumentException on a duplicate key, so
		/// two child items must not share a descriptor.
		/// </summary>
		private void collectExistingChildren(Hashtable existingEntities, Hashtable existingRefCols, Hashtable existingEntitiesUin)
		{
			IEnumerator enm = RegistryItem.ChildrenEnumerator;
			while(enm.MoveNext())
			{
				UINRegistryItem item = (UINRegistryItem) enm.Current;
				UniqueNameDescriptor[] descriptors = item.getDescriptors();
				if (item.getModelElement() is ReferenceCollection)
				{
					for (int i = 0; i < descriptors.Length; i++)
					{
						existingRefCols.Add(descriptors[i], null);
					}
				}
				else
				{
					for (int i = 0; i < descriptors.Length; i++)
					{
						existingEntities.Add(descriptors[i], null);
					}
				}
				// put in the uin (not each descriptors uin, but that of the model element (for the dummy)
				existingEntitiesUin[descriptors[0].getUin()] = item.getModelElement();
			}
		}

		/// <summary>
		/// Example: children A with d1 and B with d2, where the launcher reports only d1. d1's
		/// value was set during the merge and d2's stayed null, so B is marked deleted.
		/// EntityDeleted is reported unless silent.
		/// </summary>
		private void removeStaleEntities (Hashtable existingEntities, UinDescriptorTable allEntitiesByQuery, bool silent)
		{
			IDictionaryEnumerator enm = existingEntities.GetEnumerator();
			while(enm.MoveNext())
			{
				UniqueNameDescriptor descriptor = enm.Key as UniqueNameDescriptor;
				if (enm.Value == null)
				{
					
					IUINRegistryItem registryRemove = RegistryItem.getChildItem(descriptor);
					if (registryRemove != null)
					{
						if (allEntitiesByQuery == null || !allEntitiesByQuery.containsDescriptor(descriptor))
						{
							EntityImpl element = registryRemove.getModelElement() as EntityImpl;
							if (element != null)
							{
								element.MarkAsDeleted();
								if (!silent)
									ModelRef.TransactionHelper.EntityDeleted(element);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Same rule as removeStaleEntities, except that collections in thisIsNotStaleNoMatterWhat
		/// are kept even when unreported.
		/// </summary>
		private void removeStaleReferenceCollections (Hashtable existingRefCols, UinDescriptorTable referenceCollections,
			Hashset thisIsNotStaleNoMatterWhat, bool silent)
		{
			IDictionaryEnumerator enm = existingRefCols.GetEnumerator();
			while(enm.MoveNext())
			{
				UniqueNameDescriptor descriptor = enm.Key as UniqueNameDescriptor;
				if (enm.Value == null)
				{
					IUINRegistryItem registryRemove = RegistryItem.getChildItem(descriptor);
					if (registryRemove != null)
					{
						if (referenceCollections == null || !referenceCollections.containsDescriptor(descriptor))
						{
							ReferenceCollectionImpl element = registryRemove.getModelElement() as ReferenceCollectionImpl;
							if (element != null && !thisIsNotStaleNoMatterWhat.Contains(element))
							{
								element.MarkAsDeleted();
								if (!silent)
									ModelRef.TransactionHelper.ReferenceCollectionDeleted(element);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Changes this element's registry id and rewires everything keyed by it. The old id is
		/// read first because every cached reference collection needs both ids. Example: for 10 to
		/// 25, each collection gets FixUpOriginIdReset(10, 25). The registry is then rehashed, and
		/// before-commit initialization listeners run again with arguments this and true.
		/// </summary>
		internal void SetId (int id)
		{
			int oldid = Id;

			((UINRegistryItem)RegistryItem).SetId(id);

			foreach(ReferenceCollectionImpl rcoll in this.ModelRef.GetCachedReferenceCollections())
			{
				rcoll.FixUpOriginIdReset(oldid, id);
			}
			((UINRegistry)ModelRef.Registry).Rehash(this.RegistryItem, false);

			// Hack because we don't know if we are a refcol yet when constructing.
			if (this is ReferenceCollection)
			{
				// Reference collections take a single performer; entities take a collection of
				// performers.
				IPerformer performer = (IPerformer)ModelRef.Launcher.GetCreateReferenceCollectionBeforeCommitPerformer(getParent(), (string)getPropertyValue("$registrationClass"), null);
				performer.Perform(PerformerAction.PERFORMER_ADD_INITIALIZATION_LISTENERS, new object[2]{this, true});
			}
			else
			{
				System.Collections.ICollection performers = (System.Collections.ICollection)ModelRef.Launcher.GetCreateEntityBeforeCommitPerformer(getParent(), (string)getPropertyValue("$registrationClass"), null);
				foreach(IPerformer p in performers)
				p.Perform(PerformerAction.PERFORMER_ADD_INITIALIZATION_LISTENERS, new object[2]{this, true});

			}
		}
	} // class 
} // namespace 
