using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using Elrevia.Together.DesignModel.DSModel.Impl.unified;
using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.OpenAPI3.ServiceProvider;

/// <summary>
///
/// Internal interface to a file containing diagram data.
///
/// It is a collection interface as it allow enumeration of the child elements.
///
/// A model is a collection of packages and diagrams. Each package in turn contains other packages and diagrams.
/// The diagram is represented internally by an opaque XML-based format, but external tools - such as the open API -
/// can manipulate the diagram data through a more well-defined interface.
/// </summary>
namespace Elrevia.Together.DesignModel.DSModel.Impl
{
    using System.Collections.Generic;

    /// <summary>
    /// A diagram stored in its own file. Its path depends on the parent package and on FileName,
    /// and is cached in myFullPath until the name changes.
    /// </summary>
    internal class DSDiagram : FileStorage, IDSDiagram
    {
        /// <summary> The temporary name of the diagram, set only while a rename operation is in progress.</summary>
        private string myTemporaryName;

        /// <summary> The parent package. This reflects the dependency of the file name on the enclosing directory path.</summary>
        private DSPackage myParent;

        /// <summary> The cached file name.</summary>
        private string myFullPath;
        /// <summary>
        /// Is the diagram initialized? A diagram is initialized if it has
        /// been referenced xml loaded by DSModel.
        /// </summary>
        private bool myIsInitializedFlag = true;

        /// <summary>
        /// Cached dirty flag, used when model file is deleted but still in memory.
        /// </summary>
        private bool myIsDirty;

        /// <summary>
        /// A new diagram is registered as created and marked dirty in memory only. The file proxy
        /// is left alone because the file may not exist yet.
        /// </summary>
        public DSDiagram(DSPackage parent, string uid, string fileName, string metaclass): base(parent, uid, -1, null) 
        {
            this.myParent = parent;
            FileName = fileName;

            // This runs after FileName is set. When the diagram is resolved, the "$name" override
            // goes through SetName, and the early return there makes it a no-op.
            setProperty("$name", fileName);
            setProperty("$metaclass", metaclass);
            ((DSModelImpl) DesignModelAccess.Model).registerCreated(this);
            this.setDirty(true, false);
        }

        /**
         * Create a new reference of this diagram.
         */
        public IDSDiagramElement CreateReference(IDSElement parent, string uid, string originUid, string entityType)
        {
            // A reference is always created as a reference element, so DSDiagramElement resolves
            // its owner storage to a diagram rather than a package.
            DSDiagramElement element = (DSDiagramElement) this.CreateElement(parent, uid, originUid, false, true, null, false);
            element.setReferencedEntityType(entityType);

            return element;
        }

        /**
         * The cached full path of the diagram file.
         */
        internal string CachedFullPath
        {
            get => myFullPath;
            set => myFullPath = value;
        }

        public override string FullPath => CachedFullPath;


        /// <summary> get the diagram file name (another form of the {@link #getFullPath}.</summary>
        public override string GetDataFile()
        {
            // The path is computed lazily once. Afterwards only SetName or a direct assignment to
            // CachedFullPath changes it, so a parent move does not refresh it.
            if (myFullPath == null)
            {
                CachedFullPath = DSUtils.FilesAndDiagrams.GetDiagramDataFile(this);
            }

            return myFullPath;
        }

        public override object accept(IDSVisitor visitor)
        {
            return visitor.visitDiagram(this);
        }

        protected override bool DoDelete()
        {
            bool deleted = false;

            // While deletes are disabled, nothing is removed and false is returned. The caller
            // must not assume the file is gone.
            if (!DSModelImpl.Instance.DeleteDisabled)
            {
                // Elements are deleted before the diagram leaves its package. Each element delete
                // reports back through HandleDeletedElements while the diagram is still attached.
                this.Clear();
                Children.Clear();

                ((DSPackage) Parent).RemoveChild(this);

                // The path is recomputed from the current name and parent rather than taken from
                // the cache, which may be stale or null.
                String fileName = DSUtils.FilesAndDiagrams.GetDiagramDataFile(this);

                try
                {
                    FileProxy proxy = FileRegistry.Instance.getFileProxy(fileName);
                    proxy.DeleteInternal();
                    // The dirty flag is cleared before the proxy is reset and registered as
                    // deleted. This keeps a removed diagram from being reported as unsaved.
                    this.setDirty(false, false);
                    proxy.reset();
                    FileRegistry.Instance.getFileChanges().registerDeletedFile(proxy);
                    CacheManager.LoaderCache.unregisterLoader(this);

                    DSUtils.FilesAndDiagrams.ExcludeDiagramFileFromProject(this);
                }
                catch (Exception e)
                {
                    // Any failure in file or project cleanup is only logged. The diagram still
                    // counts as deleted because it has already been detached from its package.
                    GlobalLog.Instance.TraceException("DSModel", this, e);
                }

                deleted = true;
            }

            return deleted;
        }

