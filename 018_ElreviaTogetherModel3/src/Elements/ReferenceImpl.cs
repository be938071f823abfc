/*
 * Represents one reference: a node inside a reference collection that stands for a single entity,
 * identified by its origin ID. Entity lookups go through ModelRef.findElement, while participants,
 * property values, creation checks and deletion go to ModelRef.Launcher. Child enumeration and
 * updates are handed to the owning ReferenceCollectionImpl. Child references are built lazily
 * inside a transaction on the first call to references() or propertyReferences(). Deletion runs in
 * a transaction: the launcher delete, then explicit deletion of nested links and property
 * references, then marking the whole subtree deleted. A reference's cut state is always its
 * entity's cut state.
 */
namespace Elrevia.Together.Model3.Elements {
    using System;
    
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Model.Enums;
    using Elrevia.Together.OpenAPI3.Model.Utils;
    using Elrevia.Together.InternalAPI.Diagnostics;
    using Elrevia.Together.Model3.Uniquename;

    /// <summary>
    /// Each reference points to exactly one Entity, but the same Entity may
    /// have several References, e.g. on several diagrams or properties.
    /// </summary>
    /// <remarks>
    /// <seealso href="IModelElementsFactory.createRegularReference"/>, 
    /// <seealso href="Reference"/>,
    /// </remarks>
    internal class ReferenceImpl : ElementImpl, Reference, Link
    {
        //______________________________ class variables ________________________________

        private bool myInitializedR;

        /// <summary>
        /// ID of the entity this reference stands for. getEntity and initializeR resolve it through
        /// ModelRef.findElement, and ToString prints it.
        /// </summary>
        private int myOriginId;

        /// <summary>
        /// Built on the first getUniqueName call and reused after that.
        /// </summary>
        private ReferenceUniqueNameWrapper myUinWrapper;

        /// <summary>
        /// May start out null. The RefCollection getter then finds it among the ancestors and
        /// caches it.
        /// </summary>
        private ReferenceCollectionImpl myRefCollection;

        //______________________________ constructor ____________________________________

        public ReferenceImpl(IUINRegistryItem registryItem, IModelEx objModel, int nOriginId, ReferenceCollectionImpl refColl) : base(registryItem, objModel)
        {
            myOriginId = nOriginId;
            myRefCollection = refColl;

            // Property references start out initialized, so initializeR never runs DoUpdate for
            // them. The test is the same descriptor-kind check that IsPropertyReference uses.
            if (registryItem.getDescriptors()[0].getElementKind() == "property-reference")
            {
                myInitializedR = true;
            }
        }

        /// <summary>
        /// Passes no registry item to the base, leaves the origin ID at 0 and leaves the collection
        /// unset, so RefCollection has to find it through the parent chain.
        /// </summary>
        protected ReferenceImpl(IModelEx objModel) : base(null, objModel)
        {
        }

        protected override int InitialPropertyCacheSize {
            get {
                return 4;
            }
        }

        //______________________________ Object methods __________________________________

        public override string ToString()
        {
            string result = base.ToString();
            // With an origin ID of 42, this appends "origin=42; " to the base text.
            result += "origin=" + myOriginId.ToString() + "; ";
            return result;
        }

        //______________________________ implements IPropertized __________________________

        public override MetaInfo getMetaInfo()
        {
            // A reference has no meta info of its own and reports that of the entity it stands
            // for.
            return getEntity().getMetaInfo();
        }

        public override UniqueName getUniqueName()
        {
            if (myUinWrapper == null)
            {
                myUinWrapper = new ReferenceUniqueNameWrapper(this);
            }
            return myUinWrapper;
        }
        //______________________________ implements Reference ____________________________

        public Element Source
        {
            get
            {
                Element result = null;
                // The launcher returns the source as an element ID string. A null ID gives a null
                // Source; otherwise the ID is resolved through findElement.
                String id = ModelRef.Launcher.GetSource(this);
                if (id != null)
                {
                    result = ModelRef.findElement(id);
                }
                return result;
            }
        }

        public Element Destination
        {
            get
            {
                Element result = null;
                // Same lookup as Source, but for the destination end.
                String id = ModelRef.Launcher.GetDestination(this);
                if (id != null)
                {
                    result = ModelRef.findElement(id);
                }
                return result;
            }
        }

        /// <summary>
        /// Checks whether the referenced <CODE>Entity</CODE> accepts the given participants.
        /// </summary>
        /// <param name="source"> It indicates the new source </param>
        /// <param name="dest"> It indicates the new destination </param>
        public bool canSetParticipants(Entity source, Entity dest)
        {
            // Both participant calls act on the referenced entity, so the change is made to the
            // entity and not to this reference.
            return getEntity().canSetParticipants(source, dest);
        }

        public bool setParticipants(Entity source, Entity dest)
        {
            return getEntity().setParticipants(source, dest);
        }

        internal void updateParticipants()
        {
            // Asks the owning collection to recompute this link reference's participants.
            RefCollection.updateLinkReferenceParticipants(this);
        }

