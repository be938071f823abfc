/*
 * FileProxy stands for one file or directory on disk, holding its text in memory and writing it
 * back when flush is called. Text is held strongly only while it differs from disk; once clean it
 * is kept only through a weak reference and read again on demand. Before a change replaces the
 * text, the prior text is stored in an OriginalContentContainer so undo can put it back. Changes
 * go through setContentSilent, are registered with FileRegistry's change list and fired as content
 * events. Project inclusion runs with disk notifications for the path switched off, and deletion
 * holds a FileRegistry lock on the path.
 */
namespace Elrevia.Together.DesignModel.DSModel.Impl.virtualfile
{
	using System;
	using System.IO;
	using System.Runtime.InteropServices;
	using System.Text;
	using System.Collections;

	using Elrevia.Together.InternalAPI.Undo;
	using Elrevia.Together.InternalAPI.IDEInterop;
	using Elrevia.Together.InternalAPI.Diagnostics;

	public class FileProxy : IFileProxy
	{
		/// <summary>
		/// Holds the text strongly until free(), then only through a weak reference that the
		/// collector may clear; isVirgin stays true until Data is first assigned.
		/// </summary>
		private class Content
		{
			private WeakReference weakContent;
			private string content;
			private bool hymen;
			private bool freed;

			internal Content()
			{
				hymen = true;
				weakContent = new WeakReference(null);
				content = null;
				freed = false;
			}

			internal string Data
			{
				get
				{
					// While not freed, the strong field is returned; it always matches the weak
					// target because the setter assigns both.
					if (!freed)
						return content; // optimization
					if ((weakContent != null) && weakContent.IsAlive)
						return (string)weakContent.Target;
					return null;
				}
				set
				{
					// Assigning, even null, clears the freed state and the first-use flag, so
					// GetContent stops reading from disk for this proxy.
					weakContent.Target = value;
					content = value;
					freed = false;
					hymen = false;
				}
			}

			internal bool isVirgin()
			{
				return hymen;
			}

			/// <summary>
			/// Drops only the strong copy; the weak reference keeps the text reachable until a
			/// collection.
			/// </summary>
			internal void free()
			{
				freed = true;
				content = null;
			}

			internal bool isFreed()
			{
				// Freed text that is still alive does not count as freed, so GetContent keeps
				// using it instead of rereading the file.
				return freed && !weakContent.IsAlive;
			}
		}

		/// <summary>
		/// set keeps the first non-null text it gets and ignores later calls: set("a") then
		/// set("b") leaves "a". After dispose it stores nothing.
		/// </summary>
		private class OriginalContentContainer
		{
			private string theContent;
			private string thePath;
			private bool   disposedFlag;

			internal OriginalContentContainer(string path)
			{
				thePath = path;
				theContent = null;
				disposedFlag = false;
			}

			internal void set(string content)
			{
				if (!disposedFlag && (theContent == null))
					theContent = content;
			}

			internal string get()
			{
				return theContent;
			}

			internal void dispose()
			{
				disposedFlag = true;
				theContent = null;
			}

			internal bool isDisposed()
			{
				return disposedFlag;
			}
		}

		/// <summary>
		/// Counts successful disk reads made by readContent.
		/// </summary>
		static int ReadContentCallCount = 0;

		private bool myIncludedFlag = false;
		/// <summary>
		/// Each instance takes the next value of the static counter, so the first proxy gets 1.
		/// </summary>
		private readonly int myId = (++counter);

		private readonly string myPath;
		private readonly string myDirectory;
		private readonly bool myDirectoryFlag;
		private bool myDirtyFlag;
		private bool myDeletedFlag;
		private Content myContent = new Content();
		/// <summary>
		/// -1 until readContent or flush records the file's last write time in ticks.
		/// </summary>
		private long myTimeStamp = -1;
		/// <summary>
		/// Non-null only between BeginWrite and EndWrite.
		/// </summary>
		private StringBuilder myContentBuffer;
		private string myError;

		static int counter = 0;

