using System;
using System.Collections;
using System.IO;
using Elrevia.Together.OpenAPI3.Notify;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using VFS;

namespace Elrevia.Studio.Together.Impl.Undo
{
	/// <summary>
	/// Records file changes for undo while a modelling operation runs. It listens to entity events
	/// of open projects in the supported languages, and it registers itself with the undo service
	/// and the SUPPORT notification category.
	/// </summary>
	internal class SciUndoProvider : IUndoProvider, INotificationListener, EntityListener {
		// fields
		// list of files
		PlatformFileChanges myChanges;
		// listener flag
		bool myListeningFlag;
		// is external changes listened
		bool myListenExternalFlag = true;
		// original context
		IDictionary myOriginalContext = new Hashtable();

		public SciUndoProvider()
		{
			// Registration happens on construction; Dispose must undo both, or the service and
			// dispatcher keep calling this instance.
			IUndoService service = ServiceProvider.Instance.GetService(typeof(IUndoService)) as IUndoService;
			service.AddUndoProvider(this);
			NotificationDispatcher.Instance.SubscribeToCategory(EVENT_CATEGORY.SUPPORT, this);
		}
		#region IUndoProvider implementation
		/// <summary>
		/// Start listening changes to files.
		/// </summary>
		/// <returns>undo item - a list of file changes</returns>
		public IFileChanges StartSavingChanges() {
			// One change list is created lazily and reused by every later session; only Clear or a
			// project close empties it.
			if (myChanges == null) {
				myChanges = new PlatformFileChanges(this);
			}
			myListeningFlag = true;
			return myChanges;
		}

		/// <summary>
		/// Finish listening changes to files. 
		/// </summary>
		public void FinishSavingChanges(IFileChanges changes) {
			// Only in-operation events stop here; external events keep being recorded while
			// ListenExternalChanges is set.
			myListeningFlag = false;
		}
		public string GetOriginalContentForFile(string filePath)
		{
			// Keys are stored lowercased, so the caller must pass a lowercased path. Returns null
			// when the file was never recorded.
			return myOriginalContext[filePath] as string;
		}
		public void Clear()
		{
			if (myChanges != null)
				myChanges.Clear();
		}

		public int Priority {
			get{
				return 1;
			}
		}

		public void Notify(NotificationEventArgs Args)
		{
			// Only SUPPORT events are handled, which matches the single category subscribed to in
			// the constructor.
			if(Args.Category!=EVENT_CATEGORY.SUPPORT)
				return;
			SupportEventInfo supportEvents = Args.Info as SupportEventInfo;
			PlatformProject project = null;
			switch((SUPPORT_EVENTS)Args.Message)
			{
				case SUPPORT_EVENTS.PROJECT_OPENED:
					project = supportEvents.Project;
					if (IsApplicableProject(project)){
						// Listeners are attached per project, so events from projects in other
						// languages are never received.
						project.AddEntityListener(this);
					}
					break;
				case SUPPORT_EVENTS.BEFORE_PROJECT_CLOSED:
					project = supportEvents.Project;
					if (IsApplicableProject(project)) {
						project.RemoveEntityListener(this);
					}
					break;
				case SUPPORT_EVENTS.PROJECT_CLOSED:
					// The original texts and change lists are dropped whenever any project closes,
					// so an undo across a close has nothing to restore.
					myOriginalContext.Clear();
					this.Clear();
					break;
				default:
					return;
			}
		}

		public string Id {
			get{ 
				return this.ToString();
			}
		}

		#endregion

		#region local fileds

		private static bool IsApplicable(String language){
			// This is an exact, case-sensitive match on the language id.
			return language == "csharp" || language == "vbnet" || language == "delphi" || language == "cpp";
		}

		private bool IsApplicableProject(PlatformProject project){
            return IsApplicable(project.Language);
		}

		private bool isSkipped(string fileName) {
			
			string fileExt = Path.GetExtension(fileName);
			// Project and package files are never recorded. The comparison ignores case, so
			// ".CSPROJ" is skipped too.
			return string.Compare(fileExt, ".dpr", true) == 0 ||
				string.Compare(fileExt, ".dpk", true) == 0 ||
				string.Compare(fileExt, ".dpkw", true) == 0 ||
				string.Compare(fileExt, ".dpkw", true) == 0 ||
				string.Compare(fileExt, ".cbproj", true) == 0 ||
				string.Compare(fileExt, ".dproj", true) == 0 ||
				string.Compare(fileExt, ".csproj", true) == 0 ||
				string.Compare(fileExt, ".bdsproj", true) == 0;
		}
		
		/// <summary>
		/// Method is invoked when the project property has been changed.
		/// </summary>
		/// <param name="p"></param>
		public void PropertyChanged(PlatformProjectProperty p)
		{}
		
