/*
 * Models one design-model package as a folder on disk with a data file, arranged in a tree whose
 * root stands for a project or library. Path, qualified name and Uid are all derived from the
 * parent chain and the package name. The Path and root path are cached until revive or a rename
 * clears them. Reading the children rescans the folder, adding child packages and loading diagram
 * files. A rename of "$name" runs in order through MoveFolder_Exclude, setName (which moves the
 * folder through MoveFolder_Move and then revives the subtree), and MoveFolder_AfterMove or
 * MoveFolder_IncludeFallback. The finally block of setProperty then resets the name, the Uid and
 * the loader to the outcome.
 */
using System;
using System.IO;
using System.Collections;
using System.Text;
using Elrevia.Together.DesignModel.DSModel;
using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Resources;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.DesignModel.DSModel.Impl.unified;
using Elrevia.Together.InternalAPI.Util.Persistence;


namespace Elrevia.Together.DesignModel.DSModel.Impl {
  internal class DSPackage : FileStorage, IDSPackage {
    /// <summary>
    /// Resource string read once per type; createNewName appends 1, 2, … to it until it finds a
    /// name that is free in the parent folder.
    /// </summary>
    private static readonly String NAMESPACE_PREFIX = Elrevia.Together.OpenAPI3.Resources.ResourcesAccess.ResManager.CoreResourceProvider().GetString("package.defaultName");

    /// <summary>
    /// Set true after the first preloadDirectoryDiagrams call, even if that scan stopped on an
    /// exception, so later calls skip the folder scan.
    /// </summary>
    private bool myChildDiagramsEnumeratedFlag = false;
    /// <summary>
    /// Typed copy of the base parent that setParent keeps in step; null marks the root package,
    /// which IsProject, getQualifiedName, Path and buildNewUid all test.
    /// </summary>
    private DSPackage myParent = null;
    private String myName = null;
    private String myProjectName = null;
    private bool myLibraryFlag = false;
    /// <summary>
    /// Cache for getRootPath, reset by revive and by setName on a root package so the next read
    /// asks the project again.
    /// </summary>
    private String myRootPath = null;
    /// <summary>
    /// Cache for Path; setting it to null forces the parent chain to be walked again on the next
    /// read, which revive and setName rely on after a move.
    /// </summary>
    private String myPath = null;
    /// <summary>
    /// Dirty state kept by this class alone, read by isDirty and written by setDirty.
    /// </summary>
    private bool myDirtyFlag = false;
    /// <summary>
    /// Raised by setName while the folder is being moved; updateContent returns at once while it is
    /// set, so the half-moved folder is not enumerated.
    /// </summary>
    private bool myUpdateBlockade = false;

    // only during rename to preserve path to preserve old path during rename process
    private String myPreservedCurrentPath = null;
    // only during rename to preserve data file path during rename process
    private String myPreservedDataFilePath = null;
    // only during rename to preserve old project name during rename process
    private String myPreservedProjectName = null;

    /// <summary>
    /// The name falls back to createNewName, which looks in the parent's folder, so a null name
    /// needs a parent. Without a uin, the Uid is built from the parent's qualified name joined with
    /// the name, e.g. parent "a.b" and name "c" give "a.b.c", while a root parent ("") gives just
    /// "c"; the location passed is "src". A null projectName is taken from the parent.
    /// </summary>
    public DSPackage(DSPackage parent, String name, String uin, String projectName, bool isLibrary)
      : base(parent, uin, -2, null) {
      myParent = parent;
      if (name == null) {
        myName = createNewName();
      } else {
        myName = name;
      }
      if (uin == null) {
        String parentQualifiedName = parent.getQualifiedName();
        // A root parent has an empty qualified name, so no leading dot is written.
        String getqualifiedName = (parentQualifiedName.Equals(""))
                                  ? myName : parentQualifiedName + "." + myName;
        Uid = UniqueNameUtil.buildPackagePUIN(parent.Project, getqualifiedName, "src");
      }
      myLibraryFlag = isLibrary;
      myProjectName = (projectName == null) ? parent.Project : projectName;
    }

    /// <summary>
    /// Registers a loader for this package's data file under Uid, then loads the file or, if it is
    /// missing, creates its proxy and marks it dirty so it is written later. The model delta is
    /// frozen during this work. Returns true on success and false when any exception is caught and
    /// logged.
    /// </summary>
    internal bool initializeStorage() {
      bool retcode = false;
      // Remembers whether the delta was already frozen, so the finally block only unfreezes what
      // this call froze and an outer freeze survives.
      bool freeze = DSModelImpl.Instance.isDeltaFrozen();
      try {
        String datafilePath = GetDataFile();
        FileProxy dataFile = FileRegistry.Instance.createFileProxy(datafilePath);
        bool fileExists = System.IO.File.Exists(datafilePath);
        UnifiedDiagramDataLoader diagramdataloader =
          Elrevia.Together.DesignModel.DSModel.Impl.unified.PersistenceFactory.createDiagramLoader(
            this, datafilePath, fileExists);
        // The loader is registered before Load runs, so lookups by Uid during loading already find
        // it.
        CacheManager.LoaderCache.registerLoader(Uid, diagramdataloader);
        DSModelImpl.Instance.freezeDelta();
        if (fileExists) {
          diagramdataloader.Load();
        } else {
          // No file yet: the proxy is touched and flagged dirty, and the actual write is left to
          // the file registry.
          dataFile.touch();
          dataFile.setDirty(true);
        }
        retcode = true;
      }
      catch (Exception e) {
        GlobalLog.Instance.Trace(Log.Level.HighSeverityError, "Host error", "DSModel", this,
                        "Failed to initialize storage, exception follows");
        GlobalLog.Instance.TraceException("DSUtils", this, e);
      }
      finally {
        if (!freeze) {
          DSModelImpl.Instance.unfreezeDelta();
        }
      }
      return retcode;
    }


