using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Diagnostics;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
    /// <summary>
    /// A node or link stored in a diagram or package file. It has optional source and destination
    /// uids and a position among its parent's children.
    /// </summary>
    internal class DSDiagramElement : DSBaseElement, IDSDiagramElement
    {
        private string mySource;
        private string myDestination;
        private string myReferencedEntityType;
        private string myReferencedPropertyName;
        private FileStorage myOwnerStorage;

        /**
         * Create an element.
         *
         * @param parent      owner - be it a package or diagram
         * @param uid         unique id
         * @param originUid   from which uid was this copied
         * @param isLink      is it link or node
         * @param isReference is it reference or real node/link
         */
        internal DSDiagramElement(IDSElement parent, string uid, string originUid, bool isLink, bool isReference)
            : base(parent, uid, -1, originUid, isLink, isReference)
        {
            // When the parent is not itself a storage, a reference belongs to the enclosing
            // diagram and a real element to the enclosing package.
            if (parent is IDSStorage)
            {
                myOwnerStorage = (FileStorage)parent;
            }
            else
            {
                myOwnerStorage = isReference ? (FileStorage)DSUtils.getDiagram(parent) : (FileStorage)DSUtils.getPackage(parent);
            }
            setParent((DSBaseElement)parent);

            mySource = null;
            myDestination = null;
        }

        /**
         * Get the storage which actually holds this element
         * in the xml file.
         */
        public IDSStorage Storage
        {
            get
            {
                // The owner storage is resolved lazily again if it was never set or was set to
                // null.
                if (myOwnerStorage == null)
                {
                    if (Parent is IDSStorage)
                    {
                        myOwnerStorage = (FileStorage)Parent;
                    }
                    else
                    {
                        myOwnerStorage = IsReference ? (FileStorage)DSUtils.getDiagram(Parent) : (FileStorage)DSUtils.getPackage(Parent);
                    }
                }
                return myOwnerStorage;
            }
            set => myOwnerStorage = (FileStorage)value;
        }

        /**
         * Get the source of this element.
         */
        public string getSource()
        {
            return mySource;
        }

        /**
         * Set the source of this element.
         */
        public void setSource(string uid)
        {
            // Changes are tracked only for real elements with a different value. A top-level
            // element also marks its storage as changed.
            if (!IsReference && !Equals(mySource, uid))
            {
                DSModelImpl.Instance.registerChanged(this, false);
                if (Parent == null)
                {
                    DSModelImpl.Instance.registerChanged(Storage, false);
                }
            }

            mySource = uid;
        }

        /**
         * Get the destination of this element.
         */
        public string getDestination()
        {
            return myDestination;
        }

        /**
         * Set the destination of this element.
         */
        public void setDestination(string uid)
        {
            if (!IsReference && !Equals(myDestination, uid))
            {
                DSModelImpl.Instance.registerChanged(this, false);
                if (Parent == null)
                {
                    DSModelImpl.Instance.registerChanged(Storage, false);
                }
            }

            myDestination = uid;
        }

        /**
         * Set the referenced entity type (used for references)
         */
        internal void setReferencedEntityType(string type)
        {
            myReferencedEntityType = type;
        }

        /**
         * Get the refreneced entity type (used for references)
         */
        public string getReferencedEntityType()
        {
            return myReferencedEntityType;
        }


        /**
         * Set a property value.
         */
        public override void setProperty(string sName, string sValue)
        {
            switch (sName)
            {
                // "referenced_property" is held in a field and never passed on to the base
                // property store.
                case "referenced_property": myReferencedPropertyName = sValue; break;
                default:
                    // do the base business
                    base.setProperty(sName, sValue);
                    break;
            }
        }

        /**
         * Get a property value.
         */
        public override string getProperty(string sName)
        {
            switch (sName)
            {
                case "referenced_property":
                    return myReferencedPropertyName;
                default:
                    return base.getProperty(sName);
            }
        }

        /**
         * Accept a visitor.
         */
        public override object accept(IDSVisitor visitor)
        {
            return visitor.visitDiagramElement(this);
        }

        #region Operations related to element synchronization

        /**
          * Delete this element
          *
          * @return true/false - successful?
          */
        protected override bool DoDelete()
        {
            bool setSuccessFlag = false;

            // References can always be deleted. Real elements are deleted only when deleting is
            // enabled.
            if (IsReference || !DSModelImpl.Instance.DeleteDisabled)
            {
                if (Parent != null)
                {
                    // The element detaches from its parent first, then deletes its children.
                    ParentImpl.RemoveChild(this);
                }

                /////////////////////////////////////////////////
                // First remove myself then my children
                ArrayList copyList = new ArrayList(Children);
                foreach (IDSDiagramElement element in copyList)
                {
                    element.Delete();
                }
                Children.Clear();

                setParent(null);

                // A reference is dropped from the reference cache by origin and uid. A real
                // element releases its uid instead.
                if (IsReference)
                {
                    // The unique id is safe so we have to remove it.
                    CacheManager.ReferenceCache.remove(OriginUid, Uid);
                }
                if (!IsReference)
                {
                    CacheManager.Uin2fileCache.releaseUid(Uid);
                }

                setSuccessFlag = true;
            }

            return setSuccessFlag;
        }
        #endregion

        #region Operations related to synchronising

        /**
           * Add a child in a ahnge handler receiving mode
           *
           * @child the child to add
           * @anchor where to add it
           * @before the positioning, if anchor is not null, this specifies
           *         whether before or after the ankor. If the anchor is null this
           *         is used to add at the head or tail
           */
        public override void AddChild(DSBaseElement childNode, IDSElement anchor, bool before)
        {
            // -1 means append. An anchor not found in Children also appends.
            int insertIndex = (anchor == null) ? -1 : Children.IndexOf(anchor);

            if (anchor == null)
            {
                // With no anchor, before inserts at the head and otherwise appends at the tail.
                if (before) insertIndex = 0;
                else insertIndex = -1;
            }
            else
            {
                if (insertIndex > -1 && !before)
                {
                    insertIndex++;

                    // Inserting after the last child is treated as an append. For example, with 3
                    // children and the anchor at 2, the index becomes 3, so the child is added at
                    // the end.
                    if (insertIndex >= Children.Count)
                        insertIndex = -1;
                }
            }

            if (insertIndex == -1)
            {
                Children.Add(childNode);
            }
            else
            {
                Children.Insert(insertIndex, childNode);
            }

            childNode.setParent(this);

        }

        public override void RemoveChild(DSBaseElement childNode)
        {
            Children.Remove(childNode);
            childNode.setParent(null);
        }
        #endregion
    }
}
