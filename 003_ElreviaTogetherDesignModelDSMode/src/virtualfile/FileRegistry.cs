using System;
using System.Collections;
using System.IO;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.InternalAPI.Util;

namespace Elrevia.Together.DesignModel.DSModel.Impl.virtualfile
{
	internal delegate void FileContentChangedHandler(FileProxy proxy, FileChangeKind kind);

	/// <summary>
	/// Holds one proxy per model file and folder, the file changes recorded for undo, and the
	/// paths locked while they are written or deleted. It is the design model's undo provider.
	/// </summary>
	internal class FileRegistry : IUndoProvider
	{
		private static FileRegistry ourInstance;

		private Hashtable myFiles = new Hashtable();
		private Hashtable myDirectories = new Hashtable();
		private Hashtable myWatchers = new Hashtable();
		private Hashset myLocks = new Hashset();
		private FileChanges myChanges = new FileChanges();
		private bool myUndoMode;
		private Hashset myUndoFolders = new Hashset();
		private IUndoService myUndoService;

		internal event FileContentChangedHandler ContentChanged;

		internal static FileRegistry Instance
		{
			get
			{
				if (ourInstance == null)
					ourInstance = new FileRegistry();
				return ourInstance;
			}
		}

		internal FileProxy getFileProxy(string path)
		{
			return path == null ? null : myFiles[path] as FileProxy;
		}

		/// <summary>
		/// Returns the proxy already registered for the path, or a new one (also in place of a
		/// deleted one, which would not write its file).
		/// </summary>
		internal FileProxy createFileProxy(string path)
		{
			FileProxy proxy = getFileProxy(path);
			if ((proxy == null || proxy.isDeleted()) && path != null)
			{
				proxy = new FileProxy(path, false);
				myFiles[path] = proxy;
			}
			return proxy;
		}

		/// <summary>
		/// Returns the proxy registered for the folder, or registers a new one (which makes the
		/// folder), as the package rename and folder exclusion read it without a check.
		/// </summary>
		internal FileProxy getDirectoryProxy(string path)
		{
			return createDirectoryProxy(path);
		}

		internal FileProxy createDirectoryProxy(string path)
		{
			FileProxy proxy = path == null ? null : myDirectories[path] as FileProxy;
			if (proxy == null && path != null)
			{
				proxy = new FileProxy(path, true);
				myDirectories[path] = proxy;
			}
			return proxy;
		}

		/// <summary>
		/// Drops the proxy, so the next createFileProxy for its path makes a fresh one.
		/// </summary>
		internal void unlinkProxy(FileProxy proxy)
		{
			forgetProxy(proxy);
		}

		internal void forgetProxy(FileProxy proxy)
		{
			if (proxy == null)
				return;
			Hashtable table = proxy.IsDirectory ? myDirectories : myFiles;
			if (table[proxy.FilePath] == proxy)
				table.Remove(proxy.FilePath);
		}

		internal FileChanges getFileChanges()
		{
			return myChanges;
		}

		internal bool isUndoMode()
		{
			return myUndoMode;
		}

		internal void fireContentChanged(FileProxy proxy, FileChangeKind kind)
		{
			if (ContentChanged != null)
				ContentChanged(proxy, kind);
		}

		#region locks
		internal void lockFile(string path)
		{
			myLocks.Add(path);
		}

		internal void unlockFile(string path)
		{
			myLocks.Remove(path);
		}

		/// <summary>
		/// A path is locked when it is locked itself or lies under a locked folder (locked with a
		/// trailing separator).
		/// </summary>
		internal bool isFileLocked(string path)
		{
			if (path == null)
				return false;
			foreach (string locked in myLocks)
			{
				if (path == locked || (locked.EndsWith(Path.DirectorySeparatorChar.ToString()) && path.StartsWith(locked)))
					return true;
			}
			return false;
		}
		#endregion

		internal void removeFilesystemWatcher(string folder)
		{
			FileSystemWatcher watcher = myWatchers[folder] as FileSystemWatcher;
			if (watcher != null)
			{
				watcher.EnableRaisingEvents = false;
				watcher.Dispose();
				myWatchers.Remove(folder);
			}
		}

		#region undo
		/// <summary>
		/// Registers with the undo service, if there is one, and follows its undo runs.
		/// </summary>
		internal void attachUndoService()
		{
			if (myUndoService != null || Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider.Instance == null)
				return;
			myUndoService = Elrevia.Together.OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(IUndoService)) as IUndoService;
			if (myUndoService != null)
			{
				myUndoService.AddUndoProvider(this);
				myUndoService.OnUndoStarting += new UndoEventHandler(undoStarting);
				myUndoService.OnUndoFinished += new UndoEventHandler(undoFinished);
			}
		}

		private void undoStarting(object sender)
		{
			myUndoMode = true;
			myUndoFolders.Clear();
		}

		private void undoFinished(object sender)
		{
			myUndoMode = false;
			myUndoFolders.Clear();
		}

		/// <summary>
		/// Notes the folder of a file or folder the undo or redo running puts back, before it starts.
		/// </summary>
		internal void prepareForUndo(FileProxy proxy)
		{
			myUndoFolders.Add(proxy.IsDirectory ? proxy.FilePath : Path.GetDirectoryName(proxy.FilePath));
		}

		internal bool isUndoFolder(string folder)
		{
			return myUndoFolders.Contains(folder);
		}

		public IFileChanges StartSavingChanges()
		{
			// Only the command's own changes: what was registered before it (loading's new files, a
			// diagram's first layout, an undo's own writes) is no change to undo, and its text now is
			// what the command's undo puts back.
			myChanges.keepContentBefore();
			myChanges.Clear();
			return myChanges;
		}

		public void FinishSavingChanges(IFileChanges changes)
		{
			((FileChanges)changes).finishSavingChanges();
		}

		public string GetOriginalContentForFile(string filePath)
		{
			FileProxy proxy = getFileProxy(filePath);
			return proxy == null ? null : proxy.OriginalContent;
		}

		public int Priority
		{
			get
			{
				return 0;
			}
		}
		#endregion
	}
}