    /// <summary>
    /// Computed once and cached in myPath: the parent's Path (or the root folder for a root
    /// package) combined with a folder name. A non-library root adds "" and so equals the model
    /// support folder, while a library root adds its own name. For example, root "C:\m" and child
    /// "a" give "C:\m\a". The setter does nothing.
    /// </summary>
    public override String Path {
      get {
        if (myPath == null) {
          String parentPath = myParent != null ? myParent.Path : getRootPath();
          String folderName;
          if (!IsLibrary) {
            folderName = (myParent == null) ? "" : myName;
          }
          else {
            folderName = (myName == null) ? "" : myName;
          }
          myPath = System.IO.Path.Combine(parentPath, folderName);
        }

        return myPath;
      }
      set {
      }
    }

    public override String FullPath {
      get {
        return Path;
      }
    }

    /// <summary>
    /// Recomputes identity after a folder move: it takes the parent's Project, clears both path
    /// caches, and reruns setParent to rebuild Uid. If the data file path changed, the old file is
    /// registered as deleted and the new one as new. Then it recurses into child packages and
    /// re-registers child diagrams.
    /// </summary>
    internal void revive() {
      // Captured before the caches are cleared, so it still holds the path from before the move.
      string oldDataFile = GetDataFile();
      if (Parent != null) {
        Project = ((DSPackage)Parent).Project;
      }
      myRootPath = null;
      myPath = null;
      setParent(ParentImpl);
      FileRegistry registry = FileRegistry.Instance;
      if (!String.Equals(oldDataFile, GetDataFile())) {
        registry.getFileChanges().registerDeletedFile(registry.getFileProxy(oldDataFile));
        registry.getFileChanges().registerNewFile(registry.createFileProxy(GetDataFile()));
      }

      String oldpath;
      String newpath;
      foreach (DSBaseElement dse in Children) {
        if (dse is DSPackage) {
          ((DSPackage)dse).revive();
        }
        if (dse is DSDiagram) {
          oldpath = ((DSDiagram)dse).CachedFullPath;
          newpath = DSUtils.FilesAndDiagrams.GetDiagramDataFile((DSDiagram)dse);
          // A diagram whose cached path differs from its new data file path, or either path is
          // unknown, is re-registered under the new file and marked changed so it is written
          // there.
          if (!String.Equals(oldpath, newpath) || oldpath == null || newpath == null) {
            registry.getFileChanges().registerDeletedFile(registry.getFileProxy(oldpath));
            ((DSDiagram)dse).CachedFullPath = null;
            registry.getFileChanges().registerNewFile(registry.createFileProxy(newpath));
            DSModelImpl.Instance.registerChanged(dse, false);
          }
        }
      }
    }

    /// <summary>
    /// Depth-first save: the package's own storage file first, then every child package subtree and
    /// every child diagram.
    /// </summary>
    internal void saveChildDiagrams() {
      DSModelImpl.Instance.SaveStorageFile(this);
      foreach (DSBaseElement dse in Children) {
        if (dse is DSPackage) {
          ((DSPackage)dse).saveChildDiagrams();
        }
        if (dse is DSDiagram) {
          DSModelImpl.Instance.SaveStorageFile((DSDiagram)dse);
        }
      }
    }

    /// <summary>
    /// Library roots live in the shared libraries model support folder, and project packages in
    /// their project's model support folder; the result is cached in myRootPath.
    /// </summary>
    private String getRootPath() {
      if (myRootPath == null) {
        myRootPath = IsLibrary
                       ? IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath()
                       : IdeProject.ModelSupportPath;
      }
      return myRootPath;
    }

    /// <summary>
    /// Looked up by project name on every read; it can be null when no such project is open, which
    /// getUmlVersion checks.
    /// </summary>
    internal IIdeProject IdeProject
    {
      get {
        return ProjectManagerAccess.Instance.IdeGroup.GetProject(Project);
      }
    }

    public String Project {
      get {
        return myProjectName;
      }
      set {
        myProjectName = value;
      }
    }

    public override bool IsLibrary {
      get {
        return myLibraryFlag;
      }
    }

    public bool IsProject {
      get {
        return myParent == null;
      }
    }

    /// <summary>
    /// Only the root asks the IDE project, giving VERSION_UNSPECIFIED if the project is not found;
    /// every other package climbs the parent chain until it reaches the root.
    /// </summary>
    public override UMLVersion getUmlVersion() {
      if (IsProject) {
        UMLVersion version = UMLVersion.VERSION_UNSPECIFIED;
        IIdeProject project = IdeProject;
        if (project != null) {
          version = project.TGProject.UMLVersion;
        }
        return version;
      }
      return Parent.getUmlVersion();
    }

    /// <summary>
    /// A package's file name is fixed to the default diagram file name; assigning one throws.
    /// </summary>
    public override String FileName {
      get {
        return Elrevia.Together.OpenAPI3.Model.Elements.DiagramName.DEFAULT_FILE;
      }
      set {
        throw new Exception("Thou art arrogant mortal, do not thou dare seting me name");
      }
    }

    public String QualifiedName {
      get {
        return getQualifiedName();
      }
    }

    /// <summary>
    /// Builds the dotted name from the root down, leaving out the root: root → "a" → "b" gives "a"
    /// (empty prefix, no dot) and then "a" + "." + "b" = "a.b".
    /// </summary>
    internal String getQualifiedName() {
      if (myParent == null) {
        return "";
      }
      StringBuilder qualifiedName = new StringBuilder(myParent != null
                                                      ? myParent.getQualifiedName()
                                                      : "");
      if (qualifiedName.Length > 0) {
        qualifiedName.Append('.');
      }
      qualifiedName.Append(myName);
      return qualifiedName.ToString();
    }