		/// <summary>
		/// Holds the text from before the current changes, for undo to restore; replaced by
		/// keepContentAsOriginal and realReset.
		/// </summary>
		private OriginalContentContainer myContentReservoir;
		private static TextReader EMPTY_TEXT_READER = new StringReader("");

		public FileProxy(string path, bool directory)
		{
			myPath = path;
			myDirectoryFlag = directory;
			setDirty(false);
			myContentReservoir = new OriginalContentContainer(FilePath);

			if (directory)
			{
				myDirectory = path;
				touchDirectory();
			}
			else
			{
				FileInfo fileInfo = new FileInfo(path);
				DirectoryInfo directoryInfo = fileInfo.Directory;
				if (directoryInfo != null)
					myDirectory = directoryInfo.FullName;
				// A file not yet on disk is registered as new and marked dirty, so the next flush
				// writes it.
				if (!File.Exists(myPath))
				{
					FileRegistry.Instance.getFileChanges().registerNewFile(this);
					setDirty(true);
				}
			}
		}

		/// <summary>
		/// For a file, marking dirty and flushing writes the current text again; flush can still
		/// refuse when the path is locked or the save is not confirmed.
		/// </summary>
		internal void touch()
		{
			if (IsDirectory)
			{
				touchDirectory();
			}
			else
			{
				setDirty(true);
				flush();
			}
		}

		private void touchDirectory()
		{
			if (!System.IO.Directory.Exists(myDirectory))
			{
				try
				{
					// Under the libraries model support folder the directory is created only when
					// library persistence is on, but it is registered as new and marked dirty
					// either way; an IOException skips the registration.
					if (myDirectory.StartsWith(Elrevia.Together.OpenAPI3.IDECore.IdeCoreAccess.ProjectManager.GetLibrariesModelSupportFolderPath()))
					{
						if (DSModelImpl.Instance.LibraryPersistenceEnabled)
						{
							System.IO.Directory.CreateDirectory(myDirectory);
						}
					}
					else
					{
						System.IO.Directory.CreateDirectory(myDirectory);
					}

					FileRegistry.Instance.getFileChanges().registerNewFile(this);
					setDirty(true);
				}
				catch (System.IO.IOException)
				{
				}
			}
		}

		public string FilePath
		{
			get
			{
				return myPath;
			}
		}