        public void Clear()
        {
            // The loop iterates over a copy because each element delete can remove itself from
            // Children.
            IList copyList = new ArrayList(Children);
            foreach (IDSDiagramElement element in copyList)
            {
                element.Delete();
            }
        }

        /**
         * Set the dirty flag for this file.  The input parameter
         * specifies whether to mark the virtual filesystem file.
         */
        public override void setDirty(bool dirty, bool filetoo)
        {
            // With filetoo set, the virtual file proxy is always set to not dirty, whatever the
            // flag is. Only the in-memory flag takes the passed value.
            this.myIsDirty = dirty;
            if (filetoo)
            {
                String fn = CachedFullPath;
                if (fn == null) fn = DSUtils.FilesAndDiagrams.GetDiagramDataFile(this);

                FileProxy fp = FileRegistry.Instance.getFileProxy(fn);
                if (fp != null) fp.setDirty(false);
            }
        }

        public override bool isDirty()
        {
            bool dirty = myIsDirty;
            // A default diagram also reports as dirty whenever its parent package is dirty.
            if (getProperty("$defaultDiagram") != null)
            {
                dirty |= ((DSPackage) ParentImpl).isDirty();
            }

            return dirty;
        }

        /**
         * Set a property value.
         */
        public override void setProperty(string propertyName, string propertyValue)
        {
            // Renaming a resolved diagram moves its file. The stored "$name" is updated only if
            // SetName succeeds. During the attempt, getProperty("$name") returns the new name.
            if (DSUtils.IsResolved(this) && "$name".Equals(propertyName))
            {
                try
                {
                    setSetNameState(propertyValue);

                    if (SetName(propertyValue))
                    {
                        base.setProperty(propertyName, propertyValue);
                    }
                }
                finally
                {
                    // The temporary name is cleared even if SetName throws, so "$name" reads go
                    // back to the stored value.
                    setSetNameState(null);
                }
            }
            else
            {
                base.setProperty(propertyName, propertyValue);
            }
        }

        /**
         * Get a property value.
         */
        public override string getProperty(string sName)
        {
            if (sName == "$name" && isSetNameState())
            {
                return getTemporaryName();
            }
            return base.getProperty(sName);
        }