    /// <summary>
    /// Root packages refuse deletion, and nothing happens while the model has deletion disabled.
    /// Otherwise the loader is removed, children are deleted, the package is detached, file and
    /// directory deletions are registered, the folder is excluded from the project and removed from
    /// disk, and a Deleted folder event is fired. An IOException is logged and gives false,
    /// although the model detachment has already happened.
    /// </summary>
    protected override bool DoDelete() {
      if (Parent == null) {
        // we cannot delete the RootPackage of a project or library
        return false;
      }
      bool retcode = false;

      if (!DSModelImpl.Instance.DeleteDisabled) {
        // The loader is unregistered while Uid still identifies this package.
        CacheManager.LoaderCache.unregisterLoader(this);
        Clear();
        Children.Clear();
        // cache the path while the parent is still set
        myPath = Path;
        ((DSBaseElement)Parent).RemoveChild(this);
        setParent(null);
        myParent = null;
        try {
          FileProxy proxy = FileRegistry.Instance.getFileProxy(GetDataFile());
          if (proxy != null) {
            FileRegistry.Instance.getFileChanges().registerDeletedFile(proxy);
          }
          FileProxy dirProxy =
            FileRegistry.Instance.getDirectoryProxy(Path);
          if (dirProxy != null) {
            dirProxy.Delete();
            dirProxy.setDirty(false);
            FileRegistry.Instance.getFileChanges().registerDeletedFile(dirProxy);
          }

          IIdeProject project =
            ProjectManagerAccess.Instance.IdeGroup.GetProject(Project);
          if (project != null) {
            // Excluded from the IDE project before the disk folder is removed.
            DSUtils.FilesAndDiagrams.ExcludeFolderFromProject(project, Path);
          }

          if (Directory.Exists(Path)) {
            // Recursive delete: files inside the folder that the project never listed are removed
            // as well.
            Directory.Delete(Path, true);
          }
          // Path here is the value cached before detaching, so the event names the folder that was
          // removed.
          FileChangeInfo info = new FileChangeInfoImpl("delm", this);
          DSModelImpl.Instance.fireFolderChanged(
            Path,
            FileChangeKind.Deleted,
            info);
          retcode = true;
        }
        catch (IOException e) {
          GlobalLog.Instance.Trace(Log.Level.MediumSeverityError, "Host error", "DSModel", this,
                          "DSPackage.Delete failed to delete folder",
                          "Failed to delete disk folder: {0}", new Object[] { Path });
          GlobalLog.Instance.TraceException("DSModel", this, e);
        }
      }
      return retcode;
    }

    /// <summary>
    /// Iterates a copy because each element.Delete can remove that element from Children during the
    /// loop.
    /// </summary>
    private void Clear() {
      IList list = new ArrayList(Children);
      foreach (IDSElement element in list) {
        element.Delete();
      }
    }

    /// <summary>
    /// Keeps myParent in step with the base parent. Detaching (null) leaves Uid as it is. Attaching
    /// requires a DSPackage parent and, if the package has a name, rebuilds Uid from the parent's
    /// qualified name and rehashes the cache entry for Id so lookups by the new uid work.
    /// </summary>
    internal override void setParent(DSBaseElement parent) {
      base.setParent(parent);
      if (parent == null) {
        myParent = null;
        return;
      }
      else {
        myParent = (DSPackage)parent;
      }
      if (myName != null) {
        String parentQualifiedName = ((DSPackage)parent).getQualifiedName();
        String getqualifiedName = (parentQualifiedName.Equals(""))
                                  ? myName : parentQualifiedName + "." + myName;
        Uid = buildNewUid(((DSPackage)parent).Project, getqualifiedName, "src");
        CacheManager.DoubleCache.rehash(Id);
      }
    }

    /// <summary>
    /// An invalid file name is rejected, and a root package accepts any valid name. For other
    /// packages, when the data file exists, the user is asked to allow edits on the collected
    /// paths; the target folder in the parent must also be free as both a file and a directory. Any
    /// exception during these checks gives false.
    /// </summary>
    public override bool CanSetName(String name) {
      bool retcode = true;
      if (!DSUtils.FilesAndDiagrams.validateFilename(name)) {
        return false;
      }
      if (IsProject) {
        return true;
      }
      //
      // try to query edit all files that need to be renamed prior to the
      // rename operation, so that the user is prompted and has a chance to say no
      //
      string srcDataFile = GetDataFile();
      try {
        if (File.Exists(srcDataFile)) {
          ArrayList childDirectories = new ArrayList();
          ArrayList childFiles = new ArrayList();
          collectChildFiles("", Path, childFiles, childDirectories);
          if (!DSModelImpl.Instance.QueryEditForRename(childDirectories)) {
            retcode = false;
          }
        }
        if (retcode) {
          // For example, parent "C:\m" and name "b" check "C:\m\b".
          String strDestination = System.IO.Path.Combine(((DSPackage)ParentImpl).Path, name);
          if (Directory.Exists(strDestination) || File.Exists(strDestination)) {
            retcode = false;
          }
        }

      }
      catch (Exception) {
        retcode = false;
      }
      return retcode;
    }

    /// <summary>
    /// Pre-order walk: the folder itself is added first, then its project-listed files, then each
    /// subfolder recursively. All paths are made relative to basepath, so the starting folder
    /// itself becomes "" when it equals basepath.
    /// </summary>
    private void collectChildFiles(String basepath, String path, ArrayList outDirectories, ArrayList outFiles) {
      outDirectories.AddRange(stripBasePath(basepath, new String[] { path }));
      outFiles.AddRange(stripBasePath(basepath, GetDirectoryFiles(path)));
      String[] dirs = Directory.GetDirectories(path);
      foreach (String d in dirs) {
        collectChildFiles(basepath, d, outDirectories, outFiles);
      }
    }