		internal string ShortName
		{
			get
			{
				// Trailing separators are trimmed first, so a directory path such as "a\b\" gives
				// "b" rather than an empty name.
				return Path.GetFileName(FilePath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
			}
		}

		public string GetContent()
		{
			if (IsDirectory)
				return null;

			// Reads from disk when the text was never set or its weak copy was collected, but
			// never for a deleted proxy.
			if ((myContent.isVirgin() || myContent.isFreed()) && !isDeleted())
				readContent();
			
			try
			{
				return myContent.Data;
			}
			finally
			{
				// Runs after the return value is taken: for a clean proxy the text becomes the
				// original if none is stored, and the strong copy is dropped so clean text lives
				// only weakly.
				if (!isDirty())
				{
					myContentReservoir.set(myContent.Data);
					myContent.free();
				}
			}
		}

		public void SetContent(string content)
		{
			setContentSilent(content);
			FileRegistry.Instance.getFileChanges().registerModifiedFile(this);
			
			try
			{
				// Notifications for the path are off while the project includes the file, so the
				// project's own change is not seen as an outside edit; the finally enables them
				// even when inclusion was skipped.
				if (!isIncludedInProject())
				{
					NotificationListener.Instance.disableNotifications(FilePath);
					includeInProject();
					setIncludedInProject(true);
				}
			}
			finally
			{
				NotificationListener.Instance.enableNotifications(FilePath);
			}
			// Fired once the file is in the project, so a package folder an undo brought back is read.
			FileRegistry.Instance.fireContentChanged(this, FileChangeKind.Changed);
		}

		internal bool isIncludedInProject()
		{
			return myIncludedFlag;
		}

		private void setIncludedInProject(bool included) 
		{
			myIncludedFlag = included;
		}

		/// <summary> 	
		/// 	Returns held project if path is in project.	
		/// 	If path is not in known project returns null.	
		/// </summary> 	
		private OpenAPI3.IDECore.Project.IIdeProject getProject()
		{
			OpenAPI3.IDECore.Project.IIdeProject result = null;
			IEnumerator projects = OpenAPI3.IDECore.Project.ProjectManagerAccess.Instance.SupportedGroup.ProjectEnumerator;
			while (projects.MoveNext())
			{
				OpenAPI3.IDECore.Project.IIdeProject project = (OpenAPI3.IDECore.Project.IIdeProject)projects.Current;
				string path = project.ModelSupportPath;
				// The separator is appended so a project at "C:\p" does not match a file under
				// "C:\p2". The first matching project is returned.
				if (!path.EndsWith(System.Convert.ToString(Path.DirectorySeparatorChar)))
					path += Path.DirectorySeparatorChar;
				if (FilePath.StartsWith(path))
				{
					result = project;
					break;
				}
			}

			return result;
		}

		private void includeInProject()
		{
			if (!isIncludedInProject())
			{
				OpenAPI3.IDECore.Project.IIdeProject project = getProject();
				if (project != null)
				{
					// A file joins the project only as IncludeFolder lists a folder's files: a diagram's
					// view settings file (.tvsconfig) an undo or redo puts back stays out of it.
					if (IsDirectory)
						project.IncludeFolder(FilePath);
					else if (InternalAPI.Util.Persistence.ModelSupportFiles.Instance.isModelSupportFile(FilePath))
						project.IncludeFile(FilePath);
				}
			}
		}

		public void Create()
		{
			GlobalLog.Instance.Trace(Log.Level.Info, "Info", "DSModel", this, "FileProxy.Create()", "FileProxy.Create('{0}')", FilePath);

			// Nothing happens while FileRegistry holds a lock on the path.
			if (!FileRegistry.Instance.isFileLocked(FilePath))
			{
				NotificationListener.Instance.disableNotifications(FilePath);
				try
				{
					// setDeleted marks the proxy dirty as well. Create failures are kept only in
					// myError; the Added event still fires, and inclusion is cleared so the next
					// SetContent or EndWrite includes the path again.
					setDeleted(false);
					if (IsDirectory)
						createDirectory();
					else
						createFile();
					
					setIncludedInProject(false);
					FileRegistry.Instance.fireContentChanged(this, FileChangeKind.Added);
				}
				finally
				{
					NotificationListener.Instance.enableNotifications(FilePath);
				}
			}
		}

		public void Delete()
		{
			DeleteInternal();
      
			// Directories also fire a folder event; in undo mode the proxy then returns to a fresh
			// state through reset.
			if (IsDirectory)
			{
				DSModelImpl.Instance.fireFolderChanged(FilePath, FileChangeKind.Deleted, FileChangeInfoImpl.EMPTY_INFO);
			}

			FileRegistry.Instance.fireContentChanged(this, FileChangeKind.Deleted);
      if (FileRegistry.Instance.isUndoMode() )
      {
        this.reset();
      }
		}

    public void PrepareForUndo()
    {
      // Clears the deleted flag directly, not through setDeleted, so the dirty flag is left as it
      // was.
      this.myDeletedFlag = false;
      FileRegistry.Instance.prepareForUndo(this);
    }
		public void DeleteInternal()
		{
			// If the clean text was collected, it is read again so the original holds it before
			// the file is removed.
			if (!myContentReservoir.isDisposed() && myContent.isFreed() && readContent())
			{
				myContentReservoir.set(myContent.Data);
				myContent.free();
			}

			// Setting null keeps the current text as the original, if none is stored, and marks
			// the proxy dirty.
			setContentSilent(null);
			setDeleted(true);
			setIncludedInProject(false);

			myError = "Joy";

			// While the lock is held, flush and Create skip this path; the finally always releases
			// it.
			lockRecursively();
			try
			{
				if (IsDirectory)
				{
					string qualifiedName = null;
					bool isLibrary;

					// Nothing is removed unless the package path gives a qualified name and the
					// IDE group has a project of that name.
					DSUtils.PathConversion.packagePathToQualifiedName(FilePath, ref qualifiedName, out isLibrary);

					if (qualifiedName != null)
					{
						OpenAPI3.IDECore.Project.IIdeProject project = OpenAPI3.IDECore.Project.ProjectManagerAccess.Instance.IdeGroup.GetProject(qualifiedName);
						if (project != null)
						{
							try
							{
								// Saving is disabled and this folder marked as the no-dirty root
								// while child diagrams are closed without saving and the folder is
								// removed; the finally restores both.
								DSModelImpl.Instance.DisableSave = true;
								DSModelImpl.Instance.NoDirtyRoot = FilePath;
								closeAllChildDocuments();
								DSUtils.FilesAndDiagrams.DeleteFolderFromProject(project, FilePath);
                if (System.IO.Directory.Exists(this.FilePath))
                {
                  System.IO.Directory.Delete(this.FilePath, true);
                }
							}
              catch (COMException)
              {
							}
							catch (IOException ioe)
							{
								InternalAPI.IDEInterop.IIdeService opentoolsSrv = OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(InternalAPI.IDEInterop.IIdeService)) as InternalAPI.IDEInterop.IIdeService;

								string txt = OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("error.cannot_delete_file");
								string title = OpenAPI3.Resources.ResourcesAccess.ResManager.CallerResourceProvider().GetString("warning");
								// Literal "\n" sequences in the resource text become real line
								// breaks before the exception message is appended.
								opentoolsSrv.ShowErrorMessageBox(title, txt.Replace("\\n", "\n") + ioe.Message);
							} 
							finally
							{
								DSModelImpl.Instance.DisableSave = false;
								DSModelImpl.Instance.NoDirtyRoot = null;
							}
						}
					}
				}
				else
				{
					try
					{
						DSModelImpl.Instance.disableNotificationListener();
						// A file inside a project is deleted through it, otherwise straight from
						// disk; the notification listener is off meanwhile and turned back on in
						// the finally.
						OpenAPI3.IDECore.Project.IIdeProject project = getProject();
						if (project != null)
							project.DeleteFile(FilePath);
						else if (File.Exists(FilePath))
							File.Delete(FilePath);
					}
					finally
					{
						DSModelImpl.Instance.enableNotificationListener();
					}
				}
			}
			catch (IOException e)
			{
				myError = "Cannot delete file or directory: " + e.Message;
			}
			catch (UnauthorizedAccessException e)
			{
				myError = "Cannot delete file or directory: " + e.Message;
			}
			finally
			{
				unlockRecursively();
			}
		}