        /// <summary> Set the name of a diagram.
        /// Assumes the parent directory and type are unchanged.
        /// </summary>
        protected bool SetName(string name)
        {
            bool allright = true;

            // Changing the parent of this diagram does not imply 
            // a file move ... it is taken care by the base class
            if (FileName == name)
            {
                // If the name is unchanged, nothing is touched: no file move and no cache change.
                return true;
            }

            // get the old name
            string oldFileName = DSUtils.FilesAndDiagrams.GetDiagramDataFile(this);
            string oldName = FileName;
            CacheManager.LoaderCache.unregisterLoader(this);

            // set the new name
            FileName = name;
            string newFileName = DSUtils.FilesAndDiagrams.GetDiagramDataFile(this);

            string newName = System.IO.Path.GetFileName(newFileName);

            // if the new file already exists, bail out
            if (File.Exists(newFileName))
            {
                // An existing target file marks the rename as failed. The old name is restored
                // and nothing is moved.
                allright = false;
                FileName = oldName;
                return allright;
            }

            try
            {
                // see if there is a file with the old name
                if (File.Exists(oldFileName) || FileRegistry.Instance.getFileProxy(oldFileName) != null)
                {
                    try
                    {
                        // Reverting is disabled while the project item is renamed, and re-enabled
                        // in finally even if the host throws.
                        DSModelImpl.Instance.RevertEnabled = false;
                        DSUtils.FilesAndDiagrams.RenameDiagramFileInProject(this, oldFileName, newName);
                    }
                    catch (Exception)
                    {
                        GlobalLog.Instance.Trace(Severity.Error, "Host error", "DSModel", this, "Failed to rename project", "Failed to rename project file to '{0}' because of exception", name);
                        // The rethrow is caught by the outer handler, which logs it again and
                        // restores the old name.
                        throw;
                    }
                    finally
                    {
                        DSModelImpl.Instance.RevertEnabled = true;
                    }

                    // gather the content of the file

                    FileProxy fp = FileRegistry.Instance.getFileProxy(oldFileName);

                    // If no old proxy exists, the new proxy is created with null content.
                    string content = null;
                    if (fp != null)
                    {
                        content = fp.GetContent();
                        // delete the old file
                        fp.DeleteInternal();
                    }

                    // check the newly create proxy
                    FileProxy fpNew = FileRegistry.Instance.getFileProxy(newFileName);
                    // A deleted proxy left over at the target path is unlinked first, so
                    // createFileProxy can make a fresh one.
                    if (fpNew != null && fpNew.isDeleted())
                    {
                        FileRegistry.Instance.unlinkProxy(fpNew);
                        fpNew = null;
                    }

                    // we should not have another file proxy for that name ... hope so
                    fpNew = FileRegistry.Instance.createFileProxy(newFileName);
                    fpNew.setContentSilent(content);

                    //make sure file is checked out to change name
                    var currentIdeService = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
                    var queryEditFlags = (QueryEditFlags.QueryEditSimpleWritableCheck | QueryEditFlags.QueryEditShowWarningDialog);
                    currentIdeService.QEQS_QueryEditFile(newFileName, queryEditFlags, true, out _);

                    // Add loader to cache, it will be used to load new diagram.
                    UnifiedDiagramDataLoader loader = PersistenceFactory.createDiagramLoader(newFileName);
                    // A loader for the new path is registered under the diagram's uin, replacing
                    // the one unregistered above, so the next load reads the new file.
                    CacheManager.LoaderCache.registerLoader(DSUtils.UinHelper.getUin(this), loader);

                    // cache/update the full path to avoid getting if from parents
                    CachedFullPath = newFileName;

                    FileRegistry fr = FileRegistry.Instance;
                    // The rename is recorded as the old proxy being deleted and a new proxy being
                    // added.
                    fr.getFileChanges().registerDeletedFile(fp);
                    fr.getFileChanges().registerNewFile(fpNew);
                }

            }
            catch (Exception exc)
            {
                GlobalLog.Instance.TraceException("DSModel", this, exc);
                allright = false;
            }

            // restore the old name in case of error
            if (!allright)
            {
                // On any failure, FileName goes back to the old value. The project rename or proxy
                // changes that already happened are not undone.
                FileName = oldName;
            }
            return allright;
        }

        /// <summary>
        /// Checks if a diagram can be renamed - i.e. if there are
        /// file system constraints that might not allow the renaming.
        /// Does not modify the representation.
        /// </summary>
        public override bool CanSetName(string name)
        {
            bool allright = true;

            // Invalid names are rejected before any file system check.
            if (!DSUtils.FilesAndDiagrams.validateFilename(name))
                return false;

            // get the old name
            string oldFileName = DSUtils.FilesAndDiagrams.GetDiagramDataFile(this);
            string oldName = FileName;
            string newFileName = null;

            try
            {
                //
                // Check that there is no read-only file, and that the project is checked-out
                //
                if (File.Exists(oldFileName))
                {
                    // If there is a physical file see if it is editable
                    if (!DSModelImpl.Instance.QueryEditForRename(this)) allright = false;

                    // If we have not been denied OK, be sure it is not read only.
                    if (allright && ((File.GetAttributes(oldFileName) & FileAttributes.ReadOnly) != 0)) allright = false;
                }

                // we're alive, try if no other file with the same name exists
                if (allright)
                {
                    // make the changes in the file name
                    FileName = name;
                    newFileName = DSUtils.FilesAndDiagrams.GetDiagramDataFile(this);

                    // if the new file already exists, bail out
                    allright &= !File.Exists(newFileName);
                }

                //
                // Check that the file can be created for this user (dir permissions), etc.
                //
                if (allright)
                {
                    allright &= DSUtils.FilesAndDiagrams.checkCanCreateNewFile(newFileName);
                }

            }
            finally
            {
                // restore oldname.
                FileName = oldName;
            }
            return allright;
        }