    /// <summary>
    /// Keeps only the files the project reports as contained; it casts the project to
    /// VFS.PlatformProject, so a project must be found for Project.
    /// </summary>
    private String[] GetDirectoryFiles(String path) {
      String[] files = Directory.GetFiles(path);
      ArrayList found = new ArrayList(files.Length);
      IIdeProject project = ProjectManagerAccess.Instance.SupportedGroup.GetProject(Project);
      foreach (String f in files) {
        if (((VFS.PlatformProject)project).Contains(f)) {
          found.Add(f);
        }
      }
      return (String[])found.ToArray(typeof(String));
    }

    /// <summary>
    /// Returns true at the first relative path that exists under basepath as a file or folder, and
    /// false for an empty collection.
    /// </summary>
    private bool checkExistence(String basepath, ICollection relativePaths) {
      bool retcode = false;
      foreach (String p in relativePaths) {
        String path = System.IO.Path.Combine(basepath, p);
        if (File.Exists(path) || Directory.Exists(path)) {
          retcode = true;
          break;
        }
      }
      return retcode;
    }

    /// <summary>
    /// Cuts basepath.Length characters and any leading separators from each path, which assumes
    /// every path starts with basepath: "C:\m" and "C:\m\a\x.txt" give "a\x.txt".
    /// </summary>
    private ICollection stripBasePath(String basepath, String[] files) {
      ArrayList col = new ArrayList();
      foreach (String f in files) {
          col.Add(f.Substring(basepath.Length).TrimStart(System.IO.Path.DirectorySeparatorChar));
      }
      return col;
    }

    /// <summary>
    /// Only a "$name" change to a different value takes the rename path; every other property, or
    /// the same name, goes straight to the base.
    /// </summary>
    public override void setProperty(String propertyName, String propertyValue) {
      bool success = false;
      //
      // PACKAGE RENAME
      //
      // We must handle with extreme care:
      //   1. all custom properties referencing this package in a path-like style
      //   2. all diagrams in the package hierarchy
      //   3. all files in the package hierarchy
      //   4. IIdeProject, IIdeGroup, IIdeModelSupportGroup references to files and folders within this package
      //
      if ("$name".Equals(propertyName) &&
            Name != propertyValue) {
        // srcName holds the old name and becomes the new one only once setName succeeds, so the
        // finally block restores the old name if the rename fails or throws.
        String srcName = myName;
        myPreservedCurrentPath = Path;
        myPreservedDataFilePath = GetDataFile();
        // very important to unregister loaders before changing the uid
        CacheManager.LoaderCache.unregisterLoader(this);
        try {
          // remember the references pointing to source and diagrams in the source package,
          // if any of them is external to us, we cannot rely on the diagram-based loader tricks
          IEnumerable affectedPackageReferences = DSModelImpl.Instance.FindReferencesByOrigin(Uid);
          String diagramuid = null;
          IEnumerable diagramPackageReferences = null;
          // The loop does not stop early, so with several default-diagram children the last one
          // found is used.
          foreach (IDSElement child in this.Children) {
            if ((child is IDSDiagram) && child.getProperty("$defaultDiagram") != null) {
              diagramuid = child.Uid;
            }
          }
          if (diagramuid != null) {
            diagramPackageReferences = DSModelImpl.Instance.FindReferencesByOrigin(diagramuid);
          }

          // A root package's Project is its project name, so it changes together with the name;
          // the old value is kept for RenameProjectReferences in setName.
          if (IsProject) {
            myPreservedProjectName = myProjectName;
            myProjectName = propertyValue;
          }
          MoveFolder_Exclude();
          myName = propertyValue;
          // Name and Uid switch to the new values before setName, so the moved folder, revive and
          // the rehashed cache all work with the new identity.
          Uid = buildNewUid(Project, getQualifiedName(), getLocation());
          CacheManager.DoubleCache.rehash(Id);
          if (setName(propertyValue)) {
            DSModelImpl.Instance.registerRenamed(myPreservedCurrentPath, Path);
            base.setProperty(propertyName, propertyValue);
            srcName = propertyValue;
            DSDiagramElement affectedElement;
            foreach (String affectedUid in affectedPackageReferences) {
              affectedElement = (DSDiagramElement)DSModelImpl.Instance.FindByUid(affectedUid);
              if (affectedElement != null) {
                GlobalLog.Instance.Trace(Log.Level.Info, "Info", "DSModel", this,
                                "Package rename",
                                "Notifying of change: reference to {0} in file {1}",
                                new object[] {
                                  affectedElement.OriginUid,
                                  affectedElement.Storage.GetDataFile()
                                });
                // Each referencing element gets the new dotted name and is marked changed so its
                // file is saved with it.
                affectedElement.setProperty("@__package_fqn", getQualifiedName());
                DSModelImpl.Instance.registerChanged(affectedElement, false);
              }
            }
            if (diagramPackageReferences != null) {
              foreach (String affectedUid in diagramPackageReferences) {
                affectedElement = (DSDiagramElement)DSModelImpl.Instance.FindByUid(affectedUid);
                if (affectedElement != null) {
                  GlobalLog.Instance.Trace(Log.Level.Info, "Info", "DSModel", this,
                                  "Package rename",
                                  "Notifying of change: reference to {0} in file {1}",
                                  new object[] {
                                    affectedElement.OriginUid,
                                    affectedElement.Storage.GetDataFile()
                                  });
                  affectedElement.setProperty("@__package_fqn", getQualifiedName());
                  DSModelImpl.Instance.registerChanged(affectedElement, false);
                }
              }
            }
            success = true;
          }
          else {
            success = false;
          }
        }
        finally {
          // fix uid and name if needed
          myName = srcName;
          // Rebuilt from whichever name srcName ended with, so after a failure the Uid matches the
          // old folder again.
          Uid = buildNewUid(Project, getQualifiedName(), getLocation());
          CacheManager.DoubleCache.rehash(Id);
          if (!success) {
            // On failure the old folder is included again, and the listener and revert flags that
            // MoveFolder_Exclude turned off are restored.
            MoveFolder_IncludeFallback();
          }
          // A fresh loader is registered under the final Uid for the current data file, with false
          // in the argument initializeStorage uses for file existence.
          UnifiedDiagramDataLoader newdiagramdataloader = PersistenceFactory.createDiagramLoader(this, GetDataFile(), false);
          CacheManager.LoaderCache.registerLoader(Uid, newdiagramdataloader);

          if (!IsProject) {
            // may not be a project since we allow rename to late (after save) and will choke on this event
            FileChangeInfo info = new FileChangeInfoImpl("delm", this);
            DSModelImpl.Instance.fireFolderChanged(myPreservedCurrentPath, FileChangeKind.Deleted, info);
            DSModelImpl.Instance.fireFolderChanged(Path, FileChangeKind.Added, info);
          }
        }
      }
      else {
        base.setProperty(propertyName, propertyValue);
      }
    }