		public bool IsDirectory
		{
			get
			{
				return myDirectoryFlag;
			}
		}

		public void revert()
		{
			// Nothing happens when the file is absent; on success the disk text is registered as a
			// modification and fired as a change.
			if (readContent())
			{
				FileRegistry.Instance.getFileChanges().registerModifiedFile(this);
				FileRegistry.Instance.fireContentChanged(this, FileChangeKind.Changed);
				setDirty(false);
			}
		}

		public long TimeStamp
		{
			get
			{
				return myTimeStamp;
			}
		}

		public string OriginalContent
		{
			get
			{
				return _OriginalContent;
			}
		}

		public string _OriginalContent
		{
			get
			{
				// Null when no original has been stored or after dispose.
				return myContentReservoir.get();
			}
		}

		/// <summary>
		/// Takes the text now as the original, for the next command's undo to put back.
		/// </summary>
		internal void keepContentAsOriginal()
		{
			// GetContent may read the disk and, for a clean proxy, fill the old container; the new
			// container then takes the current text, so storing an original starts over.
			string content = GetContent();
			myContentReservoir = new OriginalContentContainer(FilePath);
			myContentReservoir.set(content);
		}

		internal void disposeOriginalContent()
		{
			// After this, changes stop recording the prior text until keepContentAsOriginal or
			// realReset makes a new container.
			myContentReservoir.dispose();
		}

