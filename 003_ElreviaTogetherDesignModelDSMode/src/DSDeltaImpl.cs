/*
 * Records which design-model elements were created, changed or deleted since the last reset, and
 * reports the files those changes touch to the file registry's change list. Each register method
 * first updates three element tables, each keyed by element and holding its encoded UIN. A create
 * followed by a delete cancels out, and a delete followed by a create becomes a change. It then
 * registers the element's file as new, modified or deleted and marks the owning file storage
 * dirty. Two independent flags let callers suspend table updates (freeze) or file registration
 * from registerChanged (freezeFile), and mangleReferences later rewrites stored reference UINs
 * once their origins can be resolved.
 */
using System;
using System.Collections;
using Elrevia.Together.InternalAPI.Util.Persistence;

namespace Elrevia.Together.DesignModel.DSModel.Impl {

    internal class DSDeltaImpl : IDSDelta {

        /// <summary>
        /// Each key is the element itself and each value is the string getEncodedUin produced at
        /// registration, so the getters below yield encoded UINs, not elements.
        /// </summary>
        private Hashtable myCreatedElements = new Hashtable();
        private Hashtable myChangedElements = new Hashtable();
        private Hashtable myDeletedElements = new Hashtable();
        /// <summary>
        /// While set, the three register methods leave the element tables untouched but still
        /// register files and mark storages dirty.
        /// </summary>
        private bool myFrozenFlag = false;
        /// <summary>
        /// Consulted only by registerChanged, where it skips registering the element's file as
        /// modified; registerDeleted uses its ignoreFile argument instead.
        /// </summary>
        private bool myFileFrozenFlag = false;

        internal DSDeltaImpl() {
        }

        /// <summary>
        /// Returns the hashtable's value collection, so callers enumerate encoded UIN strings in no
        /// guaranteed order.
        /// </summary>
        public System.Collections.IEnumerable getCreatedElements() {
            return myCreatedElements.Values;
        }

        public System.Collections.IEnumerable getChangedElements() {
            return myChangedElements.Values;
        }

        public System.Collections.IEnumerable getDeletedElements() {
            return myDeletedElements.Values;
        }

        /// <summary>
        /// Empties all three tables and drops both freeze flags to start a fresh delta; the file
        /// registry's change list is not touched here.
        /// </summary>
        internal void reset() {
            myCreatedElements.Clear();
            myChangedElements.Clear();
            myDeletedElements.Clear();
            myFrozenFlag = false;
            myFileFrozenFlag = false;
        }

        internal void freeze() {
            myFrozenFlag = true;
        }

        internal void unfreeze() {
            myFrozenFlag = false;
        }

        internal bool isFrozen() {
            return myFrozenFlag;
        }

        internal void freezeFile() {
            myFileFrozenFlag = true;
        }

        internal void unfreezeFile() {
            myFileFrozenFlag = false;
        }

        internal bool isFileFrozen() {
            return myFileFrozenFlag;
        }

        public void registerCreated(IDSElement dsElement) {

            if (!isFrozen()) {
                string encodedUin = getEncodedUin(dsElement);
                // Deleted and then created again within one delta means the element existed
                // before, so it ends up only in the changed table.
                if (myDeletedElements.Contains(dsElement)) {
                    myDeletedElements.Remove(dsElement);
                    myChangedElements[dsElement] = encodedUin;
                } else {
                    // A fresh creation supersedes any earlier change entry, so the element is
                    // reported once, as created.
                    myChangedElements.Remove(dsElement);
                    myCreatedElements[dsElement] = encodedUin;
                }
            }

            // File registration and dirty marking happen even while frozen; freezing suppresses
            // only the element tables. A storage made while frozen is read from its file (a diagram
            // loaded, also in a command: Rename namespace... reads every package's diagrams), so its
            // file is registered modified, not new for the command's undo to delete.
            Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileProxy file = DSModelImpl.Instance.getFileProxy(dsElement);

            // Only a storage created while not frozen counts as a new file; a diagram also gets
            // its config file, derived from its cached full path, registered as new, which is
            // skipped while that path is still null.
            if(dsElement is IDSStorage && !isFrozen())
            {
                Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileChanges().registerNewFile(file);
                
                if(dsElement is DSDiagram)
                {
                    //create config file for diagram
                    String fullPath = ((DSDiagram)dsElement).CachedFullPath;
                    if(fullPath != null)
                    {
                        String configFile = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetConfigFileForDiagramFile(fullPath);
                        Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileProxy configFileProxy = Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileProxy(configFile);
                        Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileChanges().registerNewFile(configFileProxy);
                    }
                }
                
            }
            else
            {
                // Non-storage elements, and storages created while frozen, only mark the file that
                // holds them as modified.
                Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileChanges().registerModifiedFile(file);
            }

            FileStorage fileStorage = (FileStorage) DSUtils.getStorage(dsElement);
            // The containing storage becomes dirty, but a storage that is itself the created
            // element is excluded, so a new storage is not dirtied by its own creation.
            if (fileStorage != null && fileStorage != dsElement)
                fileStorage.setDirty(true, false);


        }