    /// <summary>
    /// Root packages get a project uid built from Project and the library flag; others get a
    /// package uid from Project, the dotted name and "src" or "lib".
    /// </summary>
    private String buildNewUid(String project, String qualifiedName, String location) {
      String uid = null;

      if (myParent == null) {
        uid = UniqueNameUtil.buildProjectPUIN(Project, IsLibrary);
      }
      else {
        uid = UniqueNameUtil.buildPackagePUIN(Project, qualifiedName, location);
      }
      return uid;

    }

    /// <summary>
    /// "$name", "$Path" and "$file" come from this package's own state; all other names go to the
    /// base.
    /// </summary>
    public override String getProperty(String propertyName) {
      String retcode = null;
      switch (propertyName) {
        case "$name":
          retcode = Name;
          break;
        case "$Path":
          retcode = FullPath;
          break;
        case "$file":
          retcode = GetDataFile();
          break;
        default:
          retcode = base.getProperty(propertyName);
          break;
      }
      return retcode;

    }

    public String getLocation() {
      if (!IsLibrary) {
        return "src";
      }
      else {
        return "lib";
      }
    }

    /// <summary>
    /// Before the base list is returned, updateContent brings the children in line with the current
    /// folder on disk.
    /// </summary>
    public override ICollection GetChildElements() {
      if (Parent == null) {
        //
        // IMPORTANT:
        // keep this: we need to prime the NewElementListener for projects
        // after our model source folder has been discovered and included in project
        IIdeProject project = ProjectManagerAccess.Instance.SupportedGroup.GetProject(Project);
        if (project != null) {
          var files = ((VFS.PlatformProject)project).Files;
        }
      }
      updateContent();
      return base.GetChildElements();
    }

    /// <summary>
    /// Runs its scan once per package: every file in the given folders that has no loader yet gets
    /// one, registered under the "view" uin built from the loader's uid. Files whose loader has no
    /// uid are skipped, and an exception ends the scan silently.
    /// </summary>
    private void preloadDirectoryDiagrams(String[] directories) {
      if (!myChildDiagramsEnumeratedFlag) {
        try {
          UnifiedDiagramDataLoader loader;
          foreach (String d in directories) {
            foreach (String file in Directory.GetFiles(d)) {
              loader = CacheManager.LoaderCache.getLoaderByPath(file);
              if (loader == null) {
                loader = PersistenceFactory.createDiagramLoader(file);
                if (loader.getUid() != null) {
                  CacheManager.LoaderCache.registerLoader(
                      DSUtils.UinHelper.getUin(loader.getUid(), "view"),
                      loader);
                }
              }
            }
          }
        }
        catch (Exception) {
          // ignore
        }
      }
      myChildDiagramsEnumeratedFlag = true;
    }


    /// <summary>
    /// Syncs children with the folder, unless setName is moving it. If listing fails, the error is
    /// logged and the children stay unchanged. Each subfolder the project contains (or every
    /// subfolder when no project is found) becomes a child package unless its uid is already known.
    /// Each file is loaded through LoadDiagram, and the resulting diagrams are checked against the
    /// project.
    /// </summary>
    private void updateContent() {
      if (myUpdateBlockade) {
        return;
      }
      IIdeProject project = ProjectManagerAccess.Instance.SupportedGroup.GetProject(Project);
      String path = Path;
      String[] files = null;
      String[] directories = null;
      try {
        files = Directory.GetFiles(path);
        directories = Directory.GetDirectories(path);
      }
      catch (IOException e) {
        GlobalLog.Instance.TraceException("DSModel", this, e);
        return;
      }
      for (int i = 0; i < directories.Length; i++) {
        if (project != null && !DSUtils.FilesAndDiagrams.ContainsFolder(project, directories[i])) {
          continue;
        }
        String normdir = directories[i].TrimEnd(System.IO.Path.DirectorySeparatorChar);
        // Takes the last path segment: "C:\m\a\b\" trims to "C:\m\a\b", and the text after the
        // last separator is "b".
        String name = normdir.Substring(normdir.LastIndexOf(System.IO.Path.DirectorySeparatorChar)).
                          Trim(System.IO.Path.DirectorySeparatorChar);

        String qualifiedName = DSUtils.PathConversion.pathToNamespace(normdir, Project, IsLibrary);
        String location = IsLibrary ? "lib" : "src";
        // Built the same way as the uids of child packages, so a folder seen before maps to the
        // same uid and the FindByUid check below finds it.
        String packageUid = UniqueNameUtil.buildPackagePUIN(Project, qualifiedName, location);
        if (DSModelImpl.Instance.FindByUid(packageUid) != null) {
          // prevent children from being loaded more than once!
          continue;
        }
        DSPackage childPackage = (DSPackage)DSModelImpl.Instance.CreatePackage(
                                                               this,
                                                               name,
                                                               packageUid,
                                                               Project,
                                                               IsLibrary);
        // Children.Contains goes through Equals, which compares Uid.
        if (!Children.Contains(childPackage)) {
          AddChild(childPackage, null, false);
        }
      }
      for (int i = 0; i < files.Length; i++) {
        String file = files[i];
        FileStorage storage = (FileStorage)DSModelImpl.Instance.LoadDiagram(file, this, false, false);
        if (storage is IDSDiagram) {
          //
          // integrity check: if not a default diagram file
          // and not in project - remove diagram
          // only non default diagram files are deleted when their file is erased
          //
          if (storage.getProperty("$defaultDiagram") != null) {
            // A default diagram found on disk is put back into the project, while other diagrams
            // missing from the project are unlinked from the model.
            DSUtils.FilesAndDiagrams.IncludeDiagramFileInProject(storage, true);
          }
          else if (project != null && !((VFS.PlatformProject)project).Contains(file)) {
            storage.Unlink();
            continue;
          }
        }
      }
    }

