/*
 * Base for file-backed storage elements. It derives read-only state from the data file's
 * attributes, creates child diagram elements, registers them in the uid/id cache and in model
 * change tracking, and places them relative to an anchor. Subclasses supply the data file, full
 * path, delete and id-change handlers, and dirty state. adjustDirtyToProxy copies the dirty flag
 * from the file registry's proxy for the data file. Unlink detaches this storage from its parent
 * and raises OnDelete with registerFile false.
 */
using System;
using System.Collections;
using Elrevia.Together.DesignModel.DSModel.Impl;
using System.IO;
using Elrevia.Together.DesignModel.DSModel.Impl.virtualfile;

namespace Elrevia.Together.DesignModel.DSModel.Impl
{
  /// <summary>
  /// Base class for FileStorages.
  /// </summary>
  /// <remarks>
  /// Implements default methods as it can.
  /// 
  /// We should/could not write version to the file as in OpenAPI model file for storages model proxy 
  /// with version parameter is used
  /// </remarks>
  internal abstract class FileStorage : DSBaseElement, IDSStorage
  {
    private string m_sFileName;

    /// <summary>
    /// This default version is reported through getProperty("nodesetVersion") until setVersion
    /// replaces it.
    /// </summary>
    private string myVersionString = "1.0";
    
    protected FileStorage(IDSElement parent, string uid, int nID, string originUid): 
          base(parent, uid, nID, originUid, false, false) {
    }

    /// <returns>
    /// true if this file storage is readonly.
    /// </returns>
    ///          
    public bool IsReadonly {
      get {
        bool result = false;

        // A null data file counts as read-only, and a missing file counts as writable. Otherwise
        // the ReadOnly, System or Offline attribute makes the file read-only.
        // FileNotFoundException counts as writable, while other IO errors and ArgumentException
        // count as read-only.
        try {
          string fileName = GetDataFile();

          if (fileName != null) {
            if (!System.IO.File.Exists(fileName)) {
              result = false;
            }
            else {
              FileAttributes attr = System.IO.File.GetAttributes(fileName);
              result = ((attr & (FileAttributes.ReadOnly | FileAttributes.System | FileAttributes.Offline)) != 0);
            }
          }
          else {
            result = true;
          }
        }
        catch (FileNotFoundException) {
          result = false;
          //file not found
        }
        catch (IOException) {
          result = true;
        }
        catch (ArgumentException) {
          result = true;
        }

        return result;
      }
    }

    public abstract string FullPath { get; }
    public abstract string GetDataFile();
    
    public virtual string FileName {
      get {
        return this.m_sFileName;
      }
      set {
        this.m_sFileName = value;
      }
    }

    protected abstract void HandleDeletedElements(DSBaseElement objSender, bool registerFile);
    protected abstract void HandleSetIdElements(DSBaseElement objSender);
    
    public virtual bool CanSetName(string newName) {
      return true;
    }

    /// <summary>
    /// Assigns with =, replacing any handlers already on the element, whereas CreateElement adds
    /// its handlers with +=.
    /// </summary>
    internal virtual void AttachElementHandlers(DSDiagramElement element, IDSDiagramElement parent) {
      element.OnDelete = new OnDeletedHandler(HandleDeletedElements);
      element.OnSetId = new OnSetIdHandler(HandleSetIdElements);
    }
    
    /// <summary>
    /// The base Unlink first unlinks the children, clears them and removes them from the cache.
    /// This storage then leaves its parent's child list and raises OnDelete with registerFile
    /// false.
    /// </summary>
    public override void Unlink() {
      base.Unlink();
      if (ParentImpl != null) {
        ParentImpl.RemoveChild(this);
      }
      if (OnDelete != null) {
        OnDelete(this, false);
      }
    }
    
    public abstract bool IsLibrary { get; }

    public virtual string Path {
      get {
        return null;
      }
      set {
      }
    }

    internal void setVersion(string version) {
      this.myVersionString = version;
    }

    public string getVersion() {
      return myVersionString;
    }
    
    /// <summary>
    /// These convenience overloads create the element with a null uid and origin uid, then tag it
    /// with its $metaclass property.
    /// </summary>
    protected IDSDiagramElement CreateElement(string metaclass, IDSElement parent, bool isLink, bool isReference) {
      IDSDiagramElement result = CreateElement(parent, null, null, isLink, isReference, null, false);
      result.setProperty("$metaclass", metaclass);

      return result;
    }

