/*
 * Turns notification-dispatcher events and project changes into design-model updates. The
 * constructor subscribes to support, model and configuration events, while project item events are
 * subscribed only after a model load and dropped before a close. After a save, ProcessModelChanged
 * collects dirty diagrams and packages from the model delta, asks for edit permission and saves
 * them; support events create, unlink or reindex project packages; configuration events refresh
 * the per-project read-only flags. A set of file paths filled by disableNotifications suppresses
 * item events and diagram reopening for those paths while the model works on its own files.
 */
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.IDECore;
using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.Model.Enums;
using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.DesignModel.DSModel.Impl;
using Elrevia.Together.DesignModel.DSModel.Impl.unified;
using Elrevia.Together.InternalAPI.Util;
using Elrevia.Together.InternalAPI.Util.Persistence;
using System.Diagnostics;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;
using System.Collections;
using System.IO;
using System;
using Elrevia.Together.OpenAPI3;
using Elrevia.Together.InternalAPI;
using VFS;

using EntityListener = VFS.EntityListener;
using PlatformEntity = VFS.PlatformEntity;
using PlatformProject = VFS.PlatformProject;
using PlatformReference = VFS.PlatformReference;
using PlatformProjectProperty = VFS.PlatformProjectProperty;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
	/// <summary>
	/// Listens to model, support, project and configuration notifications.
	/// </summary>
	internal class NotificationListener : INotificationListener, EntityListener
	{
		/// <summary>
		/// The model passed at construction; the load, close, item-removal and config handlers act
		/// on it.
		/// </summary>
		private DSModelImpl myDSModel;

		private static NotificationListener myInstance;
		/// <summary>
		/// A hashset with locked notifications for some file paths.
		/// </summary>
		private Hashset myLockedNotifications = new Hashset();
		
		/// <summary>
		/// Helper dataset class to bring Dpr change info through separate delegates to the
		/// wrapup handler.
		/// </summary>
		private class DprChangeInfo{
			public string projectName;
			public string oldDprName;
			public string newDprName;
			
			public DprChangeInfo(string proj, string oldDpr, string newDpr){
				projectName = proj;
				oldDprName = oldDpr;
				newDprName = newDpr;
			}			
		}
		
		private DprChangeInfo dprChangeInfo;
		
		internal NotificationListener(DSModelImpl diagStorage){
			myDSModel = diagStorage;
			// Overwritten on each construction, so Instance returns the latest listener and is
			// null until one exists.
			myInstance = this;
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.SUPPORT,     this);			
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.MODEL,       this);						
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.CONFIG      , this);
		}

		internal static NotificationListener Instance{
			get  {
				return myInstance;
			}
		}
		
		/// <summary>
		/// Enables notification processing for the specified item.
		/// </summary>
		/// <param name="path"></param>
		internal void enableNotifications(string path) {
			// Pass the same path string that was given to disableNotifications, because
			// areNotificationsEnabled looks the string up as given.
			myLockedNotifications.Remove(path);
		}
		
		/// <summary>
		/// Disables notification processing for the specified item. Useful in save/undo/modification operations.
		/// </summary>
		/// <param name="path"></param>
		internal void disableNotifications(string path) {
			myLockedNotifications.Add(path);
		}
		
		/// <summary>
		/// Checked before each project item event is handled and before a saved diagram is reopened
		/// in ProcessModelChanged.
		/// </summary>
		internal bool areNotificationsEnabled(string path) {
			return !myLockedNotifications.Contains(path);
		}
		
		/// <summary>
		/// Pairs a storage to save with whether it came from the delta's new elements;
		/// ProcessModelChanged puts entries in a hash set so that a storage reached several ways is
		/// saved once per flag.
		/// </summary>
		private class SaveChangesEntry {
			public readonly IDSStorage storage;
			public readonly bool isNew;
			
			public SaveChangesEntry(IDSStorage storage, bool isNew){
				this.storage = storage;
				this.isNew = isNew;
			}

			/// <summary>
			/// Builds the list passed to QueryEdit and leaves out storages whose diagrams the model
			/// reports as read-only; those entries are still passed to SaveStorage afterwards.
			/// </summary>
			public static ICollection toStorageArray(ICollection changeEntryArray) {
				ArrayList list = new ArrayList();				
				foreach (SaveChangesEntry element in changeEntryArray) {
					if (!DSModelImpl.Instance.IsDiagramInReadonlyMode(element.storage)){
						list.Add(element.storage);
					}
				}
				return list;
			}
			
			/// <summary>
			/// Hashes by the storage's full path, so entries for the same file fall into one
			/// bucket; a null storage or path hashes to 0.
			/// </summary>
			public override int GetHashCode() {
				if (storage != null && storage.FullPath != null) {
					return storage.FullPath.GetHashCode();
				} else {
					return 0;
				}
			}
			
			/// <summary>
			/// Equal only when both storages are non-null, their full paths match and isNew
			/// matches, so the same file found once as new and once as changed gives two entries.
			/// </summary>
			public override bool Equals(object obj)  {
				bool result = false;
				if (obj is SaveChangesEntry) {
					SaveChangesEntry entry = (SaveChangesEntry) obj;
					if (entry.storage != null && storage != null) {
						result = (entry.storage.FullPath == storage.FullPath) && entry.isNew == isNew;
					}
				}
				
				return result;
			}
		}

		/// <summary>
		/// Processes model change notifications.
		/// </summary>
		/// <param name="Args">EventArgs.</param>		
		public void Notify(NotificationEventArgs Args){		 	
			// This is a model-wide switch: while the model reports notifications disabled, every
			// category is ignored, including load and close.
			if (!DSModelImpl.Instance.notificationsEnabled()) {
				return;		 	
			}
						
		 	
			switch(Args.Category){
				case EVENT_CATEGORY.MODEL:
					switch((MODEL_EVENTS) Args.Message){						
						// DeleteDisabled is cleared first, ProcessModelChanged then reads the
						// delta, and only after that is the delta reset, so the next save sees
						// only later changes.
						case MODEL_EVENTS.AFTER_SAVE: 
							DSModelImpl.Instance.DeleteDisabled = false;
							ProcessModelChanged();
							DSModelImpl.Instance.GetDelta().reset();
							break;						
						case MODEL_EVENTS.AFTER_LOAD:							
							// The model is reset before project events are subscribed, so item
							// events arrive only for the newly loaded model.
							myDSModel.TotalReset();
							Subscribe();							
							break;
						case MODEL_EVENTS.BEFORE_CLOSE:		
							DSModelImpl.Instance.DeleteDisabled = false;
							// Project item events stop before the reset, so none of them reach a
							// model that is being cleared.
							Unsubscribe();
							myDSModel.TotalReset();							
							break;									
					}
					break;					
				case EVENT_CATEGORY.SUPPORT:	
					// For MODEL_SUPPORT_CHANGED the info is a folder path string, so supportInfo
					// is null there and only Args.Info is read.
					SupportEventInfo supportInfo = Args.Info as SupportEventInfo;
					switch((SUPPORT_EVENTS)Args.Message){
						case SUPPORT_EVENTS.BEFORE_SAVE:
							// processConfigChanges refreshes only projects already in this cache,
							// so once it is cleared it has nothing to refresh.
							myDSModel.ProjectToRODiagramsFlag.Clear();
							// A project's support goes: the synchronization that follows drops its
							// elements but keeps their files, until the model's change or close.
							DSModelImpl.Instance.DeleteDisabled = true;
							break;
						case SUPPORT_EVENTS.PROJECT_ADDED:
							ProjectAdded(supportInfo.Project);
							break;							
						case SUPPORT_EVENTS.PROJECT_REMOVED:
							ProjectRemoved(supportInfo.Project);
							break;
						case SUPPORT_EVENTS.PROJECT_RENAMED:
							ProjectEventInfo pi = (Args.Info as ProjectEventInfo);					
							ProjectRenamed(pi.Item as IIdeProject, pi.ItemOldName);							
							break;				
						case SUPPORT_EVENTS.MODEL_SUPPORT_CHANGED:
							RemoveLibraryDiagramSupport(Args.Info as string);
							break;
						case SUPPORT_EVENTS.MODEL_SUPPORT_DISABLED:
							// The project's diagrams and package are removed before its read-only
							// flag is dropped.
							RemoveProjectDiagramSupport(supportInfo.Project);
							myDSModel.ProjectToRODiagramsFlag.Remove(supportInfo.Project.Name);
							break;
					} // end case EVENT_CATEGORY.SUPPORT
					break;						
				case EVENT_CATEGORY.PROJECT:
					ProjectEventInfo projectInfo = Args.Info as ProjectEventInfo;
					switch((PROJECT_EVENTS)Args.Message){
						case PROJECT_EVENTS.ITEM_ADDED:
							// Item events for paths locked with disableNotifications are dropped
							// here.
							if (areNotificationsEnabled(projectInfo.File)) {							
								ProjectItemAdded(projectInfo.File, projectInfo.ProjectName);
							}
							break;							
						case PROJECT_EVENTS.ITEM_REMOVED:
							if (areNotificationsEnabled(projectInfo.File)) {
								ProjectItemRemoved(projectInfo.File, projectInfo.ProjectName);
							}					
							break;							
						case PROJECT_EVENTS.ITEM_RENAMED:
							if (areNotificationsEnabled(projectInfo.File)) {
								ProjectItemRenamed(projectInfo.File, projectInfo.ItemOldName);
							}
							break;
					} // end case EVENT_CATEGORY.PROJECT
					break;
				case EVENT_CATEGORY.CONFIG:
					switch((CONFIG_EVENTS)Args.Message){
						case CONFIG_EVENTS.PROJECT_MODIFIED:
							ConfigEventInfo configInfo = Args.Info as ConfigEventInfo;
							// A project change counts only when the changed setting names include
							// General.ReadonlyDiagrams; any application-level change refreshes
							// every cached flag.
							if(configInfo != null && configInfo.Names !=null 
								&& configInfo.Names.Contains("General.ReadonlyDiagrams")){							
								processConfigChanges();
							}
							break;
						case CONFIG_EVENTS.APPLICATION_MODIFIED:
							processConfigChanges();
							break;							
					}
					break;
			}
		} // end Notify()

		public string Id{
			get {// obligatory for notifications
				// The dispatcher identifies subscribers by this string, and Unsubscribe passes it
				// back, so it must not change during the listener's lifetime.
				return GetType().FullName;
			}
		}

		internal void Subscribe(){
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.PROJECT,     this);			
		}
		
		internal void Unsubscribe(){
			NotificationDispatcher.Instance.UnsubscribeToCategory(EVENT_CATEGORY.PROJECT, this.Id);			
		}

		/// <summary>
		/// Makes four passes over the model delta and collects entries in a set. The passes take
		/// modified reference collections that are not deleted and whose diagram is dirty, changed
		/// elements mapped to their package, new elements that are dirty storages, and finally the
		/// parent storage of each dirty diagram from the first pass. It then requests edit
		/// permission for the non-read-only storages and saves each entry.
		/// </summary>
		private void ProcessModelChanged(){							
						
			ModelDelta delta = ModelAccess.getInstance().getModelDelta();
			Hashset set = new Hashset();
			IList list = new ArrayList();
			// Elements
			IIdEnumerator idIter;
			
			idIter = delta.getModifiedReferenceCollections();					
			while (idIter.MoveNext()){
				int id = idIter.CurrentId;				
				ReferenceCollection refElemColl = ModelAccess.getInstance().findElement(id) as ReferenceCollection;
				if (refElemColl != null && (!refElemColl.isDeleted() 
											&& !refElemColl.getParent().isDeleted())){
					// The id is looked up again in the design model, and only dirty diagrams are
					// kept. They are also listed, so their parent storages can be checked after
					// all passes.
					DSDiagram dsDiagram = myDSModel.FindById(System.Convert.ToInt32(id)) as DSDiagram;
					if (dsDiagram != null && dsDiagram.isDirty()){
						set.Add(new SaveChangesEntry(dsDiagram, false));
						list.Add(dsDiagram);
					}
				}
			}							
						   
			idIter = delta.getChangedElements();			
			
			while (idIter.MoveNext()) {				
				int id = idIter.CurrentId;				
				IDSElement element = myDSModel.FindById(id);
				if (element == null)
					continue;
				IDSPackage threat = null;
				// Packages are taken as they are. Non-reference elements map to their containing
				// package, except those whose storage is a diagram. Reference elements that are
				// not packages leave threat null and are skipped.
				if (element is IDSPackage){
					threat = (IDSPackage) element;
				} else if (!element.IsReference){
					if (DSUtils.getStorage(element) is IDSDiagram) {
						continue;
					}
					threat = DSUtils.getPackage(element);
				}
							
				if (threat != null){
					// A clean package may still own a dirty default diagram, which is then saved
					// instead.
					if (((FileStorage) threat).isDirty())
					set.Add(new SaveChangesEntry(threat, false));
					else {
						DSDiagram diag = (DSDiagram) ((DSPackage) threat).DefaultDiagram;
						if (diag != null && diag.isDirty())
							set.Add(new SaveChangesEntry(diag, false));
					}
				}				
			}
			
			idIter = delta.getNewElements();			
			
			while (idIter.MoveNext()){
				int id = idIter.CurrentId;
				// New elements count only if they are file storages with unsaved changes; they are
				// marked isNew so they can be told apart from changed ones.
				FileStorage storage = myDSModel.FindById(id) as FileStorage; // Take address from the cache
				
				if (storage != null && storage.isDirty())
					set.Add(new SaveChangesEntry(storage, true));												
			}
			
			foreach (DSDiagram diag in list){
				FileStorage storage = (FileStorage) diag.Parent;
				if (storage.isDirty())
					set.Add(new SaveChangesEntry(storage, false));
			}			
							
			// Edit permission is requested once for the whole batch, before any save.
			myDSModel.QueryEdit(SaveChangesEntry.toStorageArray(set));
			foreach(SaveChangesEntry entry in set) {
				IDSStorage storage = (IDSStorage) entry.storage;
				// Library storages are saved but not reopened; any other storage has its diagram
				// reopened unless its data file is locked.
				if (!storage.IsLibrary) {
					string projectFile = storage.GetDataFile();
					if (areNotificationsEnabled(projectFile)) {
						IdeService.Instance.OpenDiagram(projectFile, false);
					}
				}
				// A changed entry is always saved; a new one is saved only if it is still dirty at
				// this point.
				if ((!entry.isNew) || (((FileStorage)storage).isDirty()))
					myDSModel.SaveStorage(storage);					
			}
		} // End ProcessModelChanged

		/// <summary>
		/// Remove of a project.
		/// </summary>
		/// <param name="ideProject"></param>
		private void RemoveProjectDiagramSupport(IIdeProject ideProject){			
			// The order is: stop watching the project folder, drop the diagrams under its model
			// support path, then unlink the project package found by its project PUIN.
			FileRegistry.Instance.removeFilesystemWatcher(ideProject.Folder);
			
			string path = ideProject.ModelSupportPath;			
			myDSModel.RemoveDiagramsFromFolder(path);
							
			string projectName = ideProject.Name;
			string uid = UniqueNameUtil.buildProjectPUIN(projectName, false);
										
			// Freeze the delta until unlink finished.
			DSModelImpl.Instance.freezeDelta();
			IDSPackage pkg = DesignModelAccess.Model.FindByUid(uid) as IDSPackage;
			if (pkg != null) {				
				// The package may already be gone, in which case only the watcher and the diagrams
				// are cleared.
				pkg.Unlink();
			}
			DSModelImpl.Instance.unfreezeDelta();
		}
	
		/// <summary>
		/// About to remove library diagram support.
		/// Here we know only the new library folder name.
		/// </summary>
		/// <param name="folderPath"></param>		
		private void RemoveLibraryDiagramSupport(string folderPath){
			// Library diagrams under the folder are saved before they are removed from the model.
			myDSModel.SaveLibraryDiagramsFromFolder(folderPath, true);			
			myDSModel.RemoveDiagramsFromFolder(folderPath);
		}
		
		#region Model changes processing -
		
		/// <summary>
		/// Compiled in only when DEBUG_LEVEL_2 is defined; otherwise the calls and the evaluation
		/// of their arguments are dropped.
		/// </summary>
		[Conditional("DEBUG_LEVEL_2")]	
		private void totalLog(string format, params object[] paramz){
			GlobalLog.Instance.Trace(GlobalLogTraceLevel.Information, "Info", "DSModel", this, "ProjectItemAdded", format, paramz);			
		}
		
		/// <summary>
		/// Notifies when a new item is added to the modeling project.
		/// Checks whether the newly added item is our diagram, ignore all
		/// other things for the time being.
		/// </summary>
		/// <param name="fileName"></param>
		private void ProjectItemAdded(string fileName, string projectName){
			// Model diagram files are loaded into the model; any other item matters only as a path
			// under a supported project's model support path.
			if (ModelSupportFiles.Instance.isModelDiagramFile(fileName)){
				UnifiedDiagramDataLoader diagramLoader = CacheManager.LoaderCache.getLoaderByPath(fileName);
				// No cached loader means the file is new to the model. If a diagram with the
				// file's uid already exists at another path, the file is taken for a copy: its
				// uins are replaced with fresh ones and the loader is rebuilt. If that rewrite
				// fails, the item is ignored.
				if (diagramLoader == null) {
					diagramLoader = PersistenceFactory.createDiagramLoader(fileName);
					DSDiagram diag = DesignModelAccess.Model.FindByUid(diagramLoader.getUid()) as DSDiagram;
					if (diag != null) {
						string oldFileName = diag.CachedFullPath;
						if (fileName != oldFileName) {
							FileProxy sourceProxy = FileRegistry.Instance.getFileProxy(fileName);
							if (TextReplacer.createNewUinsInDiagram(fileName)) {
								if (sourceProxy != null) {
									// The proxy may still hold the old text; resetting it makes
									// later reads see the rewritten uins.
									sourceProxy.reset();
								}
								diagramLoader = PersistenceFactory.createDiagramLoader(fileName);
							} else {
								return;
							}
						}
					}
				}
				string uid = diagramLoader.getUid();
				if (uid != null) {
					// The diagram branch is loaded through the view uin derived from the uid, and
					// only then is the diagram looked up by uid and reported as created.
					string diagramUin = DSUtils.UinHelper.getUin(uid, "view");
					DSModelImpl.Instance.LoadDiagramBranch(diagramUin, false);
					IDSDiagram diagram = DesignModelAccess.Model.FindByUid(uid) as IDSDiagram;
					if (diagram != null) {
						DSModelImpl.Instance.registerCreated(diagram);
					}
				}
			} else {
				if (IdeCoreAccess.ProjectManager.SupportedGroup.ContainsProject(projectName)) {			
					string modelSupportPath =  IdeCoreAccess.ProjectManager.IdeGroup.GetProject(projectName).ModelSupportPath;
					// A plain string prefix test: a path under the model support path gets a
					// directory proxy.
					if (fileName.StartsWith(modelSupportPath)) {
						FileRegistry.Instance.createDirectoryProxy(fileName);					
					}
				}
			}
		}
		
		/// <summary>
		/// Handles removal of a project item under model support project.
		/// </summary>
		/// <param name="fileName">Item name.</param>
		/// <param name="projectName">Owner modeling project.</param>
		private void ProjectItemRemoved(string fileName, string projectName){
			if (areNotificationsEnabled(fileName)){
				// The path is tested on disk. An existing directory is removed recursively;
				// anything else, including a path no longer on disk, is treated as one diagram
				// file.
				if (System.IO.Directory.Exists(fileName)){ // Delete diagram space folder
					removeFolder(fileName, projectName);
				} else { // fileName is a file					
					removeDiagram(fileName);		
				}
			}
		}
		
		/// <summary>
		/// Depth first: the files of a folder are removed before its subfolders are visited.
		/// </summary>
		private void removeFolder(string fileName, string projectName){
			string[] files = System.IO.Directory.GetFiles(fileName);	
			
			for (int i = 0; i < files.Length; i++){
				removeDiagram(files[i]);
			}
			
			string[] folders = System.IO.Directory.GetDirectories(fileName);
			
			for (int i = 0; i < folders.Length; i++){
				removeFolder(folders[i], projectName);
			}
		}
		
		private void removeDiagram(string fileName){
			UnifiedDiagramDataLoader diagramLoader = CacheManager.LoaderCache.getLoaderByPath(fileName);			
			// Only files with a cached loader are known here; other files are left alone. The
			// storage is unlinked before its loader leaves the cache.
			if (diagramLoader != null){
				string uid = diagramLoader.getUid();			
				FileStorage storage = (FileStorage) DesignModelAccess.Model.FindByUid(uid);
				if (storage != null){	
					storage.Unlink();
					CacheManager.LoaderCache.unregisterLoader(storage);										
				}								
			}		
		}
		
		/// <summary>
		/// Notifies when a project item is renamed.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="oldName"></param>
		private void ProjectItemRenamed(string fileName, string oldName){
		}
		
		private void ProjectAdded(IIdeProject ideProject){			
						
			string name = ideProject.Name;
			// Colons become vertical bars in the package name, e.g. "a:b" becomes "a|b", while the
			// uid and the display name keep the original.
			string projectName = name.Replace(':', '|');
			string uid = UniqueNameUtil.buildProjectPUIN(name, false);
			
			// A package left by the project's earlier support goes first. Removing the support of one
			// of several projects keeps it: only the last one's removal unlinks it (MODEL_SUPPORT_DISABLED),
			// and the project's own removal events come too early, before the synchronization that
			// closes its open diagrams, whose documents read their files from the package's diagrams.
			if (DesignModelAccess.Model.FindByUid(uid) != null)
				RemoveProjectDiagramSupport(ideProject);
			
			// The package is created, its children are loaded and the uin-to-file index is built
			// for the project folder, all with the delta frozen; the package is reported as
			// created only after unfreezing.
			DSModelImpl.Instance.freezeDelta();
			IDSPackage newProjectPackage = DesignModelAccess.Model.CreatePackage(null, projectName, uid, name, false);
			newProjectPackage.GetChildElements();// Getting unload children.
			CacheManager.Uin2fileCache.buildIndex(ideProject.Name, ideProject.Folder);
			DSModelImpl.Instance.unfreezeDelta();
			if (newProjectPackage != null) {
				DSModelImpl.Instance.registerCreated(newProjectPackage);
			}
			
			// ProjectRemoved undoes this registration and frees the project's index.
			ideProject.AddEntityListener(this);
		}
		
		private void ProjectRemoved(IIdeProject ideProject){
			CacheManager.Uin2fileCache.freeIndex(ideProject.Name);
			
			ideProject.RemoveEntityListener(this);
		}

		private void ProjectRenamed(IIdeProject ideProject, string oldName) {
			GlobalLog.Instance.Trace(GlobalLogTraceLevel.Information, "Info", "DSModel",
				this, "Project renamed", "Old name: {0}; New name: {1}", oldName, ideProject.Name);
			
			string oldPath = UniqueNameUtil.buildProjectPUIN(oldName, false);
			// The package is still found by the PUIN built from the old name; only its $name
			// property changes, and its uid stays the same.
			IDSPackage prj = (IDSPackage) DesignModelAccess.Model.FindByUid(oldPath);			
			DSModelImpl.Instance.registerChanged(prj, false);
			
			string projectName = ideProject.Name;
			
			if (prj != null) {
				prj.setProperty("$name", projectName);
			}
			
			// The uin-to-file index is dropped under the old name and rebuilt under the new one
			// from the project folder.
			CacheManager.Uin2fileCache.freeIndex(oldName);
			CacheManager.Uin2fileCache.buildIndex(ideProject.Name, ideProject.Folder);
		}
		
		#endregion Model changes processing -
		
		#region Config changes processing +
		/// <summary>
		/// Handler method for configuration modifications processing
		/// </summary>
		private void processConfigChanges(){			
			// The keys are copied first, because assigning into the table while enumerating its
			// own key collection would invalidate the enumerator. Each cached project is refreshed
			// from its General.ReadonlyDiagrams setting, which defaults to false.
			foreach (string project in new ArrayList(myDSModel.ProjectToRODiagramsFlag.Keys)){
				bool roModeFlag = DSUtils.GetConfigBool(project, "General.ReadonlyDiagrams", false);
				myDSModel.ProjectToRODiagramsFlag[project] = roModeFlag;
			}	
		}
		#endregion Config changes processing -	
		
		#region Project Entity notifications processing.
		/// <summary>
		/// Entity and reference events from a project are accepted and ignored; the listener
		/// registers for them in ProjectAdded.
		/// </summary>
		public void EntityAdded(PlatformEntity entity){}
		public void EntityRemoved(PlatformEntity entity){}
		public void EntityChanged(PlatformEntity entity){}
		public void EntityRenamed(PlatformEntity entity, string oldName){}
		public void ReferenceAdded(PlatformReference reference){}
		public void ReferenceRemoved(PlatformReference reference){}
		public void EntityAddedExternaly(PlatformEntity entity){}
		public void EntityRemovedExternaly(PlatformEntity entity){}
		public void EntityChangedExternaly(PlatformEntity entity){}
		public void EntityRenamedExternaly(PlatformEntity entity, string oldName){}		
		public void PropertyChanged(PlatformProjectProperty p){}
		#endregion Project Entity notifications processing.
	}
}