        public void registerChanged(IDSElement dsElement, bool onlyFile) {
            // The tables are skipped when frozen, when the element is already in the created or
            // deleted table (those entries already cover the change), or when the caller asked for
            // file bookkeeping only.
            if (!isFrozen() && !myCreatedElements.Contains(dsElement) && !myDeletedElements.Contains(dsElement) && !onlyFile) {
                String encodedUin = getEncodedUin(dsElement);

                // A parentless link in undo mode is put into both the created and deleted tables
                // instead of the changed table.
                if (dsElement.IsLink
                    && ((IDSDiagramElement)dsElement).Parent == null
                    && Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.isUndoMode()) /* undo after delete model element */
                {
                    myCreatedElements[dsElement] = encodedUin;
                    myDeletedElements[dsElement] = encodedUin;
                } else {
                    myChangedElements[dsElement] = encodedUin;
                }
            }

            // This is governed by the file freeze flag, not the element freeze flag, so element
            // tracking and file registration can be suspended separately.
            if (!isFileFrozen()) {
                Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileProxy file = DSModelImpl.Instance.getFileProxy(dsElement);
                
                
                if (dsElement as IDSDiagram != null) {
                    Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileChanges().registerModifiedFile(file);
                } else {
                    Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileChanges().registerModifiedFile(file);
                }
                
            }
                
            FileStorage fileStorage = (FileStorage) DSUtils.getStorage(dsElement);
            // Unlike registerCreated, the storage is marked dirty even when it is the element
            // itself.
            if (fileStorage!=null)
                 
                           fileStorage.setDirty(true, false);            
        }

        public void registerDeleted(IDSElement dsElement, bool ignoreFile) {

            // Any pending change entry is dropped first; an element created in this same delta
            // simply vanishes, so registerCreated then registerDeleted leaves it in no table,
            // while any other element is recorded as deleted.
            if (!isFrozen()) {
                string encodedUin = getEncodedUin(dsElement);
                myChangedElements.Remove(dsElement);
                if (myCreatedElements.Contains(dsElement)) {
                    myCreatedElements.Remove(dsElement);
                } else {
                    myDeletedElements[dsElement] = encodedUin;
                }
            }

            // A diagram's own file and its config file are registered as deleted, while deleting
            // any other element only modifies the file that contains it.
            if (!ignoreFile) {
                Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileProxy file = DSModelImpl.Instance.getFileProxy(dsElement);

                
                if (dsElement as IDSDiagram != null) {
                    Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileChanges().registerDeletedFile(file);
                    
                    if(dsElement is IDSDiagram)
                    {    
                        //delete config file for diagram
                        String fullPath = ((DSDiagram)dsElement).CachedFullPath;
                        if(fullPath != null)
                        {
                            String configFile = Elrevia.Together.OpenAPI3.Config.TogetherConfigManagerAccess.Instance.GetConfigFileForDiagramFile(fullPath);
                            Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileProxy configFileProxy = Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileProxy(configFile);
                            Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileChanges().registerDeletedFile(configFileProxy);
                        }
                    }
                } else {
                    Elrevia.Together.DesignModel.DSModel.Impl.virtualfile.FileRegistry.Instance.getFileChanges().registerModifiedFile(file);
                }
                
                
            }
                   
            FileStorage fileStorage = (FileStorage) DSUtils.getStorage(dsElement);
            // Dirty marking happens even when ignoreFile is true or the delta is frozen.
            if (fileStorage!=null){
                            
                            fileStorage.setDirty(true, false);            
             
            }                        

        }

        /// <summary>
        /// A reference element combines its own Uid with its OriginUid; any other element combines
        /// its UIN with its parent's UIN, or uses its bare UIN when it has no parent.
        /// </summary>
        private String getEncodedUin(IDSElement dsElement) {
            string encodedUin;
            if (dsElement.IsReference) {
                String originUid = dsElement.OriginUid;
                encodedUin = UniqueNameUtil.encodeReferenceUin(dsElement.Uid, originUid);
            } else {
                string elementUin = DSUtils.UinHelper.getUin(dsElement);
                String parentUid = null;
                if (dsElement.Parent != null) {
                    parentUid = DSUtils.UinHelper.getUin(dsElement.Parent);
                    encodedUin = UniqueNameUtil.encodeParentUin(elementUin, parentUid);
                } else {
                    encodedUin = elementUin;
                }

            }
            return encodedUin;
        }

        /// <summary>
        /// Rewrites the entries in all three tables so that a reference's origin part names the
        /// origin element's UIN rather than its Uid, wherever that element can be found in the
        /// model.
        /// </summary>
        internal void mangleReferences() {
            mangle(myCreatedElements);
            mangle(myDeletedElements);
            mangle(myChangedElements);
        }

        private void mangle(Hashtable sourceTable) {
            IDSModel model = DesignModelAccess.Model;
            // A copy is enumerated because the loop assigns into sourceTable, and changing a
            // Hashtable while enumerating it invalidates the enumerator.
            foreach (DictionaryEntry entry in new Hashtable(sourceTable)) { // workaround: foreach throw exception
                String encoded = (String)entry.Value;
                String childUin;
                String originUid;
                childUin = UniqueNameUtil.decodeReferenceUin(encoded, out originUid);
                String mangledEncoded = encoded;
                // Entries without an origin part, such as non-reference UINs, are written back
                // unchanged; an origin Uid the model cannot find is kept as it is.
                if (originUid != null && originUid.Length > 0) {
                    String origin = originUid;
                    IDSElement originElement = model.FindByUid(originUid);
                    if (originElement != null) {
                        origin = DSUtils.UinHelper.getUin(originElement);
                    }
                    mangledEncoded = UniqueNameUtil.encodeReferenceUin(childUin, origin);
                }
                sourceTable[entry.Key] = mangledEncoded;
            }
        }
    }
}