        internal bool setReferenceParticipants(Reference sourceRef, Reference destRef)
        {
            // Sets participants in terms of other references rather than entities, through the
            // launcher.
            return ModelRef.Launcher.SetReferenceParticipants(this, sourceRef, destRef);
        }

        //______________________________ utilities _______________________________________

        public override String getPropertyValue(String propertyName)
        {
            string result = null;

            // Core properties are answered locally by CorePropertySupport. Every other name is
            // looked up through the launcher.
            if (CorePropertySupport.IsCoreProperty(propertyName))
            {
                result = CorePropertySupport.GetPropertyValue(propertyName, this);
            }
            else
            {
                result = ModelRef.Launcher.GetPropertyValue(this, propertyName);
            }
            return result;
        }

        public bool IsInitialized
        {
            get
            {
                // Becomes true when initializeR finishes, or already at construction for property
                // references.
                return myInitializedR;
            }
        }

        public bool IsPropertyReference
        {
            get
            {
                return (RegistryItem.getDescriptors()[0].getElementKind() == "property-reference");
            }
        }

        internal ReferenceCollectionImpl RefCollection
        {
            get
            {
                // Resolved lazily: starting at the direct parent, the first ancestor that is a
                // ReferenceCollection is cached. If none is found the field stays null and the
                // search runs again on the next access.
                if (myRefCollection == null)
                {
                    ElementImpl elemImpl;
                    for (elemImpl = ParentElement; elemImpl != null; elemImpl = elemImpl.ParentElement)
                    {
                        if (elemImpl is ReferenceCollection)
                        {
                            myRefCollection = elemImpl as ReferenceCollectionImpl;
                            break;
                        }
                    }
                }
                return myRefCollection;
            }
            set
            {
                myRefCollection = value;
            }
        }

        public Entity getEntity()
        {
            // Returns null when no element has the origin ID, or when that element is not an
            // Entity.
            Entity target = ModelRef.findElement(myOriginId) as Entity;
            return target;
        }

        /// <summary>
        /// Returns the parent of the reference, or null if it has none
        /// </summary>
        /// <returns>the parrent of the reference</returns>
        public Reference getParentReference()
        {
            Reference parentReference = null;
            // The parent comes from the registry-item tree, not from the ParentElement chain that
            // RefCollection walks.
            IUINRegistryItem parentItem = RegistryItem.getParent();
            if (parentItem != null)
            {
                parentReference = parentItem.getModelElement() as Reference;
            }
            return parentReference;
        }

        /// <summary>
        /// Get the RefernceCollection associated with the reference
        /// </summary>
        /// <returns>the ReferendceCollection where the reference is stored</returns>
        public ReferenceCollection getReferenceCollection()
        {
            return RefCollection;
        }

        public bool canAddReference(Entity entity, Reference template)
        {
            // The launcher decides whether the entity may be added under this reference in its
            // collection.
            return ModelRef.Launcher.CanCreateReference(entity, this, RefCollection, template);
        }

        public Reference addReference(Entity element, Reference template)
        {
            // The collection creates the new reference with this reference as its parent.
            return RefCollection.createReference(element, this, template);
        }

        public ReferenceEnumeration references()
        {
            // Child references are built first if needed. The collection's entity-reference filter
            // then keeps only that kind of child.
            initializeR();
            return RefCollection.getChildReferences(this, true, RefCollection.AcceptEntityReferences);
        }

        /// <summary>
        /// Runs at most until it succeeds once. It looks up the origin entity, calls childEntities
        /// on it, then runs DoUpdate in a transaction. If the entity cannot be found nothing
        /// happens, and the flag stays false so the next call tries again.
        /// </summary>
        void initializeR()
        {
            if (!IsInitialized)
            {
                Entity entityElement = (Entity)ModelRef.findElement(OriginId);
                if (entityElement != null)
                {
                    entityElement.childEntities();
                    try
                    {
                        ModelRef.BeginTransaction();
                        this.DoUpdate();
                    }
                    finally
                    {
                        // Commit and the flag both sit in finally, so even when DoUpdate throws
                        // the transaction is committed and the reference counts as initialized; a
                        // later call will not retry.
                        ModelRef.CommitTransaction();
                        myInitializedR = true;
                    }
                }
            }
        }

        internal void updatePropertyReferences()
        {
            RefCollection.updatePropertyReferences(this);
        }

        public ReferenceEnumeration propertyReferences()
        {
            initializeR();
            // Same as references(), but filtered to property references.
            return RefCollection.getChildReferences(this, true, RefCollection.AcceptPropertyReferences);
        }

        internal ReferenceEnumeration cachedReferences()
        {
            // No lazy initialization and no filter, and deleted children are included.
            return RefCollection.getChildReferences(this, true, null);
        }

        internal ReferenceEnumeration cachedReferences(bool returnDeleted)
        {
            return RefCollection.getChildReferences(this, returnDeleted, null);
        }