		internal void reset()
		{
			// In undo mode the proxy is cleared at once; otherwise collected text is read back so
			// the original holds it, any exception is ignored, and FileRegistry marks the proxy
			// for a later reset.
			if (FileRegistry.Instance.isUndoMode())
			{
				realReset();
				return;
			}
			try
			{
				if (!myContentReservoir.isDisposed() && myContent.isFreed() && readContent())
				{
					myContentReservoir.set(myContent.Data);
				}
			}
			catch (Exception)
			{
			}
			FileRegistry.Instance.getFileChanges().markForReset(this);
		}

		internal void realReset()
		{
			setContentSilent(null);
			// A fresh Content makes the next GetContent read the disk.
			myContent = new Content();
			myContentReservoir = new OriginalContentContainer(FilePath);
			setDeleted(false);
			// Must follow setDeleted, which marks dirty, so the proxy ends clean.
			setDirty(false);
			setIncludedInProject(false);
		}

		public string Directory
		{
			get
			{
				return myDirectory;
			}
		}

		public TextReader GetStringReader()
		{
			string content = GetContent();
			// Returns null for directories, null text or text made only of whitespace, such as "
			// \n".
			if ((content != null) && (content.Trim().Length != 0))
				return new StringReader(content);
            
			return null;
		}

		public TextWriter BeginWrite()
		{
			myError = "Joy";

			// Makes sure an empty file and its directory exist on disk; any failure is ignored.
			if (!File.Exists(FilePath))
			{
				try
				{					
            FileInfo fileInfo = new FileInfo(FilePath);
            if (!fileInfo.Directory.Exists)
							fileInfo.Directory.Create();
					
            FileStream fileStream = File.Create(FilePath);
					fileStream.Close();				
				}
				catch (Exception)
				{
                  // the file could not be created, the exception is not of a great interest
				}
			}

			StringWriter res = null;
			// A second BeginWrite before EndWrite returns null and sets myError.
			if (myContentBuffer == null)
			{
				myContentBuffer = new StringBuilder();
				res = new Utf8Writer(myContentBuffer);
			}
			else
			{
				myError = "Previous operation not finished";
			}

			return res;
		}

		public void EndWrite(TextWriter writer)
		{
			if (writer != null)
				writer.Close();
			// The buffered text becomes the content and marks it dirty, but reaches disk only at
			// flush. Clearing the buffer lets the next BeginWrite succeed. Unlike SetContent, no
			// modification is registered and no event is fired.
			setContentSilent(myContentBuffer.ToString());
			myContentBuffer = null;
			bool wasEnabled = NotificationListener.Instance.areNotificationsEnabled(FilePath);
			try
			{
				if (!isIncludedInProject())
				{
					NotificationListener.Instance.disableNotifications(FilePath);
					includeInProject();
					setIncludedInProject(true);
				}
			}
			finally
			{
				// Notifications are turned on again only if they were on before.
				if (wasEnabled)
                {
					NotificationListener.Instance.enableNotifications(FilePath);
                }
			}
		}

		public string getLastError()
		{
			return myError;
		}

		internal bool isDirty()
		{
			return myDirtyFlag;
		}

		internal void setDirty(bool dirty)
		{
			myDirtyFlag = dirty;
		}

		internal void setDeleted(bool deleted)
		{
			myDeletedFlag = deleted;
			// Marking dirty makes the next flush act on the deletion.
			setDirty(true);
		}

		internal bool isDeleted()
		{
			return myDeletedFlag;
		}