		/// <summary>
		/// Method is invoked when the entity (file, directory etc.) has been added to project
		/// </summary>
		/// <param name="entity"></param>
		public void EntityAdded(PlatformEntity entity) {
			if (!this.myListeningFlag)  return;
			if (entity.Kind != EntityKind.FILE || isSkipped(entity.FullName)) return;
			PlatformFile file = entity as PlatformFile;
			if (file.IsSource) {
				this.myChanges.AddToNew(file);
			}
		}

		/// <summary>
		/// Method is invoked when the entity (file, directory etc.) has been removed from project
		/// </summary>
		/// <param name="entity"></param>
		public void EntityRemoved(PlatformEntity entity) {
			if (!this.myListeningFlag) return;
			if (entity.Kind != EntityKind.FILE || isSkipped(entity.FullName)) return;
			PlatformFile file = entity as PlatformFile;
			if (file.IsSource) {
				this.myChanges.AddToDeleted(file);
			}
		}

		/// <summary>
		/// Method is invoked when the entity (file, directory etc.) content has been changed
		/// </summary>
		/// <param name="entity"></param>
		public void EntityChanged(PlatformEntity entity) {
			if (!this.myListeningFlag) return;
			// Unlike the other handlers, this one does not check isSkipped; project files still
			// reach AddToChanged.
			if (entity.Kind != EntityKind.FILE) return;
			
			PlatformFile file = entity as PlatformFile;
			if (file.IsSource) {
				this.myChanges.AddToChanged(file);
			}
		}

		/// <summary>
		/// Method is invoked when the entity (file, directory etc.) name has been changed
		/// </summary>
		/// <param name="entity"></param>
		public void EntityRenamed(PlatformEntity entity, string oldName) {
			if (!this.myListeningFlag) return;
			if (entity.Kind != EntityKind.FILE || isSkipped(entity.FullName)) return;
			PlatformFile file = entity as PlatformFile;
			if (file.IsSource) {
				this.myChanges.AddToRenamed(file, oldName);
			}
		}

		/// <summary>
		/// Method is invoked when the entity (file, directory etc.) has been added to project
		/// </summary>
		/// <param name="entity"></param>
		public void EntityAddedExternaly(PlatformEntity entity) {
			// External events are recorded even when no operation is running, but only after the
			// first StartSavingChanges has created the list.
			if (!ListenExternalChanges) return;
			if (entity.Kind != EntityKind.FILE || isSkipped(entity.FullName)) return;
			if (myChanges == null)
				return;
			PlatformFile file = entity as PlatformFile;
			if (file.IsSource) {
				myChanges.AddToNew((PlatformFile)entity);
			}
		}
		/// <summary>
		/// Method is invoked when the entity (file, directory etc.) has been removed from project
		/// </summary>
		/// <param name="entity"></param>
		public void EntityRemovedExternaly(PlatformEntity entity) {
			if (!ListenExternalChanges) return;
			if (entity.Kind != EntityKind.FILE || isSkipped(entity.FullName)) return;
			if (myChanges == null)
				return;
			PlatformFile file = entity as PlatformFile;
			if (file.IsSource) {
				myChanges.AddToDeleted(file);
			}
		}

		/// <summary>
		/// Method is invoked when the entity (file, directory etc.) content has been changed
		/// </summary>
		/// <param name="entity"></param>
		public void EntityChangedExternaly(PlatformEntity entity) {
			if (!ListenExternalChanges) return;
			if (entity.Kind != EntityKind.FILE) return;
			if (myChanges == null)
				return;
			PlatformFile file = entity as PlatformFile;
			if (file.IsSource) {
				myChanges.AddToChanged(file);
			}
		}

		/// <summary>
		/// Method is invoked when the entity (file, directory etc.) name has been changed
		/// </summary>
		/// <param name="entity"></param>
		public void EntityRenamedExternaly(PlatformEntity entity, string oldName) {
			if (!ListenExternalChanges) return;
			if (entity.Kind != EntityKind.FILE || isSkipped(entity.FullName)) return;
			if (myChanges == null)
				return;
			PlatformFile file = entity as PlatformFile;
			if (file.IsSource) {
				myChanges.AddToRenamed(file, oldName);
			}
		}


		/// <summary>
		/// event that occurs after the references has been changed
		/// </summary>
		/// <param name="reference"></param>
		public void ReferenceAdded(PlatformReference reference) {}
		/// <summary>
		/// event that occurs before the references has been deleted
		/// </summary>
		/// <param name="reference"></param>
		public void ReferenceRemoved( PlatformReference reference){}

		/// <summary>
		/// Keeps three disjoint sets keyed by lowercased full path, so a file is at most in one of
		/// added, deleted or changed. Each event folds into the net effect against the state before
		/// the operation.
		/// </summary>
		class PlatformFileChanges : IFileChanges {

			SciUndoProvider myUndoProvider;
			IDictionary myDeleted = new Hashtable();
			IDictionary myAdded = new Hashtable();
			IDictionary myChanged = new Hashtable();