    protected IDSDiagramElement CreateElement(string metaclass, IDSElement parent, bool isLink, bool isReference,
      IDSElement anchor, bool before) {
      IDSDiagramElement result = CreateElement(parent, null, null, isLink, isReference, anchor, before);
      result.setProperty("$metaclass", metaclass);

      return result;
    }
    
    protected IDSDiagramElement CreateElement(IDSElement parent, string uid, 
        String originUid, bool isLink, bool isReference, IDSElement anchor, bool before) {
      DSDiagramElement newElement = new DSDiagramElement(parent, uid, originUid, isLink, isReference);
      // A null parent means the element sits directly under this storage.
      newElement.setParent(parent == null ? this : parent as DSBaseElement);
      newElement.OnDelete += new OnDeletedHandler(HandleDeletedElements);
      newElement.OnSetId += new OnSetIdHandler(HandleSetIdElements);

      // check if such element already exist in registry
      IDSElement existing = uid == null ? null : CacheManager.DoubleCache.findByUid(uid);
      // A resolved element already cached under the same uid with the same parent is being
      // recreated. The new element takes over its id and origin uid and is only marked changed,
      // not registered as created.
      if (existing != null && DSUtils.IsResolved(existing) && object.ReferenceEquals(existing.Parent, parent)) {
        // check parent - id switch is related to this fact
        newElement.Id = existing.Id;
        if (existing.OriginUid != null) {
          newElement.OriginUid = existing.OriginUid;
        }
        DSModelImpl.Instance.registerChanged(newElement, false);
      }
      else {
        // Otherwise the element is registered afresh. Any stale cache entry is removed first,
        // because DoubleCache.add uses Hashtable.Add, which throws on a duplicate key.
        if (existing != null) { // mismatched parent so remove it from cache and insert new element
          CacheManager.DoubleCache.remove(newElement.Uid);
        }

        CacheManager.DoubleCache.add(newElement);
        DSModelImpl.Instance.registerCreated(newElement);
        
        DSModelImpl.Instance.registerChanged(this, false);  // it's added to storage's children list
      }

      // pos -1 means append. With an anchor, pos is the anchor's index, plus one when inserting
      // after it. For example, an anchor at index 2 of 3 children with before false gives 3, which
      // equals Count and becomes -1, so the element is appended. An anchor not found gives -1, or
      // 0 when before is false. With no anchor, before true inserts at 0.
      int pos = -1;
      
      if (anchor != null) {
        pos = Children.IndexOf(anchor);
        if (!before) {
          pos++;
        }
        if (pos == Children.Count) {
          pos = -1;
        }
      }
      else {
        if (before) {
          pos = 0;
        }
      }
      // Top-level elements go into this storage's own Children. Nested elements go through the
      // parent diagram element, which first drops any existing element found under the same uid.
      if (parent == null || parent is FileStorage) {
        if (pos > -1) {
          Children.Insert(pos, newElement);
        }
        else {
          Children.Add(newElement);
        }
      }
      else {
        DSDiagramElement parentDiagramElement = parent as DSDiagramElement;
        if (existing != null) {
          parentDiagramElement.RemoveChild(existing as DSDiagramElement);
        }
        parentDiagramElement.AddChild(newElement, anchor, before);
      }
      

      return newElement;
    }
    
    public IDSDiagramElement CreateLink(IDSElement parent, string uid) {
      return CreateElement(parent, uid, null, true, false, null, false);
    }

    public IDSDiagramElement CreateLink(string metaclass, IDSElement parent) {
      return CreateElement(metaclass, parent, true, false);
    }
    
    public IEnumerable GetCachedChildElements() {
      return base.GetChildElements();
    }
    
    /// <summary>
    /// nodesetVersion is answered from the version field instead of the property table.
    /// </summary>
    public override string getProperty(string sName) {
      switch (sName) {
        case "nodesetVersion":
          return this.getVersion();
          
        default:
          return base.getProperty(sName);          
      }
    }

    /// <summary>
    /// Does nothing when the file registry has no proxy for the data file. Otherwise the proxy's
    /// dirty state is passed to setDirty with fileToo false.
    /// </summary>
    internal void adjustDirtyToProxy() {
      FileProxy proxy = FileRegistry.Instance.getFileProxy(GetDataFile());
      if (proxy != null) {
        setDirty(proxy.isDirty(), false);
      }
    }

    public abstract void setDirty(bool dirty, bool fileToo);

    public abstract bool isDirty();
  }
}