		internal bool flush()
		{
			bool flushed = false;
			// Clean proxies and locked paths return false and write nothing. A deleted proxy has
			// its file removed; otherwise the text is written.
			if (isDirty())
			{
				if (FileRegistry.Instance.isFileLocked(FilePath))
					return false;

				if (isDeleted())
				{
					try
					{
						System.IO.File.Delete(FilePath);
						flushed = true;
					} 
					catch (IOException e)
					{
						myError = "Cannot delete file or directory: " + e;
					}
					catch (UnauthorizedAccessException e)
					{
						myError = "Cannot delete file or directory: " + e;
					}
				}
				else
				{
					// Included files that do not map to a library are checked with the IDE before
					// saving: cancel and abort return false, and a user cancel throws.
					if (isIncludedInProject() && DSUtils.PathConversion.diagramPathToLibraryName(FilePath) == null)
					{
						// this file is under source control
						InternalAPI.IDEInterop.QuerySaveResult status = (InternalAPI.IDEInterop.QuerySaveResult) (OpenAPI3.ServiceProvider.ServiceProvider.Instance.GetService(typeof(InternalAPI.IDEInterop.IIdeService)) as InternalAPI.IDEInterop.IIdeService).QEQS_QuerySaveFile(FilePath, true);
						switch(status) 
						{
							case InternalAPI.IDEInterop.QuerySaveResult.QSR_CAN_CONTINUE:
								break;
							case InternalAPI.IDEInterop.QuerySaveResult.QSR_SAVE_OK_ALREADY_EDITED:
								break;
							case InternalAPI.IDEInterop.QuerySaveResult.QSR_SAVE_CANCELLED:
								return false;
							case InternalAPI.IDEInterop.QuerySaveResult.QSR_SAVE_ABORT:
								return false;
							case InternalAPI.IDEInterop.QuerySaveResult.QSR_USER_CANCELLED:
								throw new Exception("User cancelled out of checkout dialog");
						}
					}
                    
					// A library file with persistence off is not written, so it stays dirty and
					// false is returned.
					if (DSUtils.PathConversion.diagramPathToLibraryName(FilePath) == null || DSModelImpl.Instance.LibraryPersistenceEnabled)
					{
						StreamWriter writer = null;
						try
						{
							// myError names each step before it runs, so on an exception it tells
							// which step failed, with the exception message appended.
							myError = "Cannot create file or directory";
							string dir = Directory;
							if (!System.IO.Directory.Exists(dir))
								System.IO.Directory.CreateDirectory(dir);

							myError = "Cannot open file for writing";
							// FileMode.Create truncates an existing file; FileShare.Read lets
							// others read it during the write.
							FileStream f = File.Open(FilePath, FileMode.Create, FileAccess.Write, FileShare.Read);

							writer = new StreamWriter(f);

							myError = "Cannot write file content";
							writer.Write(myContent.Data);
							writer.Close();
							writer = null;

					  
							myError = "Joy";
							setDirty(false);
							flushed = true;
						}
						catch (IOException e)
						{
							myError += ": " + e.Message;
						}
						catch (UnauthorizedAccessException e)
						{
							myError += ": " + e.Message;
						}
						finally
						{
							if (writer != null)
								writer.Close();
						}
					}
				}
			}

			if (flushed)
			{
				// After a write or delete, the timestamp is refreshed, the text becomes the
				// original if none is stored, and the strong copy is dropped.
				FileInfo finfo = new FileInfo(FilePath);
				myTimeStamp = finfo.LastWriteTime.Ticks;
				myContentReservoir.set(myContent.Data);
				myContent.free();
			}

			return flushed;
		}

		internal void setContentSilent(string content)
		{
			// This is a reference comparison on strings, so equal text in a different instance
			// still counts as a change, as does any text once the clean text's weak copy is
			// collected (an undo's null, the empty text, must not leave the disk's text to be read);
			// a real change saves the prior text for undo before replacing it.
			if (myContent.Data != content || myContent.isFreed())
			{
				// Only the first recorded change is kept, because set ignores later calls once it
				// holds text.
				if (!myContentReservoir.isDisposed())
				{
					myContentReservoir.set(myContent.Data);
				}
				myContent.Data = content;
				setDirty(true);
			}
		}

		// This method locks or unlocks the proxy and its descendents
		private void lockRecursively()
		{
			string lockPath;
			// Directories are locked with a trailing separator, "C:\m\pkg" becoming "C:\m\pkg\";
			// unlockRecursively builds the same path so the lock is released.
			if (IsDirectory)
				lockPath = FilePath + System.IO.Path.DirectorySeparatorChar;
			else
				lockPath = FilePath;

			FileRegistry.Instance.lockFile(lockPath);
		}

