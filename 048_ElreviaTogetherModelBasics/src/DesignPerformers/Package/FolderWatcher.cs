/*
 * Keeps a map from package folder paths to model entities and reacts to folder events raised by
 * the design model. When a mapped folder is deleted, the matching source namespace is deleted too
 * if no class exists anywhere below it. When a folder for a design package appears, the path is
 * mapped to the package's entity if the package is already bound; otherwise the namespace chain
 * for the package is created. The single instance exists between registerSelf and releaseSelf.
 * Closing notifications clear the map for one project folder or for all projects.
 */
namespace Elrevia.Together.ModelBasics.DesignPerformers.Package
{
    using System;
    using System.Collections;
    using System.Text;

    using Elrevia.Together.DesignModel.DSModel;
    using VFS;
    using Elrevia.Together.InternalAPI.Util.Persistence;
    using Elrevia.Together.OpenAPI3;
    using Elrevia.Together.OpenAPI3.Model.Elements;
    using Elrevia.Together.OpenAPI3.Notify;
    using Elrevia.Together.OpenAPI3.SCI;
    using Elrevia.SCI;

    /// <summary>
    /// Creates real namespaces for input folder namespaces
    /// </summary>
    public class FolderWatcher : INotificationListener
    {
        /// <summary>
        /// Keys are folder paths compared with ordinary string equality, and values are the
        /// entities bound to them; the create performers fill the map through addFolder.
        /// </summary>
        private readonly Hashtable myFolder2ns;

        private static FolderWatcher ourInstance;

        /// <summary>
        /// Holds the handler that registerSelf attached, so releaseSelf detaches that same
        /// delegate.
        /// </summary>
        private static FolderEvent ourEvent;

        private FolderWatcher()
        {
            this.myFolder2ns = new Hashtable();
        }

        internal void addFolder(string path, Entity entity)
        {
            // The indexer overwrites any earlier entity stored for the same path.
            this.myFolder2ns[path] = entity;
        }

        internal void removeFolder(string path)
        {
            this.myFolder2ns.Remove(path);
        }

        /// <summary>
        /// A null argument clears every entry. Otherwise keys are removed by plain string prefix,
        /// so a folder named proj removes proj/src and also proj2.
        /// </summary>
        private void ClearProjectCache(string pathStart)
        {
            // ALL PROJECT CLOSING EVENT
            if (pathStart == null)
            {
                this.myFolder2ns.Clear();
                return;
            }

            // The keys are copied first because a Hashtable cannot be changed while its key
            // collection is being enumerated.
            ArrayList nKeyList = new ArrayList(this.myFolder2ns.Keys);
            foreach (string it in nKeyList)
            {
                // ONLY PROJECT
                if (it.StartsWith(pathStart))
                {
                    this.myFolder2ns.Remove(it);
                }
            }
        }

        private void FolderWatcher_OnFolderChanged(string path, FileChangeKind kind, FileChangeInfo info)
        {
            switch (kind)
            {
                case FileChangeKind.DELETED:
                    {
                        Entity nEntity = (Entity)this.myFolder2ns[path];
                        // The entry is removed whether or not an entity was mapped to the path.
                        this.myFolder2ns.Remove(path);
                        if (nEntity != null)
                        {
                            SciNamespace nSciNamespace = SciHelperAccess.SciHelper.FindSciElement(nEntity) as SciNamespace;

                            // Only namespaces with no classes in them or in any nested namespace
                            // are deleted, so namespaces that hold code survive a folder removal.
                            if (nSciNamespace != null && this.IsVirtualNamespace(nSciNamespace))
                            {
                                nSciNamespace.Delete();
                            }
                        }
                    }
                    break;
                case FileChangeKind.CHANGED:
                    {
                    }
                    break;
                case FileChangeKind.CREATED:
                    {
                        IDSPackage nDS = info.getData("delm") as IDSPackage;
                        if (nDS != null)
                        {
                            int nModelElementMapID = nDS.Id;

                            // A positive id means bindModelElement has already stored the map id,
                            // so the path is simply mapped to the existing entity.
                            if (nModelElementMapID > 0)
                            {
                                Entity nEntity =
                                    (Entity)ModelAccess.getInstance().findElement(nModelElementMapID);

                                if (nEntity != null)
                                {
                                    this.myFolder2ns[path] = nEntity;
                                }
                            }
                            else
                            {
                                string nProject = nDS.Project;
                                // The uin yields the qualified name as the return value and the
                                // project name through the out parameter, which replaces the value
                                // read from nDS.Project.
                                string nQName = UniqueNameUtil.convertUin2Qualified(nDS.Uid, out nProject);
                                SciProject nSciProject = SciHelperAccess.SciHelper.FindSciProject(nProject, false);
                                if (nSciProject != null)
                                {
                                    this.createNamespacePath(nSciProject, nQName);
                                }
                            }
                        }
                    }
                    break;
            }
        }

        internal static FolderWatcher Instance
        {
            get { return ourInstance; }
        }