    /// <summary>
    /// The undo or redo of a design package's rename has put its files back in the folder it was
    /// renamed from or to: the package follows them there as the rename moved it (its diagrams
    /// read again from the folder, as MoveFolder_Exclude and MoveFolder_AfterMove do), so the model
    /// sees it renamed and its elements kept.
    /// </summary>
    internal void followUndoneRename(String folder) {
      // Path is still the cached folder from before the rename at this point; revive clears the
      // cache below.
      DSModelImpl.Instance.RemoveDiagramsFromFolder(Path + System.IO.Path.DirectorySeparatorChar);
      CacheManager.LoaderCache.unregisterLoader(this);
      // The deletion is registered under the old Uid, before the name and Uid change.
      DSModelImpl.Instance.registerDeleted(this, true);
      // The new name is the last segment of the folder that holds the files now.
      myName = new DirectoryInfo(folder).Name;
      Uid = buildNewUid(Project, getQualifiedName(), getLocation());
      CacheManager.DoubleCache.rehash(Id);
      revive();
      updateChildrenAfterRename();
      CacheManager.LoaderCache.registerLoader(Uid, PersistenceFactory.createDiagramLoader(this, GetDataFile(), false));
      DSUtils.FilesAndDiagrams.HandleFolderAdded(folder, true);
    }

    /// <summary>
    /// Only direct child packages are visited here; their revive recurses into the deeper levels,
    /// and each child's cache entry is rehashed under its new uid.
    /// </summary>
    private void updateChildrenAfterRename() {
      DSPackage package;
      foreach (DSBaseElement child in Children) {
        if (child is IDSPackage) {
          package = (DSPackage)child;
          package.revive();
          CacheManager.DoubleCache.rehash(package.Id);
        }
      }
    }

    // ########################################
    //
    // package renaming
    //
    // ########################################

    internal String Name {
      get {
        return myName;
      }
    }

    /// <summary>
    /// First step of a rename: it turns off the notification listener and revert, closes open
    /// documents under the old folder, and registers that folder as deleted. It then excludes the
    /// folder from the model, putting its diagram paths into the delta and unlinking the diagrams
    /// without deleting their files. Listener and revert stay off until MoveFolder_AfterMove or
    /// MoveFolder_IncludeFallback runs.
    /// </summary>
    private void MoveFolder_Exclude() {
      DSModelImpl.Instance.disableNotificationListener();
      DSModelImpl.Instance.RevertEnabled = false;
      IIdeProject project = ProjectManagerAccess.Instance.SupportedGroup.GetProject(Project);

	    FileRegistry registry = FileRegistry.Instance;
      registry.getDirectoryProxy(myPreservedCurrentPath).closeAllChildDocuments();
      registry.getFileChanges().registerDeletedFile(
          registry.getDirectoryProxy(myPreservedCurrentPath));
      try {
        DSModelImpl.Instance.DisableSave = true;
        ArrayList diagramPaths = new ArrayList();
	      // keep the paths of the child elements in order
	      // to enable delta to save deleted diagrams for undo!
        IList diagramFiles = DSUtils.FilesAndDiagrams.HandleFolderExcluded(Uid, myPreservedCurrentPath, diagramPaths);
 	      DSUtils.Move.AddDeletedFilesToDelta(diagramPaths);
        // do not physically delete the diagrams as we need them for undo
        // undo collects this list in Storage.DeletedChildren
        DSUtils.FilesAndDiagrams.UnlinkDiagrams(diagramFiles, false);
      }
      finally {
        // Saving is turned on again even if the exclusion throws.
        DSModelImpl.Instance.DisableSave = false;
      }
    }

    /// <summary>
    /// Tries the project's own folder rename first and, if that throws, copies the tree to newPath
    /// and includes the copy, leaving the old folder in place and showing a warning. Returns true
    /// in either case and false only if the copy also fails. The project is dereferenced, so it
    /// must be found.
    /// </summary>
    private bool MoveFolder_Move(String newPath, String oldPath) {
      bool retcode = false;
      IIdeProject project = ProjectManagerAccess.Instance.SupportedGroup.GetProject(Project);

      ArrayList childDirs = new ArrayList();
      ArrayList childFiles = new ArrayList();
      // Relative to oldPath, so oldPath itself appears as "" and the first CreateDirectory below
      // makes newPath itself, before any subfolder.
      collectChildFiles(oldPath, oldPath, childDirs, childFiles);
      try {
        DesignModelAccess.Model.disableNotificationListener();
        // Only the last segment of newPath is passed, so the folder keeps its parent.
        project.RenameFolder(oldPath, new DirectoryInfo(newPath).Name);
        retcode = true;
      }
      catch (Exception e) {
        try {
          String childpath;
          foreach (String p in childDirs) {
            childpath = System.IO.Path.Combine(newPath, p);
            Directory.CreateDirectory(childpath);
          }
          String sourcepath;
          String destpath;
          foreach (String p in childFiles) {
            sourcepath = System.IO.Path.Combine(oldPath, p);
            destpath = System.IO.Path.Combine(newPath, p);
            // File.Copy does not overwrite, so an existing destination file makes the whole
            // fallback fail.
            File.Copy(sourcepath, destpath);
          }
          project.IncludeFolder(newPath);
          retcode = true;
          showFolderCopiedMessage(e.Message);
        }
        catch (Exception) {
          retcode = false;
        }
      }
      finally {
        DesignModelAccess.Model.enableNotificationListener();
      }
      return retcode;
    }

