using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.InternalAPI.Util;
using System;

namespace Elrevia.Together.DesignModel.DSModel.Impl.virtualfile {
   /// <summary>
   /// Tracks pending file changes. A file is in at most one of new, deleted and modified, and
   /// library files are never recorded as new or deleted.
   /// </summary>
   internal class FileChanges : IFileChanges {
       private Hashset myNewSet = new Hashset();
       private Hashset myNewFoldersSet = new Hashset();
       private Hashset myDeletedSet = new Hashset();
       private Hashset myResetSet = new Hashset();
       private Hashset myModifiedSet = new Hashset();
      public FileChanges() {
      }
      public void Clear() {
         myNewSet.Clear();
         myNewFoldersSet.Clear();
         myDeletedSet.Clear();
         myModifiedSet.Clear();
         // Proxies marked for reset are reset before that set is cleared.
         this.purge();
         myResetSet.Clear();
      }
      internal void keepContentBefore() {
         // Their text now (an empty file the load made, a diagram's first layout, what an undo
         // wrote) is what the next command's undo puts back.
         foreach(FileProxy proxy in myNewSet){
            proxy.keepContentAsOriginal();
         }
         foreach(FileProxy proxy in myModifiedSet){
            proxy.keepContentAsOriginal();
         }
      }
      public IFileProxy[] GetNewFiles() {
         // Folders come before files, so folders can be created before their contents.
         IFileProxy[] retVal = new IFileProxy[myNewFoldersSet.Count + myNewSet.Count];
         myNewFoldersSet.CopyTo(retVal, 0);
         myNewSet.CopyTo(retVal, myNewFoldersSet.Count);
         return retVal;
      }
      public IFileProxy[] GetDeletedFiles() {
         IFileProxy[] retVal = new IFileProxy[myDeletedSet.Count];
         myDeletedSet.CopyTo(retVal, 0);
         return retVal;
      }
      public IFileProxy[] GetModifiedFiles() {
         IFileProxy[] retVal = new IFileProxy[myModifiedSet.Count];
         myModifiedSet.CopyTo(retVal, 0);
         return retVal;
      }
      public void registerNewFile(FileProxy proxy) {
         if(proxy == null){
            return;
         }
         if(this.isLibrary(proxy)){
            // Don't register libraries.
            return;
         }
         myModifiedSet.Remove(proxy);
         myDeletedSet.Remove(proxy);
         myResetSet.Remove(proxy);
         if(proxy.IsDirectory){
            myNewFoldersSet.Add(proxy);
         }
         else {
            myNewSet.Add(proxy);
         }
      }
      public void registerDeletedFile(FileProxy proxy) {
         if(proxy == null){
            return;
         }
         if(this.isLibrary(proxy)){
            // Don't register libraries.
            return;
         }
         myModifiedSet.Remove(proxy);
         // Deleting a file registered as new in the same batch cancels it, so it is reported as
         // neither new nor deleted.
         if(myNewSet.Contains(proxy)){
            myNewSet.Remove(proxy);
         }
         else {
            myDeletedSet.Add(proxy);
         }
      }
      public void registerModifiedFile(FileProxy proxy) {
         if(proxy == null){
            return;
         }
         // If modified but new or deleted, don't register as modified.
         if(!myDeletedSet.Contains(proxy) && !myNewSet.Contains(proxy)){
            myModifiedSet.Add(proxy);
         }
      }
      internal void markForReset(FileProxy proxy) {
         myResetSet.Add(proxy);
      }
      private void purge() {
         foreach(FileProxy proxy in myResetSet){
            proxy.realReset();
         }
      }
      internal void finishSavingChanges() {
      }
      private bool isLibrary(FileProxy proxy){
         bool isLib = false;
         string workspace = null;
         // The library flag comes from converting the file path to a qualified name; the name
         // itself is discarded.
         DSUtils.PathConversion.packagePathToQualifiedName(proxy.FilePath, ref workspace, out isLib);
         return isLib;
      }
   }
}