        /**
         * Clear all the execpt name and metaclass properties.
         * Package merge requires this.
         */
        public override void ClearProperties()
        {
            // Both values are read through the overrides before clearing. During a rename, "$name"
            // yields the temporary name.
            string metaclass = getProperty("$metaclass");
            string name = getProperty("$name");

            base.ClearProperties();

            // Both values are written through base.setProperty, which skips the rename logic in
            // the override.
            base.setProperty("$metaclass", metaclass);
            base.setProperty("$name", name);
        }

        /////////////////////////////////////////////////
        // List of generic child elements

        /**
         * Do the diagram is belong to the library.
         *
         * @return true if yes
         */
        public override bool IsLibrary => myParent.IsLibrary;

        public override ICollection GetChildElements()
        {
            // An uninitialized diagram reloads its content on first access to its children, then
            // counts as initialized again.
            if (!myIsInitializedFlag)
            {
                DSModelImpl.Instance.ReloadDiagram(this, false);
                myIsInitializedFlag = true;
            }

            return base.GetChildElements();
        }

        /**
         * Set the parent of this element. Used during the diagram loading.
         *
         * @parent
         */
        internal void setParent(DSPackage parent)
        {
            base.setParent(parent);
            this.myParent = parent;
        }

        /**
         * Uninitialize a diagram to force reload
         */
        internal void uninitialize()
        {
            myIsInitializedFlag = false;
        }

        /**
         * It's a pitty to expose isInitialized but this is
         * needed to optimize getting diagram dependencies in map building.
         */
        internal bool isInitialized()
        {
            return myIsInitializedFlag;
        }

        /**
          * Notification that an element has been deleted
          */
        protected override void HandleDeletedElements(DSBaseElement objSender, bool registerFile)
        {
            // Remove the element from the hashtable
            if (objSender.Uid != null)
            {
                // This warns whenever the deleted element has a uid, and cleanup still goes ahead.
                GlobalLog.Instance.Trace(Severity.Warning, "Logic error", "DSModel", this, "HandleDeletedElements: sender has non-null uid", objSender.Uid);

                // Remove from the cache
                CacheManager.DoubleCache.remove(objSender.Uid);

                // return unclaimed uid
                if (!objSender.IsReference) CacheManager.Uin2fileCache.releaseUid(objSender.Uid);
            }

            // Log the event
            DSModelImpl.Instance.registerDeleted(objSender, !registerFile);

            // Remove the object from the packages's list
            if (objSender is DSDiagramElement)
            {
                DSDiagramElement diagramElement = (DSDiagramElement)objSender;
                // Only top-level elements, with no parent element, sit directly in the diagram's
                // Children.
                if (diagramElement.Parent == null)
                {
                    Children.Remove(diagramElement);
                }
            }
        }

        /// <summary>
        /// Notification that an element has changed its set id method.
        /// </summary>
        protected override void HandleSetIdElements(DSBaseElement objSender)
        {
            // ReHash sender in cache.
            CacheManager.DoubleCache.rehash(objSender.Uid);

            // Return unclaimed uid
            if (!objSender.IsReference) CacheManager.Uin2fileCache.releaseUid(objSender.Uid);
        }

        /// <summary>  Sets the state of the diagram to &quot;rename operation&quot;.
        /// stores the new temporary name of the diagram.
        /// </summary>
        /// <param name="temporaryName">New name of diagram, to be used during rename
        /// operation.
        /// </param>
        private void setSetNameState(string temporaryName)
        {
            myTemporaryName = temporaryName;
        }

        /// <summary>
        /// Tests if the generated diagram is in &quot;
        /// set name&quot; state
        /// </summary>
        private bool isSetNameState()
        {
            // A null temporary name means no rename is in progress.
            return !(myTemporaryName == null);
        }

        /// <summary>
        /// Gets the new name (temporary name) of the diagram.
        /// This method should be invoked if and only if
        /// isSetName() == true.
        /// </summary>
        private string getTemporaryName()
        {
            return myTemporaryName;
        }
    }
}