		private void unlockRecursively()
		{
			string lockPath;
			if (IsDirectory)
				lockPath = FilePath + System.IO.Path.DirectorySeparatorChar;
			else
				lockPath = FilePath;

			FileRegistry.Instance.unlockFile(lockPath);
		}

		private bool createDirectory()
		{
			bool res = false;

			myError = "Joy";

			try
			{
				// CreateDirectory also succeeds when the directory exists; only IOException is
				// caught.
				System.IO.Directory.CreateDirectory(FilePath);
				res = true;
			}
			catch (IOException e)
			{
				myError = "Cannot create file or directory: " + e.Message;
			}

			return res;
		}

		internal bool createFile()
		{
			bool res = false;
            
			myError = "Joy";

			try
			{
				string dir = Path.GetDirectoryName(FilePath);
				if (!System.IO.Directory.Exists(dir))
					System.IO.Directory.CreateDirectory(dir);

				// An existing file is left as it is; if text was ever set, the proxy is marked
				// dirty so flush writes it over the empty file.
				if (!File.Exists(FilePath))
				{
					FileStream f = File.Create(FilePath);
					f.Close();
				}

				res = true;

				if (!myContent.isVirgin())
					setDirty(true);
			}
			catch (IOException e)
			{
				myError = "Cannot create file or directory: " + e.Message;
			}
			catch (UnauthorizedAccessException e)
			{
				myError = "Cannot create file or directory: " + e.Message;
			}

			return res;
		}

		private bool readContent()
		{
			bool res = false;

			StreamReader reader = null;
			try
			{
				myError = "Cannot open file for reading";
				// When the file is absent, false is returned and the content is unchanged.
				if (File.Exists(FilePath))
				{
					// FileShare.ReadWrite lets the read proceed while another process has the file
					// open for writing.
					FileStream f = File.Open(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					reader = new StreamReader(f);

					myError = "Cannot read file content";
					string s = reader.ReadToEnd();
					// Going through setContentSilent records the prior text for undo; dirty is
					// then cleared because the text now matches the disk.
					setContentSilent(s);
					setDirty(false);
					reader.Close();
					reader = null;

					FileInfo finfo = new FileInfo(FilePath);
					myTimeStamp = finfo.LastWriteTime.Ticks;
					res = true;
					ReadContentCallCount++;
				}
			}
			catch (IOException e)
			{
				myError += ": " + e.Message;
			}
			finally
			{
				if (reader != null)
		      reader.Close();
			}

			return res;
		}

		internal void closeAllChildDocuments()
		{
			// Each file under the directory is closed as a diagram, discarding its changes; a
			// failure on one file does not stop the rest.
			ICollection childrenCollection = collectChildFilesRecursively();

			foreach (string f in childrenCollection)
			{
				try
				{
					InternalAPI.IDEInterop.IdeService.Instance.CloseDiagram(f, InternalAPI.IDEInterop.SaveChanges.discardChanges);
				}
				catch
				{
				}
			}
		}

		private ICollection collectChildFilesRecursively()
		{
			ArrayList result = new ArrayList();
			if (!IsDirectory)
				return result;

			ArrayList level = new ArrayList();
			ArrayList childLevel = new ArrayList();

			try
			{
				// Walks level by level: the directory's own files first, then files of each
				// subdirectory level. For a\x and a\b\y, the second pass adds x and queues a\b,
				// the third adds y. An exception returns the files gathered so far.
				if (System.IO.Directory.Exists(FilePath))
				{
					result.AddRange(System.IO.Directory.GetFiles(FilePath));
					level.AddRange(System.IO.Directory.GetDirectories(FilePath));
					while (level.Count > 0)
					{
						foreach (string childFolder in level)
						{
							result.AddRange(System.IO.Directory.GetFiles(childFolder));
							childLevel.AddRange(System.IO.Directory.GetDirectories(childFolder));
						}
						level.Clear();
						level.AddRange(childLevel);
						childLevel.Clear();
					}
				}
			}
			catch (System.Exception)
			{
				// the diretory does not exist, nothing to be closed
			}

			return result;
		}
	}
}