        public int OriginId
        {
            get { return myOriginId; }
            set { myOriginId = value; }
        }

        protected override bool DoCanDelete()
        {
            return true;
        }

        /// <summary>
        /// Marks this reference, then each cached child recursively, deleted ones included, and
        /// finally tells the collection that this reference was deleted.
        /// </summary>
        internal override void MarkAsDeleted()
        {
            base.MarkAsDeleted();
            ReferenceEnumeration refEnum = cachedReferences();
            while (refEnum.hasMoreElements())
            {
                ReferenceImpl reference = (ReferenceImpl)refEnum.next();
                reference.MarkAsDeleted();
            }
            RefCollection.ReferenceDeleted(this); // Not to forget...
        }

        /// <summary>
        /// Returns true if the launcher deleted the reference. Otherwise it returns whether the
        /// reference was already deleted before the call. Any exception rolls the transaction back,
        /// is logged and gives that earlier state.
        /// </summary>
        protected override bool DoDelete()
        {
            bool result = this.isDeleted();
            bool modelDelete = false;

            try
            {
                // If no transaction can be started, the method returns false at once without
                // committing or rolling back.
                if (!ModelRef.BeginTransaction())
                {
                    return false;
                }
                modelDelete = ModelRef.Launcher.DeleteReference(this, RefCollection);
                if (modelDelete)
                {
                    // Nested links and property references are deleted first, while the subtree is
                    // still unmarked. Only then is the subtree marked deleted and the transaction
                    // helper told.
                    deleteChildrenExplicitly();
                    MarkAsDeleted();
                    ModelRef.TransactionHelper.ReferenceDeleted(this, RefCollection);
                }
                ModelRef.CommitTransaction();
            }
            catch (Exception e)
            {
                ModelRef.RollbackTransaction();
                GlobalLog.Instance.TraceException("Model", this, e);
            }
            return (modelDelete ? true : result);
        }

        /// <summary>
        /// Walks the cached children. A link or property reference is deleted through delete(). Any
        /// other child is left in place, and the walk goes down into it to reach links and property
        /// references nested deeper.
        /// </summary>
        void deleteChildrenExplicitly()
        {
            ReferenceEnumeration refEnum = cachedReferences();
            while (refEnum.hasMoreElements())
            {
                ReferenceImpl reference = (ReferenceImpl)refEnum.next();
                if (LinkHelper.IsLink(reference) || reference.IsPropertyReference)
                {
                    reference.delete();
                }
                else
                {
                    reference.deleteChildrenExplicitly();
                }
            }
        }

        protected override void DoUpdate()
        {
            // Child references must be set up in the collection before the reference itself is
            // updated.
            RefCollection.initializeChildReferences(this);
            RefCollection.updateReference(this);
        }

        internal override bool DoIsCut()
        {
            bool result = false;
            // The result is false when the entity is missing or not an ElementImpl.
            ElementImpl impl = getEntity() as ElementImpl;
            if (impl != null)
            {
                result = impl.IsCut();
            }
            return result;
        }

        internal override void SetIsCut(bool blnOnOff)
        {
            // avoid recursion -- reference should be marked cut from outside
            EntityImpl entity = getEntity() as EntityImpl;
            // A deleted or missing entity is left untouched.
            if (entity != null && !entity.isDeleted())
            {
                entity.SetIsCut(blnOnOff);
            }
        }

        /// <summary>
        /// Points every descendant at the new collection, recursing depth-first. This reference's
        /// own RefCollection is not changed here.
        /// </summary>
        internal void ResetRefCollection(ReferenceCollectionImpl newRefColl)
        {
            ReferenceEnumeration refEnum = cachedReferences();
            while (refEnum.hasMoreElements())
            {
                ReferenceImpl reference = (ReferenceImpl)refEnum.next();
                reference.RefCollection = newRefColl;
                reference.ResetRefCollection(newRefColl);
            }
        }

        /// <summary>
        /// Exposes a unique name whose domain, name, ID, UIN and identity objects come from the
        /// reference's registry item. Only the metaclass comes from the referenced entity.
        /// </summary>
        private class ReferenceUniqueNameWrapper : UniqueName
        {
            private ReferenceImpl myRef;

            public ReferenceUniqueNameWrapper(ReferenceImpl reff)
            {
                myRef = reff;
            }

            public String getDomain()
            {
                return myRef.RegistryItem.getDomain();
            }

            public String getMetaclass()
            {
                // The metaclass is the entity's, so it matches the getMetaInfo delegation.
                return myRef.getEntity().getUniqueName().getMetaclass();
            }

            public String getName()
            {
                return myRef.RegistryItem.getName();
            }

            public int getID()
            {
                return myRef.RegistryItem.getID();
            }

            public String getUin()
            {
                return myRef.RegistryItem.getUin();
            }

            public Object getIdentityObject(String key)
            {
                return myRef.RegistryItem.getIdentityObject(key);
            }
        }
    }
}