			public PlatformFileChanges(SciUndoProvider undoProvider) {
				myUndoProvider = undoProvider;
			}
            /// <summary>
            /// Each call returns a new array, so callers may keep it while events continue.
            /// </summary>
            public IFileProxy[] GetDeletedFiles() {
				return GetFileProxies(myDeleted);
			}
            public IFileProxy[] GetNewFiles() {
				return GetFileProxies(myAdded);
			}
            public IFileProxy[] GetModifiedFiles() {
				return GetFileProxies(myChanged);
			}
			public void Clear() {
				myDeleted.Clear();
				myAdded.Clear();
				myChanged.Clear();
			}
			
			public void AddToNew(PlatformFile file) {
				// Lowercasing makes paths that differ only in case count as the same file.
				string fileName = file.FullName.ToLower();
						
				IFileProxy proxy = new PlatformFileProxy(myUndoProvider, file.FullName, file.Project);
				// Deleting and then re-adding a file means it existed before, so the net effect is
				// a modification; a file that was changed and then added again stays changed.
				if (myDeleted.Contains(fileName) || myChanged.Contains(fileName)) {
					myDeleted.Remove(fileName);
					myChanged[fileName] = proxy;
				}
				else {
					myAdded[fileName] = proxy;
				}
			}
			
			public void AddToDeleted(PlatformFile file) {
				string fileName = file.FullName.ToLower();
						
				// A file added and then deleted within the session leaves no trace in the sets.
				if (myAdded.Contains(fileName)) {
					myAdded.Remove(fileName);
				}
				else {
					myChanged.Remove(fileName);
					myDeleted[fileName] = new PlatformFileProxy(myUndoProvider, file.FullName, file.Project);
				}

				// Only the first recorded content is kept, so repeated events never overwrite the
				// text from before the operation.
				if (!myUndoProvider.myOriginalContext.Contains(fileName))
				{
					myUndoProvider.myOriginalContext[fileName] = file.OldContent;
				}
				
			}

			public void AddToChanged(PlatformFile file) {
				string fileName = file.FullName.ToLower();
				
				// Only the first event per file counts. Later changes to a file already in any set
				// are ignored, and its original text stays.
				if (!myAdded.Contains(fileName) &&
					!myDeleted.Contains(fileName) &&
					!myChanged.Contains(fileName)) {
					//here is the issue with dpr file.
					if (fileName.EndsWith(".dpr") && file.OldContent == file.Text)
						return;
					// A .dpr file whose text equals its old content is not recorded, even when a
					// change event arrives.
					myChanged[fileName] = new PlatformFileProxy(myUndoProvider, file.FullName, file.Project);
					if (!myUndoProvider.myOriginalContext.Contains(fileName))
					{
						myUndoProvider.myOriginalContext[fileName] = file.OldContent;
					}
				}
			}

			public void AddToRenamed(PlatformFile file, string oldName) {
				string fileName = file.FullName.ToLower();
				
				// The old name is rebuilt in the new file's directory. For example, new
				// "C:\Src\B.cs" with old "A.cs" gives "c:\src\a.cs", and "C:\Src\A.cs" to write.
				string oldPath = Path.Combine(Path.GetDirectoryName(file.FullName), Path.GetFileName(oldName));
				string dir = Path.GetDirectoryName(fileName);
				string name = Path.GetFileName(oldName).ToLower();
				oldName = Path.Combine(dir, name).ToLower();
				
				// The new name is recorded first, with the same folding rules as an add. The old
				// name is then handled like a delete.
				AddToNew(file);

				if (myAdded.Contains(oldName)) {
					myAdded.Remove(oldName);
				}
				else if (myChanged.Contains(oldName)) {
					myChanged.Remove(oldName);
					myDeleted[oldName] = new PlatformFileProxy(myUndoProvider, oldPath, file.Project);
				}
				else {
					myDeleted[oldName] = new PlatformFileProxy(myUndoProvider, oldPath, file.Project);
				}
				if (!myUndoProvider.myOriginalContext.Contains(oldName))
				{
					// The file's current text is stored under the old name, but only if no earlier
					// entry exists for it.
					myUndoProvider.myOriginalContext[oldName] = file.Text;
				}
			}

			private IFileProxy[] GetFileProxies(IDictionary files) {
				return (IFileProxy[])new ArrayList(files.Values).ToArray(typeof(IFileProxy));
			}
		}

		#endregion

		#region Properties
		internal bool ListenExternalChanges {
			get {
				return this.myListenExternalFlag;
			}
			set {
				this.myListenExternalFlag = value;
			}
		}
		#endregion
		public void Dispose()
		{
			IUndoService service = ServiceProvider.Instance.GetService(typeof(IUndoService)) as IUndoService;
			service.RemoveUndoProvider(this);
			NotificationDispatcher.Instance.UnsubscribeToCategory(EVENT_CATEGORY.SUPPORT, this);
		}
    }
}
