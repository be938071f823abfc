/*
 * Creates and removes folders on disk and keeps the IDE project's folder list in step, looking the
 * project up by the name of the namespace's project. When a namespace is given, creation records
 * which model entity that namespace maps to and raises a FOLDER_ADDED event. Removal raises
 * FOLDER_REMOVED. A separate DeleteFolder overload later uses that record to delete the entity.
 * Listeners subscribe through OnFolderChanged, whose add and remove update the delegate without
 * locks.
 */
using System;
using System.Collections;
using System.IO;

using Elrevia.Together.OpenAPI3.Model.Elements;
using Elrevia.Together.OpenAPI3.SCI;
using Elrevia.Together.OpenAPI3.IDECore.Project;
using Elrevia.Together.OpenAPI3.Model.Utils;
using Elrevia.Together.InternalAPI.Util.Persistence;

using Elrevia.SCI;

using Elrevia.Together.InternalAPI.Diagnostics;
using Elrevia.Together.ModelPerformers.Basics;

namespace Elrevia.Together.ModelPerformers
{
  internal class XFolderSupport
  {
    static XFolderSupport ourSupport;
    
    private XFolderSupport()
    { }

    /// <summary>
    /// The instance is created on first access; the private constructor leaves this property as the
    /// only way to get one.
    /// </summary>
    public static XFolderSupport Instance
    {
      get
      { 
        if(ourSupport == null) {
          ourSupport = new XFolderSupport();
        }
        return ourSupport;
      }
    }

    /// <summary>
    /// The namespace must not be null here, because its project name is read before the private
    /// overload runs, even though that overload does allow a null namespace.
    /// </summary>
    public void CreateFolder(string folder, SciNamespace ns) {
      CreateFolder(folder, ns, ns.Project.Name);
    }

    public void DeleteFolder(string folder, SciNamespace ns) {
      DeleteFolder(folder, ns, ns.Project.Name);
    }

    /// <summary>
    /// Any exception is logged and not rethrown, so a failure in one step skips the steps after it,
    /// including the event.
    /// </summary>
    private void CreateFolder(string folder, SciNamespace ns, String projectName) {
      if (folder != null) {
        try {
          if (!Directory.Exists(folder)) {
            Directory.CreateDirectory(folder);
          }

          IIdeProject ideProject = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);
          if (ideProject != null) {
            ideProject.IncludeFolder(folder);
          }

          //event sent only for explicit operations over API (in our case Sci elements)
          if (ns != null) {
            cacheNsData(folder, ns);
            if (myFolderChanged != null) {
              myFolderChanged(folder, FolderChangeKind.FOLDER_ADDED);
            }
          }
        } catch (Exception e) {
          GlobalLog.Instance.TraceException("ModelPerformers", this, e);
        }
      }
    }

    /// <summary>
    /// Exclusion and disk deletion are each wrapped separately, so a failed exclusion still lets
    /// the directory and its contents be removed recursively. Exceptions other than IOException
    /// fall to the outer catch and skip the event.
    /// </summary>
    private void DeleteFolder(string folder, SciNamespace ns, String projectName) {
      if (folder != null) {
        try {
          {
            try {
              IIdeProject ideProject = ProjectManagerAccess.Instance.IdeGroup.GetProject(projectName);
              if (ideProject != null) {
                ideProject.ExcludeFolder(folder);
              }
            } catch (Exception e) {
              GlobalLog.Instance.TraceException("ModelPerformers", this, e);
            }
            try {
              if (Directory.Exists(folder)) {
                Directory.Delete(folder, true);
              }
            } catch (IOException ioe) {
              GlobalLog.Instance.TraceException("ModelPerformers", this, ioe);
            }
          }
          // Raised even when the directory was already absent or deletion failed with an
          // IOException.
          if (ns != null && myFolderChanged != null) {
            myFolderChanged(folder, FolderChangeKind.FOLDER_REMOVED);
          }
        } catch (Exception e) {
          GlobalLog.Instance.TraceException("ModelPerformers", this, e);
        }
      }
    }


    /// <summary>
    /// Maps a folder path, exactly as given at creation, to the namespace's model entity; entries
    /// are not removed when the folder is deleted.
    /// </summary>
    private readonly Hashtable myFolder2Ns = new Hashtable();

    private void cacheNsData(String folder, SciNamespace ns)
    {
      // If FindModelNode returns something that is not an Entity, null is stored for the path.
      Entity foundEntity = (Entity)(SciHelperAccess.SciHelper.FindModelNode(ns) as Entity); 
      myFolder2Ns[folder] = foundEntity;
    }

    /// <summary>
    /// A path that was never cached, or that maps to null, deletes nothing.
    /// </summary>
    internal void DeleteFolder(String fileName)
    {
      Entity entity = myFolder2Ns[fileName] as Entity;
      if (entity != null) {
        entity.delete();
      }
    }

    #region Events

    private FolderChangeEventHandler myFolderChanged;
    public event FolderChangeEventHandler OnFolderChanged
    { 
      // If another thread swaps the delegate between the read and CompareExchange, the loop
      // retries with the new value, so concurrent subscriptions are not lost.
      add 
      { 
        FolderChangeEventHandler handler = myFolderChanged; 
        FolderChangeEventHandler oldHandler; 
        do 
        { 
          oldHandler = handler; 
          FolderChangeEventHandler newHandler = (FolderChangeEventHandler) System.Delegate.Combine(oldHandler, value); 
          handler = System.Threading.Interlocked.CompareExchange<FolderChangeEventHandler>(ref myFolderChanged, newHandler, oldHandler); 
        } 
        while (handler != oldHandler); 
      } 
      remove 
      { 
        FolderChangeEventHandler handler = myFolderChanged; 
        FolderChangeEventHandler oldHandler; 
        do 
        { 
          oldHandler = handler; 
          FolderChangeEventHandler newHandler = (FolderChangeEventHandler)System.Delegate.Remove(oldHandler, value); 
          handler = System.Threading.Interlocked.CompareExchange<FolderChangeEventHandler>(ref myFolderChanged, newHandler, oldHandler); 
        } 
        while (handler != oldHandler); 
      } 
    }

    #endregion
  }
}
