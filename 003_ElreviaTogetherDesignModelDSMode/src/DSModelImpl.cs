using System;
using System.Collections;
using System.IO;
using Elrevia.Together.DesignModel.DSModel.Impl.unified;
using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using Elrevia.Together.OpenAPI3.Model.Elements;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
  internal delegate void OnDeletedHandler(DSBaseElement sender, bool registerFile);

  internal delegate void OnSetIdHandler(DSBaseElement sender);

  /// <summary>
  /// The design model: packages of the projects and libraries, their diagrams and elements,
  /// kept in the caches of <see cref="CacheManager"/> and read from and written to their files.
  /// Creating it makes it the global model (<see cref="DesignModelAccess.Model"/>).
  /// </summary>
  internal class DSModelImpl : DesignModelAccess, IDSModel
  {
    private static DSModelImpl ourInstance;

    private DSDeltaImpl myDelta = new DSDeltaImpl();
    private NotificationListener myNotificationListener;
    private bool myNotificationsEnabled = true;
    private Hashtable myProjectToRODiagramsFlag = new Hashtable();

    private bool myDeleteDisabled;
    private bool myRevertEnabled = true;
    private bool myDisableSave;
    private string myNoDirtyRoot;
    private bool myLibraryPersistenceEnabled;
    private Hashtable myRenamedFolders = new Hashtable();
    private Hashset myRenamedPackagesTakenOff = new Hashset();

    public event DSChangeHandler Changed;
    public event FolderEvent OnFolderChanged;

    internal DSModelImpl() {
      ourInstance = this;
      setInstance(this);
      myNotificationListener = new NotificationListener(this);
      FileRegistry.Instance.attachUndoService();
      FileRegistry.Instance.ContentChanged += new FileContentChangedHandler(HandleFileContentChanged);
    }

    internal static DSModelImpl Instance {
      get {
        return ourInstance;
      }
    }

    #region flags
    internal bool DeleteDisabled {
      get { return myDeleteDisabled; }
      set { myDeleteDisabled = value; }
    }

    internal bool RevertEnabled {
      get { return myRevertEnabled; }
      set { myRevertEnabled = value; }
    }

    internal bool DisableSave {
      get { return myDisableSave; }
      set { myDisableSave = value; }
    }

    /// <summary>
    /// A folder being deleted: storages beneath it are not saved.
    /// </summary>
    internal string NoDirtyRoot {
      get { return myNoDirtyRoot; }
      set { myNoDirtyRoot = value; }
    }

    internal bool LibraryPersistenceEnabled {
      get { return myLibraryPersistenceEnabled; }
      set { myLibraryPersistenceEnabled = value; }
    }

    /// <summary>
    /// Project name to the "General.ReadonlyDiagrams" setting, read on first use.
    /// </summary>
    internal Hashtable ProjectToRODiagramsFlag {
      get { return myProjectToRODiagramsFlag; }
    }

    public void disableNotificationListener() {
      myNotificationsEnabled = false;
    }

    public void enableNotificationListener() {
      myNotificationsEnabled = true;
    }

    internal bool notificationsEnabled() {
      return myNotificationsEnabled;
    }
    #endregion

    #region delta
    internal DSDeltaImpl GetDelta() {
      return myDelta;
    }

    internal void freezeDelta() {
      myDelta.freeze();
    }

    internal void unfreezeDelta() {
      myDelta.unfreeze();
    }

    internal bool isDeltaFrozen() {
      return myDelta.isFrozen();
    }

    internal void registerCreated(IDSElement dsElement) {
      myDelta.registerCreated(dsElement);
    }

    internal void registerChanged(IDSElement dsElement, bool onlyFile) {
      myDelta.registerChanged(dsElement, onlyFile);
    }

    internal void registerDeleted(IDSElement dsElement, bool ignoreFile) {
      myDelta.registerDeleted(dsElement, ignoreFile);
    }

    /// <summary>
    /// Hands the changes collected since the last call to the listeners, then starts a new delta.
    /// </summary>
    public void FireChangeEvent() {
      if (Changed != null) {
        myDelta.mangleReferences();
        Changed(myDelta);
      }
      myDelta.reset();
    }

    internal void fireFolderChanged(string path, FileChangeKind kind, FileChangeInfo info) {
      if (OnFolderChanged != null) {
        OnFolderChanged(path, kind, info);
      }
    }
    #endregion

    #region search
    public IDSElement FindByUid(string uid) {
      return CacheManager.DSModelCache.FindByUid(uid);
    }

    public IDSElement FindById(int id) {
      return CacheManager.DSModelCache.FindById(id);
    }

    public IEnumerable FindReferencesByOrigin(string originUid) {
      return CacheManager.ReferenceCache.getByOrigin(originUid);
    }

    public IEnumerable GetAllDiagrams() {
      return CacheManager.DSModelCache.GetDiagrams();
    }

    public IEnumerable GetRoots() {
      ArrayList roots = new ArrayList();
      foreach (DSPackage package in CacheManager.DSModelCache.GetPackages()) {
        if (package.Parent == null) {
          roots.Add(package);
        }
      }
      return roots;
    }

    /// <summary>
    /// The uids of the diagrams whose files hold the given text; files gets the paths of all
    /// diagram and package files that hold it.
    /// </summary>
    public IEnumerable FindDiagramsWithString(string searchString, out ICollection files) {
      ArrayList diagrams = new ArrayList();
      ArrayList found = new ArrayList();
      ArrayList storages = new ArrayList();
      foreach (object storage in CacheManager.DSModelCache.GetPackages()) {
        storages.Add(storage);
      }
      foreach (object storage in CacheManager.DSModelCache.GetDiagrams()) {
        storages.Add(storage);
      }
      // A diagram the model has not read (its package's folder not listed since the start) has no
      // storage: its file is searched in its package's folder, after the storages read.
      foreach (DSPackage package in CacheManager.DSModelCache.GetPackages()) {
        if (Directory.Exists(package.Path)) {
          storages.AddRange(Array.FindAll(Directory.GetFiles(package.Path), ModelSupportFiles.Instance.isModelDiagramFile));
        }
      }
      foreach (object item in storages) {
        FileStorage storage = item as FileStorage;
        string file = storage != null ? storage.GetDataFile() : (string)item;
        if (file == null || found.Contains(file)) {
          continue;
        }
        FileProxy proxy = FileRegistry.Instance.getFileProxy(file);
        string content = proxy != null ? proxy.GetContent() : (File.Exists(file) ? File.ReadAllText(file) : null);
        if (content != null && content.IndexOf(searchString) != -1) {
          found.Add(file);
          if (storage is IDSDiagram) {
            diagrams.Add(storage.Uid);
          }
        }
      }
      files = found;
      return diagrams;
    }

    /// <summary>
    /// The UINs of the diagrams that show the given entity, optionally only those of one metaclass.
    /// </summary>
    public IEnumerable FindDiagramsReferringToEntity(string entityUin, string diagramMetaclass) {
      ArrayList result = new ArrayList();
      foreach (string refUid in FindReferencesByOrigin(DSUtils.UinHelper.getUid(entityUin))) {
        IDSDiagram diagram = DSUtils.getDiagram(FindByUid(refUid));
        if (diagram == null) {
          continue;
        }
        if (diagramMetaclass != null && diagramMetaclass != diagram.getProperty("$metaclass")) {
          continue;
        }
        string uin = DSUtils.UinHelper.getUin(diagram);
        if (!result.Contains(uin)) {
          result.Add(uin);
        }
      }
      return result;
    }

    internal string FindPathToDiagramByUid(string uid) {
      IDSDiagram diagram = FindByUid(uid) as IDSDiagram;
      if (diagram != null) {
        return diagram.GetDataFile();
      }
      UnifiedDiagramDataLoader loader = CacheManager.LoaderCache.getLoader(DSUtils.UinHelper.getUin(uid, DSUtils.ENTITY_TYPE_VIEW));
      if (loader != null) {
        return loader.FileName;
      }
      return CacheManager.Uin2fileCache.getFileForUid(uid);
    }

    public string GetDiagramUin(string fileName) {
      UnifiedDiagramDataLoader loader = CacheManager.LoaderCache.getLoaderByPath(fileName);
      if (loader == null) {
        loader = PersistenceFactory.createDiagramLoader(fileName);
      }
      string uid = loader.getUid();
      return uid == null ? null : DSUtils.UinHelper.getUin(uid, DSUtils.ENTITY_TYPE_VIEW);
    }

    /// <summary>
    /// Visits every package, diagram and element of the model, parents before their children.
    /// </summary>
    public object accept(IDSVisitor visitor) {
      foreach (IDSElement root in GetRoots()) {
        acceptRecursively(root, visitor);
      }
      return null;
    }

    private void acceptRecursively(IDSElement element, IDSVisitor visitor) {
      element.accept(visitor);
      foreach (IDSElement child in new ArrayList(element.GetChildElements())) {
        acceptRecursively(child, visitor);
      }
    }
    #endregion

    #region creation and loading
    /// <summary>
    /// Creates a package and reads its own data file (the elements stored in the package).
    /// </summary>
    public IDSPackage CreatePackage(IDSPackage parent, string name, string uin, string projectName, bool isLibrary) {
      DSPackage package = CacheManager.DSModelCache.CreatePackage(parent, name, uin, projectName, isLibrary);
      if (parent != null) {
        ((DSPackage)parent).AddChild(package, null, false);
      }
      package.initializeStorage();
      return package;
    }

    public IDSDiagram CreateDiagram(IDSPackage parent, string uid, string fileName, string metaclass) {
      DSDiagram diagram = CacheManager.DSModelCache.CreateDiagram(parent, uid, fileName, metaclass);
      ((DSPackage)parent).AddChild(diagram, null, false);
      CacheManager.LoaderCache.registerLoader(DSUtils.UinHelper.getUin(diagram),
        PersistenceFactory.createDiagramLoader(diagram, diagram.GetDataFile(), false));
      return diagram;
    }

    /// <summary>
    /// Reads the diagram file into the given package, or returns the diagram already read from it.
    /// Files that hold no diagram (the package's own file, configs) give null.
    /// </summary>
    internal IDSStorage LoadDiagram(string file, DSPackage parent, bool forMove, bool reload) {
      string metaclass = ModelSupportFiles.Instance.guessDiagramMetaclass(file);
      if (metaclass == null || metaclass == "Package") {
        return null;
      }
      UnifiedDiagramDataLoader loader = CacheManager.LoaderCache.getLoaderByPath(file);
      if (loader == null) {
        loader = PersistenceFactory.createDiagramLoader(file);
      }
      string uid = loader.getUid();
      if (uid == null) {
        return null;
      }
      DSDiagram diagram = FindByUid(uid) as DSDiagram;
      if (diagram != null) {
        if (reload) {
          ReloadDiagram(diagram, true);
        }
        return diagram;
      }
      bool frozen = isDeltaFrozen();
      freezeDelta();
      try {
        diagram = CacheManager.DSModelCache.CreateDiagram(parent, uid, Path.GetFileNameWithoutExtension(file), metaclass);
        parent.AddChild(diagram, null, false);
        diagram.CachedFullPath = file;
        loader.DSStorage = diagram;
        CacheManager.LoaderCache.registerLoader(DSUtils.UinHelper.getUin(diagram), loader);
        loader.Load();
        diagram.setDirty(false, false);
      } finally {
        if (!frozen) {
          unfreezeDelta();
        }
      }
      return diagram;
    }

    /// <summary>
    /// Loads the diagram with the given UIN, with the packages on the way to it.
    /// </summary>
    public void LoadDiagramBranch(string diagramUin, bool forMove) {
      string uid = DSUtils.UinHelper.getUid(diagramUin);
      if (FindByUid(uid) != null) {
        return;
      }
      string path = FindPathToDiagramByUid(uid);
      if (path != null) {
        LoadDiagramBranchByPath(path, forMove);
      }
    }

    internal void LoadDiagramBranchByPath(string path, bool forMove) {
      IDSPackage package = LoadPackageBranch(Path.GetDirectoryName(path));
      if (package != null) {
        LoadDiagram(path, (DSPackage)package, forMove, false);
      }
    }

    private IDSPackage LoadPackageBranch(string folder) {
      if (folder == null) {
        return null;
      }
      IDSPackage package = DSUtils.PathConversion.getPackageByPath(folder);
      if (package == null) {
        IDSPackage parent = LoadPackageBranch(Path.GetDirectoryName(folder));
        if (parent != null) {
          parent.GetChildElements();   // reads the folder's subfolders as packages
          package = DSUtils.PathConversion.getPackageByPath(folder);
        }
      }
      return package;
    }

    /// <summary>
    /// Reads the diagram again from its file: elements still there are kept and updated, the others
    /// removed.
    /// </summary>
    public void ReloadDiagram(IDSDiagram diagram, bool force) {
      if (diagram == null) {
        return;
      }
      if (!force && ((DSDiagram)diagram).isDirty()) {
        return;
      }
      reloadStorage((FileStorage)diagram);
    }

    /// <summary>
    /// Lets go of the diagram's content; it is read again when next asked for.
    /// </summary>
    public void UnloadDiagram(IDSDiagram diagram) {
      if (diagram != null) {
        ((DSDiagram)diagram).uninitialize();
      }
    }

    public void RevertDiagram(int id) {
      IDSDiagram diagram = FindById(id) as IDSDiagram;
      if (diagram != null && RevertEnabled) {
        reloadStorage((FileStorage)diagram);
      }
    }

    public void RevertPackage(IDSPackage package) {
      if (package != null && RevertEnabled) {
        reloadStorage((FileStorage)package);
      }
    }

    /// <summary>
    /// An undo's reload is not frozen: its changes reach the delta, and the storage stays to be saved.
    /// </summary>
    private void reloadStorage(FileStorage storage, bool undo = false) {
      string puin = DSUtils.UinHelper.getUin(storage);
      UnifiedDiagramDataLoader loader = CacheManager.LoaderCache.getLoader(puin);
      if (loader == null) {
        loader = PersistenceFactory.createDiagramLoader(storage, storage.GetDataFile(), true);
        CacheManager.LoaderCache.registerLoader(puin, loader);
      }
      loader.DSStorage = storage;
      bool frozen = isDeltaFrozen();
      if (!undo) freezeDelta();
      try {
        loader.reset(storage.Uid);
        loader.Load();
        if (!undo) storage.setDirty(false, false);
      } finally {
        if (!frozen) {
          unfreezeDelta();
        }
      }
    }

    /// <summary>
    /// Notes the folders a package was renamed from and to.
    /// </summary>
    internal void registerRenamed(string oldFolder, string newFolder) {
      addRenamed(oldFolder, newFolder);
      addRenamed(newFolder, oldFolder);
    }

    private void addRenamed(string folder, string other) {
      Hashset others = myRenamedFolders[folder] as Hashset;
      if (others == null) {
        myRenamedFolders[folder] = others = new Hashset();
      }
      others.Add(other);
    }

    /// <summary>
    /// Whether the undo or redo running has files in the folder (or one it is under) and in one it was renamed from or to.
    /// </summary>
    internal bool isRenameUndone(string folder) {
      Hashset others = myRenamedFolders[folder] as Hashset;
      if (others != null && FileRegistry.Instance.isUndoFolder(folder)) {
        foreach (string other in others) {
          if (FileRegistry.Instance.isUndoFolder(other)) {
            return true;
          }
        }
      }
      string parent = Path.GetDirectoryName(folder);
      return parent != null && isRenameUndone(parent);
    }

    /// <summary>
    /// After an undo has put back a file's text, the storage read from that file is read again; a
    /// package or diagram whose file an undo deletes leaves the model with its loader (a package
    /// with its diagrams' loaders), and comes back with its file's text. The files of an undo or
    /// redo of a package's rename (in the folders it was renamed from and to, and under them) take no package off
    /// and read none: a source model follows the rename itself, and a design package follows its
    /// file back (DSPackage.followUndoneRename), unless no package whose file the undo took off
    /// stands in the other folder to follow. The text of a file on disk in a rename's folders, or that no storage was read from, is
    /// written as put back (a rename's, a view settings
    /// file's, a diagram's put back before its package's file, which the package then reads as
    /// saved); one the step knew only in the registry stays off the disk.
    /// </summary>
    private void HandleFileContentChanged(FileProxy proxy, FileChangeKind kind) {
      if (!FileRegistry.Instance.isUndoMode()) {
        return;
      }
      string folder = Path.GetDirectoryName(proxy.FilePath);
      bool renamed = isRenameUndone(folder);
      if (kind == FileChangeKind.Changed && renamed && !isRenameUndone(Path.GetDirectoryName(folder)) && DSUtils.PathConversion.getPackageByPath(folder) == null) {
        renamed = false;   // with no package in the other folder to follow, the folder is read as not renamed
        foreach (string other in (Hashset)myRenamedFolders[folder]) {
          DSPackage package = DSUtils.PathConversion.getPackageByPath(other) as DSPackage;
          if (package == null) {
            continue;
          }
          if (package.IdeProject.Language != "design") {
            renamed = true;   // a source model follows the rename itself
          } else if (myRenamedPackagesTakenOff.Contains(package)) {
            myRenamedPackagesTakenOff.Remove(package);
            package.followUndoneRename(folder);
            renamed = true;
          }
        }
      }
      if (kind == FileChangeKind.Changed && !renamed && DSUtils.PathConversion.getPackageByPath(folder) == null) {
        // A package's folder whose files an undo brought back is read again by its parent's folder
        // scan, and is registered created as a folder added is (FilesAndDiagrams.HandleFolderAdded).
        IDSPackage package = LoadPackageBranch(folder);
        if (package != null) {
          registerCreated(package);
          package.GetChildElements();   // reads its diagrams put back before it, so a shortcut to it that the undo's model step saves names its default diagram
        } else if (CacheManager.LoaderCache.getLoaderByPath(proxy.FilePath) == null) {
          // Until the package is read, its diagram's loader lets a reference to the diagram be
          // mapped to the package (UnifiedDiagramDataLoader.getPackageUinByDefaultDiagram).
          UnifiedDiagramDataLoader diagramLoader = PersistenceFactory.createDiagramLoader(proxy.FilePath);
          if (diagramLoader.getUid() != null) {
            CacheManager.LoaderCache.registerLoader(DSUtils.UinHelper.getUin(diagramLoader.getUid(), DSUtils.ENTITY_TYPE_VIEW), diagramLoader);
          }
        }
      }
      UnifiedDiagramDataLoader loader = CacheManager.LoaderCache.getLoaderByPath(proxy.FilePath);
      FileStorage storage = loader == null ? null : FindByUid(loader.getUid()) as FileStorage;
      if (kind == FileChangeKind.Deleted && !renamed && storage != null && storage.Parent != null) {
        // As the notification listener removes a storage whose file left the project.
        if (storage is DSPackage) {
          RemoveDiagramsFromFolder(folder + Path.DirectorySeparatorChar);
        }
        storage.Unlink();
        CacheManager.LoaderCache.unregisterLoader(storage);
      } else if (kind == FileChangeKind.Deleted && storage is DSPackage) {
        myRenamedPackagesTakenOff.Add(storage);   // the package whose file the undo took off follows it back
      } else if (kind == FileChangeKind.Changed && storage != null) {
        reloadStorage(storage, true);
      } else if (kind == FileChangeKind.Changed && loader == null && !renamed) {
        // A diagram file put back in its package's folder is read as a new diagram file is
        // (NotificationListener.ProjectItemAdded), and stays to be saved as a reloaded one.
        IDSStorage diagram = LoadDiagram(proxy.FilePath, (DSPackage)DSUtils.PathConversion.getPackageByPath(folder), false, false);
        if (diagram != null) {
          diagram.setDirty(true, false);
          registerCreated(diagram);
        }
      }
      if (kind == FileChangeKind.Changed && (storage == null || renamed) && File.Exists(proxy.FilePath)) {
        proxy.flush();
      }
    }

    /// <summary>
    /// Saves the package's diagrams, so that their files are on disk before its folder moves.
    /// </summary>
    public void PreparePackageForRename(int id) {
      DSPackage package = FindById(id) as DSPackage;
      if (package != null) {
        package.saveChildDiagrams();
      }
    }
    #endregion

    #region saving
    /// <summary>
    /// Writes the storage to its file.
    /// </summary>
    public void SaveStorageFile(IDSStorage storage) {
      if (storage == null || DisableSave) {
        return;
      }
      string file = storage.GetDataFile();
      if (file == null || (NoDirtyRoot != null && file.StartsWith(NoDirtyRoot))) {
        return;
      }
      UnifiedDiagramDataSaver saver = PersistenceFactory.createDiagramSaver(storage.getProperty("$metaclass"), storage, file);
      saver.SaveDiagram();
      FileProxy proxy = FileRegistry.Instance.getFileProxy(file);
      if (proxy != null && (proxy.flush() || !proxy.isDirty())) {
        ((FileStorage)storage).setDirty(false, false);
      }
    }

    public void SaveStorageFile(int id) {
      SaveStorageFile(FindById(id) as IDSStorage);
    }

    /// <summary>
    /// Saves a storage unless its project keeps diagrams read-only.
    /// </summary>
    public void SaveStorage(IDSStorage storage) {
      if (storage != null && !IsDiagramInReadonlyMode(storage)) {
        SaveStorageFile(storage);
      }
    }

    public void SaveStorage(int id) {
      SaveStorage(FindById(id) as IDSStorage);
    }

    internal void SaveLibraryDiagramsFromFolder(string folderPath, bool onlyDirty) {
      foreach (FileStorage storage in storagesInFolder(folderPath)) {
        if (storage.IsLibrary && (!onlyDirty || storage.isDirty())) {
          SaveStorageFile(storage);
        }
      }
    }

    internal void RemoveDiagramsFromFolder(string folderPath) {
      foreach (FileStorage storage in storagesInFolder(folderPath)) {
        if (storage is IDSDiagram) {
          storage.Unlink();
          CacheManager.LoaderCache.unregisterLoader(storage);
        }
      }
    }

    private ArrayList storagesInFolder(string folderPath) {
      ArrayList result = new ArrayList();
      foreach (object storage in CacheManager.DSModelCache.GetDiagrams()) {
        result.Add(storage);
      }
      foreach (object storage in CacheManager.DSModelCache.GetPackages()) {
        result.Add(storage);
      }
      for (int i = result.Count - 1; i >= 0; i--) {
        string file = ((FileStorage)result[i]).GetDataFile();
        if (file == null || !file.StartsWith(folderPath)) {
          result.RemoveAt(i);
        }
      }
      return result;
    }

    public bool IsDirty(int id) {
      return IsDirty(FindById(id) as IDSStorage);
    }

    public bool IsDirty(IDSStorage storage) {
      FileStorage fileStorage = storage as FileStorage;
      return fileStorage != null && fileStorage.isDirty();
    }

    /// <summary>
    /// True when the storage's project is set to keep its diagrams read-only
    /// ("General.ReadonlyDiagrams").
    /// </summary>
    public bool IsDiagramInReadonlyMode(IDSStorage storage) {
      string project = DSUtils.FilesAndDiagrams.GetProjectNameForElement(storage);
      if (project == null) {
        return false;
      }
      if (!myProjectToRODiagramsFlag.Contains(project)) {
        myProjectToRODiagramsFlag[project] = DSUtils.GetConfigBool(project, "General.ReadonlyDiagrams", false);
      }
      return (bool)myProjectToRODiagramsFlag[project];
    }

    /// <summary>
    /// Asks the IDE to let the storages' files be edited (source control check-out).
    /// </summary>
    internal bool QueryEdit(ICollection storages) {
      ArrayList files = new ArrayList();
      foreach (IDSStorage storage in storages) {
        files.Add(storage.GetDataFile());
      }
      return queryEditFiles(files);
    }

    internal bool QueryEditForRename(IDSDiagram diagram) {
      ArrayList files = new ArrayList();
      files.Add(diagram.GetDataFile());
      return queryEditFiles(files);
    }

    internal bool QueryEditForRename(ArrayList files) {
      return queryEditFiles(files);
    }

    private bool queryEditFiles(ArrayList files) {
      if (files.Count == 0) {
        return true;
      }
      IIdeService service = Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
      if (service == null) {
        return true;
      }
      QueryEditResultFlags flags;
      QueryEditResult result = service.QEQS_QueryEditFiles((string[])files.ToArray(typeof(string)), QueryEditFlags.AllowInMemoryEdits, new bool[files.Count], out flags);
      return result == QueryEditResult.EditOk;
    }
    #endregion

    #region renaming and reset
    /// <summary>
    /// Points references to elements of the renamed project at the new project name.
    /// </summary>
    public void RenameProjectReferences(string oldProjectName, string newProjectName) {
      string oldProject = UniqueNameUtil.buildProjectPUIN(oldProjectName, false);
      string newProject = UniqueNameUtil.buildProjectPUIN(newProjectName, false);
      string oldPart = ":" + UniqueNameUtil.getExternalProjectName(oldProjectName) + ":";
      string newPart = ":" + UniqueNameUtil.getExternalProjectName(newProjectName) + ":";
      foreach (string uid in CacheManager.ReferenceCache.allReferences()) {
        IDSElement reference = FindByUid(uid);
        if (reference == null || reference.OriginUid == null) {
          continue;
        }
        if (reference.OriginUid == oldProject) {
          reference.OriginUid = newProject;
        } else if (reference.OriginUid.IndexOf(oldPart) != -1) {
          reference.OriginUid = reference.OriginUid.Replace(oldPart, newPart);
        }
      }
    }

    /// <summary>
    /// Forgets every element, loader and reference, e.g. when the projects are closed.
    /// </summary>
    internal void TotalReset() {
      CacheManager.Instance.totalReset();
      myDelta.reset();
      myProjectToRODiagramsFlag.Clear();
      myRenamedFolders.Clear();
    }
    #endregion

    internal FileProxy getFileProxy(IDSElement dsElement) {
      IDSStorage storage = DSUtils.getStorage(dsElement);
      // A diagram whose metaclass is not set yet has no file name.
      if (storage == null || (storage is IDSDiagram && storage.getProperty("$metaclass") == null)) {
        return null;
      }
      return FileRegistry.Instance.getFileProxy(storage.GetDataFile());
    }
  }
}