    /// <summary>
    /// Literal "\n" sequences in the resource text become line breaks, and the exception message is
    /// appended after the warning.
    /// </summary>
    private void showFolderCopiedMessage(String msg) {
      IIdeService service = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
      String strWarning = ResourcesAccess.ResManager.CallerResourceProvider().GetString("warning.folders_were_copied");
      String strTitle = ResourcesAccess.ResManager.CallerResourceProvider().GetString("warning");
      service.ShowErrorMessageBox(strTitle, strWarning.Replace("\\n", "\n") + msg);
    }

    /// <summary>
    /// Closes a successful rename: it rebuilds the uin index for the new folder, reads it back into
    /// the model, and re-enables the listener and revert that MoveFolder_Exclude turned off.
    /// </summary>
    private void MoveFolder_AfterMove(String newPath) {
      CacheManager.Uin2fileCache.buildMergeIndex(Project, newPath);
      DSUtils.FilesAndDiagrams.HandleFolderAdded(newPath, true);
      DSModelImpl.Instance.enableNotificationListener();
      DSModelImpl.Instance.RevertEnabled = true;
    }

    /// <summary>
    /// Failure counterpart of MoveFolder_AfterMove: the old folder is included in the project again
    /// and read back into the model.
    /// </summary>
    private void MoveFolder_IncludeFallback() {
      IIdeProject project = ProjectManagerAccess.Instance.SupportedGroup.GetProject(Project);
      project.IncludeFolder(myPreservedCurrentPath);
      DSUtils.FilesAndDiagrams.HandleFolderAdded(myPreservedCurrentPath, true);
      DSModelImpl.Instance.enableNotificationListener();
      DSModelImpl.Instance.RevertEnabled = true;
    }

    /// <summary>
    /// setProperty has already stored the new name. A root package keeps its model support folder;
    /// any other package targets parent Path + newName, e.g. "C:\m\a" becomes "C:\m\b". After the
    /// move succeeds, directory and data file proxies are re-registered and the data file content
    /// is carried across. Then the subtree is revived and AfterMove finishes. An IOException is
    /// logged and returns false.
    /// </summary>
    protected bool setName(String newName) {
      String newPath;
      if (IsProject) {
        newPath = IdeProject.ModelSupportPath;
      }
      else {
        newPath = System.IO.Path.Combine(myParent == null ?
                               IdeProject.ModelSupportPath :
                               myParent.Path, newName);
      }
      bool retcode = false;
      try {
        myUpdateBlockade = true;
        // Cleared so that Path is recomputed from the new name after the move.
        myPath = null; // enforce recalculation of Path
        if (IsProject) {
          myRootPath = null;
        }
        if (MoveFolder_Move(newPath, myPreservedCurrentPath)) {
          // The blockade is lowered only here, after a successful move.
          myUpdateBlockade = false;

          // all done
    	    FileRegistry registry = FileRegistry.Instance;
          registry.getFileChanges().registerDeletedFile(
                  registry.getDirectoryProxy(myPreservedCurrentPath));
          // reset the directory proxy
          registry.createDirectoryProxy(Path);
          registry.getFileChanges().registerNewFile(registry.getDirectoryProxy(Path));
          String newDataFile = GetDataFile();
          IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(Project);
          // dirty move still part of modeling
          // needed to handle *.emx files properly
          String filename = System.IO.Path.GetFileName(myPreservedDataFilePath);
          String dstfile = System.IO.Path.Combine(Path, filename);
          // The old data file's content is read before its proxy is deleted, so it can be written
          // into the new proxy; with no old proxy, null content is written.
          FileProxy oldproxy = registry.getFileProxy(myPreservedDataFilePath);
          String modelContent = null;
          if (oldproxy != null) {
            modelContent = oldproxy.GetContent();
            oldproxy.DeleteInternal();
          }
          FileProxy syncProxy = registry.getFileProxy(newDataFile);

          // top-level packages can never be removed from the proxy hashtable,
          // so a deleted proxy must be unlinked before setContentSilent()
          if (syncProxy != null && syncProxy.isDeleted()) {
            FileRegistry.Instance.unlinkProxy(syncProxy);
          }

          syncProxy = registry.createFileProxy(newDataFile);
          syncProxy.setContentSilent(modelContent);

      	  IIdeService service = ServiceProvider.Instance.GetService(typeof(IIdeService)) as IIdeService;
          QueryEditResultFlags flags;
          // Asks the IDE to allow edits of the new data file under source control; the returned
          // flags are not examined.
          service.QEQS_QueryEditFile(newDataFile,
                                     QueryEditFlags.QF_EDIT_OK | QueryEditFlags.QF_FILE_TRACKED_BY_PROVIDER,
                                     true, out flags);
          // Rebuilds paths and Uid for this package and its diagrams in the new folder.
          revive();
          registry.getFileChanges().registerDeletedFile(registry.getFileProxy(myPreservedDataFilePath));
          registry.getFileChanges().registerNewFile(registry.getFileProxy(newDataFile));

          retcode = true;
          if (IsProject) {
            DSModelImpl.Instance.RenameProjectReferences(myPreservedProjectName, newName);
          }
          updateChildrenAfterRename();

          MoveFolder_AfterMove(newPath);

        }
      }
      catch (IOException e) {
        GlobalLog.Instance.TraceException("DSModel", this, e);
        retcode = false;
      }
      catch (UnauthorizedAccessException e) {
        // item opened but readonly
        GlobalLog.Instance.TraceException("DSModel", this, e);
      }
      return retcode;
    }