        /// <summary>
        /// A second call while an instance exists does nothing. The first call hooks the model's
        /// folder event and subscribes to both notification categories.
        /// </summary>
        internal static void registerSelf()
        {
            if (ourInstance == null)
            {
                ourInstance = new FolderWatcher();
                ourEvent = ourInstance.FolderWatcher_OnFolderChanged;
                Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.OnFolderChanged += ourEvent;
                ourInstance.GlobalSubscribe();
            }
        }

        /// <summary>
        /// Detaches the folder handler and clears both static fields even if detaching throws.
        /// </summary>
        internal static void releaseSelf()
        {
            if (ourInstance != null)
            {
                try
                {
                    Elrevia.Together.DesignModel.DSModel.DesignModelAccess.Model.OnFolderChanged -= ourEvent;
                }
                finally
                {
                    ourEvent = null;
                    ourInstance = null;
                }
            }
        }

        /// <summary>
        /// Walks down the dotted name, reuses the longest prefix that already exists, then creates
        /// and pastes each missing segment. Example: for A.B.C with A and A.B existing, the first
        /// loop stops at index 2 and only C is created under A.B. Returns the deepest namespace, or
        /// null when a name is rejected or a paste fails; namespaces pasted before the failure stay
        /// in place.
        /// </summary>
        private SciNamespace createNamespacePath(SciProject project, string namespaceQN)
        {
            string[] nNamespaces = namespaceQN.Split('.');

            int nIndex = 0;
            StringBuilder nBuilder = new StringBuilder(nNamespaces[0]);

            SciNamespace nSciNamespace = project.RootNamespace;
            for (nIndex = 0; nIndex < nNamespaces.Length; nIndex++)
            {
                SciNamespace nTest = project.FindNamespace(nBuilder.ToString());
                if (nTest == null)
                {
                    break;
                }

                nSciNamespace = nTest;

                if (nIndex + 1 < nNamespaces.Length)
                {
                    nBuilder.Append('.');
                    nBuilder.Append(nNamespaces[nIndex + 1]);
                }
            }

            bool nError = false;
            for (; nIndex < nNamespaces.Length && !nError; nIndex++)
            {
                SciNamespace nChild = project.GetFactory().NewNamesapce();
                if (nChild.CanSetName(nNamespaces[nIndex]))
                {
                    nChild.Name = nNamespaces[nIndex];
                }
                else
                {
                    nError = true;
                }

                if (!nError && nSciNamespace.CanPaste(nChild, null, false))
                {
                    SciNamespace nPaste = (SciNamespace) nSciNamespace.Paste(nChild, null, false);
                    if (nPaste != null)
                    {
                        nSciNamespace = nPaste;
                    }
                    else
                    {
                        nError = true;
                    }
                }
                else
                {
                    nError = true;
                }
            }

            if (!nError)
            {
                return nSciNamespace;
            }

            return null;
        }

        /// <summary>
        /// Returns true when neither this namespace nor any nested one, at any depth, contains a
        /// class; a namespace with no classes and no children counts as virtual.
        /// </summary>
        private bool IsVirtualNamespace(SciNamespace sciNamespace)
        {
            bool nIsVirtual = !sciNamespace.Classes.GetEnumerator().MoveNext();
            if (nIsVirtual)
            {
                foreach (SciNamespace it in sciNamespace.Namespaces)
                {
                    nIsVirtual = this.IsVirtualNamespace(it);
                    if (!nIsVirtual)
                    {
                        break;
                    }
                }
            }
            return nIsVirtual;
        }

        internal void GlobalSubscribe()
        {
            NotificationDispatcher.Instance.SubscribeToCategory (EVENT_CATEGORY.EVENT_SUPPORT, this);
            NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.EVENT_MODIFICATION, this);
        }

        #region Implementation of INotificationListener

        /// <summary>
        /// The listener is identified by its full type name.
        /// </summary>
        public string Id
        {
            get { return GetType().FullName; }
        }

        public void Notify(NotificationEventArgs Args)
        {
            switch (Args.Category)
            {
                case EVENT_CATEGORY.EVENT_MODIFICATION:
                    {
                        MODEL_EVENTS nMsg = (MODEL_EVENTS) Args.Message;
                        switch (nMsg)
                        {
                            case MODEL_EVENTS.CLOSE_ALL_MODEL_EVT:
                                {
                                    this.ClearProjectCache(null);
                                }
                                break;
                        }
                    }
                    break;
                case EVENT_CATEGORY.EVENT_SUPPORT:
                    {
                        SupportEventInfo nIfo = Args.Info as SupportEventInfo;
                        SUPPORT_EVENTS nMsg = (SUPPORT_EVENTS) Args.Message;
                        switch (nMsg)
                        {
                            case SUPPORT_EVENTS.CLOSE_SUPPORT_EVT:
                                {
                                    // Drops only the folder paths that start with the closing
                                    // project's folder.
                                    this.ClearProjectCache(((PlatformProject)nIfo.Project).Folder);
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}
