/*
 * Represents one IDE source file as a VFS file entity. It tracks the IDE module open on the file,
 * reads and writes the file's text through the IDE's virtual file service, and moves, renames or
 * removes the file through the owning IDE project. The text is cached in content and filled by
 * refreshContent on first read, or on every read for .dpr files; DropContent clears the cache and
 * can keep the old text for OldContent. The owning PlatformProjectImpl is found lazily and cached.
 * Writes, removals and moves report through its Fire* methods, and writes and removals run inside
 * its LockExternalChanges/UnlockExternalChanges pair.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Collections.Generic;

using Elrevia.Studio.ToolsAPI;

using VFS;

namespace Elrevia.Studio.Together.Impl.Project
{
    /// <summary>
    ///     implementation of PlatformFile for IDE
    /// </summary>
    internal class PlatformFileImpl : VFS.PlatformFile
    {
        internal bool isDeleted;

        /// <summary>
        /// IDE module currently attached to this file, or null; set by OnModuleOpened and cleared
        /// by OnModuleClosing, and event handlers are subscribed only while it is set.
        /// </summary>
        private IOTAModule iotaModule;
        /// <summary>
        /// Path this entity stands for; FullName returns it, and Move and updateCachedFileName
        /// replace it.
        /// </summary>
        private string iotaModuleFileName;
        private bool isSource;
        /// <summary>
        /// File time of the last content load, successful write or Modified notification; stays -2
        /// until one of those happens.
        /// </summary>
        private long timestamp = -2;
        private string[] myExtraFiles = new string[0];

        /// <summary>
        /// Owning project, cached by GetPlatformProject once a matching one is found.
        /// </summary>
        private PlatformProjectImpl myProject;

        /// <summary>
        /// Attaches to a module the IDE already has open for this path, if any, then derives
        /// isSource from the path.
        /// </summary>
        internal PlatformFileImpl(string fileName)
        {
            iotaModuleFileName = fileName;
            iotaModule = Util.GetModuleByFilePath(fileName);

            // Update the module opened
            if (iotaModule != null)
            {
                OnModuleOpened(iotaModule);
            }

            // use of the general method
            UpdateIsSource();
        }

        internal void OnModuleOpened(IOTAModule module)
        {
            // Must be assigned before SubscribeToEvents, which attaches handlers to this field.
            iotaModule = module;
            SubscribeToEvents();

            // trying to find and update source files based on the given module
            for (int i = 1; Project != null && i < module.ModuleFileCount; i++)
            {
                string moduleFilePath = module.ModuleFileEditors(i).FileName;
                // for .cpp files it may return version of the moc file
                PlatformFileImpl additionalFile = ((PlatformProjectImpl)Project).GetCashedFile(moduleFilePath);
                // The null-module check stops the recursion: when a sibling's own loop reaches
                // this file again, this file already holds the module.
                if (additionalFile != null && additionalFile.iotaModule == null)
                {
                    additionalFile.OnModuleOpened(module);
                }
            }
        }

        internal void OnModuleClosing()
        {
            OnModuleClosing(true);
        }

        /// <summary>
        /// Called with true from outside, and with false for each sibling it finds, so siblings
        /// release their handlers without walking the module's file list again.
        /// </summary>
        internal void OnModuleClosing(bool closeAdditionalFiles)
        {
            if (iotaModule != null)
            {
                UnsubscribeFromEvents();

                // trying to find and update module source files
                for (int i = 1; closeAdditionalFiles && Project != null && i < iotaModule.ModuleFileCount; i++)
                {
                    string moduleFilePath = iotaModule.ModuleFileEditors(i).FileName;
                    // for .cpp files it may return version of the moc file
                    PlatformFileImpl additionalFile = ((PlatformProjectImpl)Project).GetCashedFile(moduleFilePath);
                    if (additionalFile != null)
                    {
                        additionalFile.OnModuleClosing(false);
                    }
                }

                // Cleared only after the loop, because the loop still reads the module's file
                // list.
                iotaModule = null;
            }
        }

        private void SubscribeToEvents()
        {
            iotaModule.BeforeRename += onBeforeRename;
            iotaModule.AfterRename += onAfterRename;
            iotaModule.Modified += onModified;
        }

        /// <summary>
        /// Must run against the same module that SubscribeToEvents used, which is why
        /// OnModuleClosing calls it before clearing the field.
        /// </summary>
        private void UnsubscribeFromEvents()
        {
            iotaModule.BeforeRename -= onBeforeRename;
            iotaModule.AfterRename -= onAfterRename;
            iotaModule.Modified -= onModified;
        }

        internal IOTAModule IOTAModule
        {
            get { return iotaModule; }
        }

        /// <summary>
        /// General method
        /// </summary>
        internal void UpdateIsSource()
        {
            // Derived from the current path only; Move and updateCachedFileName change the path
            // without calling this.
            isSource = Util.IsSourceFile(FullName);
        }

        private IOTAProject getIOTAProject()
        {
            // try to get the project by file path (main case) or by the module (fallback case)
            string fileToLook = (iotaModule != null) ? iotaModule.FileName : FullName;
            return Util.GetProjectByFilePath(fileToLook);

        }

        /// <summary>
        /// Looks up the IDE project by path, then by module, and accepts the cached project only if
        /// its file cache maps FullName back to this very instance. A null result is not stored, so
        /// later calls try again.
        /// </summary>
        private PlatformProjectImpl GetPlatformProject()
        {
            if (myProject == null)
            {
                IOTAProject prj = Util.GetProjectByFilePath(FullName);
                if(prj == null && IOTAModule != null)
                {
                     prj = Util.GetProjectByModule(IOTAModule);
                }

                if (prj != null && Cashe.HasProject(prj))
                {
                    PlatformProjectImpl proj = Cashe.GetProject(prj);
                    if (proj != null && proj.GetCashedFile(FullName) == this)
                        myProject = proj;
                }
            }
            return myProject;
        }

        public string Text
        {
            get
            {
                // The extension test ignores case, so ".DPR" files are also reread on every
                // access.
                if ( content == null || Path.GetExtension(iotaModuleFileName).Equals(".dpr",StringComparison.OrdinalIgnoreCase))
                    refreshContent();
                return content;
            }
            set
            {
                // If no project can be resolved, or resolving throws, the assignment is dropped
                // without any error.
                PlatformProjectImpl pr = null;
                try
                {
                    pr = GetPlatformProject();
                    if (pr == null)
                        return;
                }
                catch
                {
                    return;
                }

                // Held for the whole write and released on every exit below, including the
                // null-value path.
                pr.LockExternalChanges(this.FullName);
                if (value == null)
                {
                    this.content = null;
                    pr.UnlockExternalChanges();
                    return;
                }
                try
                {
                        // Reading Text loads content when it is not cached, which also sets
                        // filesize before DeleteTo uses it.
                        string ch = Text;
                        IOTAFileWriter writer = ElreviaIDE.VirtualFileService.GetWriter(this.FullName);
                        bool success = false;
                        // Makes up to ten attempts, retrying only when the virtual file service
                        // throws COMException; any other exception skips to the outer catch.
                        for (int i = 0; i < 10 && !success; i++)
                        {
                            try
                            {
                                // Deletes the filesize bytes from the last load, then inserts the
                                // converted text, replacing the whole buffer.
                                writer.DeleteTo(filesize);
                                writer.Insert(Util.ConvertText(value));

                                writer.Close();
                                IOTAFileReader reader = ElreviaIDE.VirtualFileService.GetReader(this.FullName, 0);
                                byte[] contentBytes = GetText(reader);
                                string content = Encoding.UTF8.GetString(contentBytes);
                                pr.FireEntityChanged(this);
                                timestamp = DateTime.Now.ToFileTime();
                            success = true;
                            }
                            catch (System.Runtime.InteropServices.COMException)
                            {
                            }
                        }
                

                }
                catch
                {
                }
                finally
                {
                    pr.UnlockExternalChanges();
                }
            }
        }

        /// <summary>
        /// Order matters: close the module, fire the removal, drop the file from the project and
        /// the cache, then delete it from disk. An exception skips the remaining steps without
        /// being reported, and the lock is always released.
        /// </summary>
        public void Remove()
        {
            PlatformProjectImpl pr = GetPlatformProject();
            pr.LockExternalChanges(this.FullName);

            try
            {
                //this code in TRY is primar to force Text Retrieving
                //AFTER module closing text retrieving
                //launches Find Object: need to improve
                string s = OldContent;

                if (iotaModule != null)
                {
                        iotaModule.Close(true);
                }

                pr.FireEntityRemoved(this);

                pr.silentRemoveFile(FullName);
                pr.RemoveFromCashe(FullName);

                if (File.Exists(FullName))
                    File.Delete(FullName);
            }
            catch (Exception)
            {
            }
            finally
            {
                pr.UnlockExternalChanges();
            }
        }

        public bool IsSource
        {
            get
            {
                return isSource;
            }
        }

        public long TimeStamp
        {
            get { return timestamp; }
        }

        internal bool Loaded
        {
            get { return content !=null;  }
        }

        private bool isSingleByte;

        /// <summary>
        /// specific for C#
        ///  If true file has one-byte encoding (non-Unicode)
        /// </summary>
        public bool SingleByteEncoding
        {
            get 
            {
                // Uses the same lock as refreshContent, which sets this flag together with
                // content.
                lock (this)
                {
                    return isSingleByte;
                }
            }
            private set
            {
                isSingleByte = value;
            }
        }

        /// <summary>
        /// prev_content is cleared first, so when nothing was loaded or saveAsPrevious is false,
        /// OldContent falls back to reading Text again.
        /// </summary>
        internal void DropContent(bool saveAsPrevious)
        {
            prev_content = null;

            if (content != null)
            {
                if (saveAsPrevious)
                    prev_content = content;
            }

            this.content = null;
        }

        public string OldContent
        {
            get
            {
                if (prev_content != null)
                    return prev_content;
                return Text;
            }
        }

        #region File Access

        /// <summary>
        /// Byte length from the last refreshContent; the Text setter uses it as the delete length.
        /// </summary>
        private int filesize;

        /// <summary>
        /// Reads 65535-byte chunks until one comes back empty, then joins them. For example, a
        /// 70000-byte file gives chunks of 65535, 4465 and 0, for a 70000-byte result. If reading
        /// throws, an empty array is returned and chunks already read are dropped.
        /// </summary>
        private byte[] GetText(IOTAFileReader reader)
        {
            byte[] result = null;
            try
            {
                List<byte[]> resultParts = new List<byte[]>();
                int resultSize = 0;
                byte[] data;

                // this is for Enterprise big projects, when there are a lot 
                // of files displayed in a module
                
                do
                {
                    data = reader.Read(65535 /*0x0000ffff*/, 0);
                    resultSize += data.Length;
                    resultParts.Add(data);
                } while (data.Length > 0);

                result = new byte[resultSize];
                int destinationIndex = 0;

                foreach (byte[] part in resultParts)
                {
                    Array.Copy(part, 0, result, destinationIndex, part.Length);
                    destinationIndex += part.Length;
                }
            }
            catch
            {
                if (result == null)
                    result = new byte[0];
            }

            return result;
        }

        /// <summary>
        /// Tries the current path first, then oldName from updateCachedFileName. Any exception
        /// while getting a reader, or no reader at all, leaves content as an empty string rather
        /// than null, so Loaded becomes true.
        /// </summary>
        private void refreshContent()
        {
            IOTAFileReader reader;
            try
            {
                // file just created -> not in the virtual file service
                reader = ElreviaIDE.VirtualFileService.GetReader(FullName, 0);

                // if still null, file was renamed and cached by old name
                if (reader == null && oldName != null)
                    reader = ElreviaIDE.VirtualFileService.GetReader(oldName, 0);

            }
            catch
            {
                this.content = String.Empty; 
                return;
            }
            
            if (reader != null)
            {
                try
                {
                    lock (this)
                    {
                        byte[] bytes = GetText(reader);
                        filesize = bytes.Length;
                        // Content, filesize, timestamp and the encoding flag are set together
                        // under the lock.
                        content = Encoding.UTF8.GetString(bytes);
                        timestamp = DateTime.Now.ToFileTime();

                        //bytes.Length == content.Length if there are no multi-byte symbols
                        SingleByteEncoding = bytes.Length == content.Length;
                    }
                }
                finally
                {
                    reader.Close();
                }
            }
            else
                this.content = String.Empty;
        }
        #endregion

        #region PlatformEntity Members

        public VFS.PlatformProject Project
        {
            get
            {
                // Resolves again on each access until GetPlatformProject finds and caches a
                // project.
                return GetPlatformProject();
            }
        }

        public VFS.EntityKind Kind
        {
            get
            {
                return VFS.EntityKind.File;
            }
        }

        public string FullName
        {
            get
            {
                return iotaModuleFileName;
            }
        }

        public string Name
        {
            get
            {
                // File name with its extension.
                FileInfo fileInfo = new FileInfo(FullName);
                return fileInfo.Name;
            }
            // The value is taken as a name without extension; the directory and old extension are
            // kept, so "C:\src\a.cpp" with value "b" becomes "C:\src\b.cpp". Only the IDE project
            // rename is requested here; iotaModuleFileName is not changed.
            set
            {
                FileInfo fileInfo = new FileInfo(FullName);
                string path = fileInfo.DirectoryName;
                string ext = Path.GetExtension(FullName);
                string newPath = path + "\\" + value + ext;
                GetPlatformProject().IOTAProject.Rename(FullName, newPath);
            }
        }

        bool IsCppProject
        {
            get
            {
                PlatformProjectImpl prj = GetPlatformProject();
                // Reports false when no owning project can be resolved.
                if (prj == null)
                    return false;

                return prj.Language.Equals("cpp", StringComparison.OrdinalIgnoreCase);

            }
        }

        public bool IsUnit
        {
            // True only for a module that has more than one file.
            get { return iotaModule != null && iotaModule.ModuleFileCount > 1; }
        }

        /// <summary>
        /// Static, so it is shared by every instance.
        /// </summary>
        private static bool doRename = false;

        /// <summary>
        /// Throws VFSCanNotException when the target already exists on disk or in the project. C++
        /// source and header files first try an IDE project rename after saving the module. If that
        /// is not tried or fails, the file is moved on disk and re-registered in the project; the
        /// result is false only when the disk move fails.
        /// </summary>
        public bool Move(string newPath)
        {
            bool result = true;
            string oldFile = FullName;

            PlatformProjectImpl prj = GetPlatformProject();
            IOTAProject iotaPrj = prj.IOTAProject;

            //CPP external changes proccessing: should not rename  files
            //after changing they will be already renamed
            if (File.Exists(newPath) || iotaPrj.FileInProject(newPath))
            {
                throw new VFS.VFSCanNotException("file already exists");
            }
            doRename = Util.IsCppCppFile(FullName) || Util.IsCppHeaderFile(FullName);

            if (doRename)
            {
                try
                {

                    if(iotaModule != null)
			            iotaModule.Save(false, true);

                    iotaPrj.Rename(oldFile, newPath);
                    iotaModuleFileName = newPath;
                    prj.FireEntityRenamed(this, oldFile);
                    result = true;
                }
                catch (Exception)
                {
                    result = false;
                }
            }
            //renaming failed
            if (!doRename || !result)
            {
                // True for a header of a multi-file unit in a C++ project: its module stays open,
                // and the new path is neither added to the project nor stored as FullName.
                bool saveAdditonalFiles = this.IsCppProject && Util.IsCppHeaderFile(oldFile) && IsUnit;

                if (iotaModule != null)
                {
                        try
                        {
                            iotaModule.Save(false, true);
                            // CPP Fix for the files moving from remote to local directory
                            if(!saveAdditonalFiles)
                                iotaModule.Close(true);
                        }
                        catch
                        {
                            //something was wrong in that context ignore it
                        }
                }

                // The old path is removed from the project before the disk move, so a failed move
                // adds it back below.
                prj.silentRemoveFile(oldFile);
                try
                {
                    // If File.Move throws, copy-then-delete is tried; if that also fails, the
                    // result becomes false.
                    File.Move(oldFile, newPath);
				} catch (Exception)
                {
                    try
                    {
                        File.Copy(oldFile, newPath);
                        File.Delete(oldFile);
                    }
                    catch 
				{
                        result = false;
						try
						{
                        //adding file back
                        iotaPrj.AddFile(oldFile);
					}
                        catch {}
                	}
				}

                
                if (result && !saveAdditonalFiles)
                {
                    // Re-registers under the new path, then updates FullName before firing the
                    // rename, so listeners see the new name with the old one passed alongside.
                    iotaPrj.AddFile(newPath, this.IsUnit);

                    iotaModuleFileName = newPath;
                    prj.FireEntityRenamed(this, oldFile);
                }
            }
            return result;
        }

        public VFS.PlatformEntity Parent
        {
            get
            {
                return Project;
            }
        }
        #endregion

        /// <summary>
        /// Previous path from updateCachedFileName; refreshContent falls back to it when no reader
        /// exists for the current path.
        /// </summary>
        string oldName;
        /// <summary>
        /// Swaps in the new path and returns the one it replaced.
        /// </summary>
        internal string updateCachedFileName(string newFileName)
        {
            oldName = iotaModuleFileName;
            iotaModuleFileName = newFileName;
            return oldName;
        }

        /// <summary>
        /// Ignored when no owning project resolves. Otherwise the timestamp is always updated, but
        /// the external-change event fires only while the project's SilentRemoving counter is zero.
        /// </summary>
        void onModified(object module, EventArgs args)
        {
            PlatformProjectImpl proj = this.GetPlatformProject();
            if (proj != null)
            {
                timestamp = DateTime.Now.ToFileTime();
                if (proj.SilentRemoving == 0)
                    proj.FireEntityChangedExternaly(this);
            }
        }

        /// <summary>
        /// Null means not loaded; Loaded and the Text getter test this.
        /// </summary>
        string content;
        string prev_content;

        void onBeforeRename(object module, RenameNotificationEventArgs args)
        {
        }

        void onAfterRename(object module, RenameNotificationEventArgs args)
        {
        }

        internal string[] ExtraFiles
        {
            get 
            {
                // Returns a copy, so callers cannot change the stored array; the setter stores the
                // given array as is.
                return this.myExtraFiles.Clone() as string[];
            }
            set { this.myExtraFiles = value; }
        }
    }
}