    /// <summary>
    /// Scans only the cached children, without a disk rescan, and returns the first diagram with a
    /// "$defaultDiagram" property, or null if there is none.
    /// </summary>
    public IDSDiagram DefaultDiagram {
      get {
        IDSDiagram retcode = null;
        foreach (Object childobj in GetCachedChildElements()) {
          if (childobj is IDSDiagram) {
            IDSDiagram diagram = (IDSDiagram)childobj;
            Object prop = diagram.getProperty("$defaultDiagram");
            if (prop != null) {
              retcode = diagram;
              break;
            }
          }
        }
        return retcode;
      }
    }

    /// <summary>
    /// The uid overloads pass a null metaclass to CreateElement; the metaclass overloads use the
    /// other CreateElement overload.
    /// </summary>
    public IDSDiagramElement CreateNode(IDSElement parent, String uid) {
      return CreateElement(parent, uid, null, false, false, null, false);
    }

    public IDSDiagramElement CreateNode(IDSElement parent, String uid, IDSElement anchor, bool before) {
      return CreateElement(parent, uid, null, false, false, anchor, before);
    }

    public IDSDiagramElement CreateNode(String metaclass, IDSElement parent, IDSElement anchor, bool before) {
      return CreateElement(metaclass, parent, false, false, anchor, before);
    }

    /// <summary>
    /// A null anchor places the new node without reference to a sibling.
    /// </summary>
    public IDSDiagramElement CreateNode(String metaclass, IDSElement parent) {
      return CreateNode(metaclass, parent, null, false);
    }

    public override bool isDirty() {
      return myDirtyFlag;
    }

    /// <summary>
    /// fileToo has no effect; only the package's own flag changes.
    /// </summary>
    public override void setDirty(bool dirty, bool fileToo) {
      myDirtyFlag = dirty;
    }

    /// <summary>
    /// An element arriving here with a uid still set is logged and removed from both caches. The
    /// deletion is then registered (with registerFile negated), and the package is marked changed
    /// so its file is saved.
    /// </summary>
    protected override void HandleDeletedElements(DSBaseElement objSender, bool registerFile) {
      if (objSender.Uid != null) {
        GlobalLog.Instance.Trace(Log.Level.LowSeverityError, "Logic error", "DSModel", this,
                        "DSPackage.HandleDeletedElements",
                        "objSender has non-null uid: {0}, removing it from cache",
                        new Object[] { objSender.Uid } );
        CacheManager.DoubleCache.remove(objSender.Uid);
        CacheManager.Uin2fileCache.releaseUid(objSender.Uid);
      }

      DSModelImpl.Instance.registerDeleted(objSender, !registerFile);
      DSModelImpl.Instance.registerChanged(this, false);
      //
      // Must remove in case we inherit from DSOrphan and
      // cause PSK to cache us, henceforth not triggering our
      // finalizer. Thus deleted element will the be listed in
      // our Children forever.
      //
      if (objSender is DSDiagramElement) {
        DSDiagramElement element = (DSDiagramElement)objSender;
        if (element.Parent == null) {
          Children.Remove(element);
        }
      }
    }

    /// <summary>
    /// After an element's id changes, the cache is rehashed for its uid and the uin-to-file entry
    /// for that uid is released.
    /// </summary>
    protected override void HandleSetIdElements(DSBaseElement objSender) {
      CacheManager.DoubleCache.rehash(objSender.Uid);
      CacheManager.Uin2fileCache.releaseUid(objSender.Uid);
    }

    public override String GetDataFile() {
      return DSUtils.FilesAndDiagrams.GetDiagramDataFile(this);
    }

    public override Object accept(IDSVisitor visitor) {
      return visitor.visitPackage(this);
    }

    public override int GetHashCode() {
      return base.GetHashCode();
    }

    /// <summary>
    /// Packages are equal when their Uids are equal, and objects of any other type never are; Uid
    /// must be non-null on this side.
    /// </summary>
    public override bool Equals(Object obj) {
      bool result = false;
      if (obj is DSPackage) {
        result = Uid.Equals(((DSPackage)obj).Uid);
      }
      return result;
    }

    /// <summary>
    /// Moves a child package's folder into this package's folder under the same name, e.g.
    /// "C:\m\x\c" into "C:\m\y" gives "C:\m\y\c". The folder is excluded first, then moved, then
    /// included again, and the child is revived. On an IOException the original folder is included
    /// again if it still exists, and false is returned. The listener is turned back on in every
    /// case.
    /// </summary>
    public bool scavengePackage(DSPackage packageChild) {
      bool result = false;
      String directory = packageChild.Path;
      String name = packageChild.Name;
      String destination = System.IO.Path.Combine(Path, name);
      try {
        IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(Project);
        DSModelImpl.Instance.disableNotificationListener();

        //first exclude from project, otherwise we might run into problems if performed other way round ...
        if (project != null) {
          DSUtils.FilesAndDiagrams.ExcludeFolderFromProject(project, directory);
        }
        Directory.Move(directory, destination);
        // second, re-include into project
        if (project != null) {
          project.IncludeFolder(destination);
        }
        
        packageChild.revive();
        result = true;
      }
      catch (IOException) {
        IIdeProject project = ProjectManagerAccess.Instance.IdeGroup.GetProject(Project);
        if (project != null && Directory.Exists(directory)) {
          project.IncludeFolder(directory);
        }
      }
      finally {
        DSModelImpl.Instance.enableNotificationListener();
      }
      return result;
    }

    /// <summary>
    /// Counts up from 1 until the prefixed name exists neither as a file nor as a folder in the
    /// parent's folder: if prefix+"1" exists, prefix+"2" is tried next.
    /// </summary>
    private String createNewName() {
      String newname;
      String newpath;
      int index = 1;
      while (true) {
        newname = NAMESPACE_PREFIX + index;
        newpath = System.IO.Path.Combine((((IDSPackage)Parent).Path), newname);
        if (!File.Exists(newpath) && !Directory.Exists(newpath)) {
          break;
        }
        index++;
      }
      return newname;
    }
  }
}
