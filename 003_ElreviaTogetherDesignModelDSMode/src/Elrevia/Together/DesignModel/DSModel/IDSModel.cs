using System;
using System.Collections;
using Elrevia.Together.OpenAPI3.IDECore.Project;

namespace Elrevia.Together.DesignModel.DSModel {
    /// <summary>
    /// An element of the design model: a package, a diagram or a node, link or reference stored in one of them.
    /// </summary>
    public interface IDSElement {
        string Uid { get; set; }
        int Id { get; set; }
        IDSElement Parent { get; }
        string OriginUid { get; set; }
        bool IsReference { get; }
        bool IsLink { get; }
        bool IsShortcut { get; set; }

        string getProperty(string sName);
        void setProperty(string sName, string sValue);
        IDictionaryEnumerator getProperties();
        bool canAddProperty(string sName, string sValue);
        IDSProperty addProperty(string sName, string sValue);
        IEnumerable GetProperties();
        IEnumerable GetProperties(string sPropertyName);
        void ClearProperties();

        ICollection GetChildElements();
        bool Delete();
        void Unlink();
        UMLVersion getUmlVersion();
        object accept(IDSVisitor visitor);
    }

    /// <summary>
    /// An element that is kept in a file of its own: a package or a diagram.
    /// </summary>
    public interface IDSStorage : IDSElement {
        bool IsReadonly { get; }
        bool IsLibrary { get; }
        string FullPath { get; }
        string Path { get; set; }
        string FileName { get; set; }
        string GetDataFile();
        bool CanSetName(string newName);
        string getVersion();
        IDSDiagramElement CreateLink(IDSElement parent, string uid);
        IDSDiagramElement CreateLink(string metaclass, IDSElement parent);
        IEnumerable GetCachedChildElements();
        void setDirty(bool dirty, bool fileToo);
    }

    public interface IDSPackage : IDSStorage {
        string Project { get; set; }
        bool IsProject { get; }
        string QualifiedName { get; }
        IDSDiagram DefaultDiagram { get; }
        IDSDiagramElement CreateNode(IDSElement parent, string uid);
        IDSDiagramElement CreateNode(IDSElement parent, string uid, IDSElement anchor, bool before);
        IDSDiagramElement CreateNode(string metaclass, IDSElement parent);
        IDSDiagramElement CreateNode(string metaclass, IDSElement parent, IDSElement anchor, bool before);
    }

    public interface IDSDiagram : IDSStorage {
        IDSDiagramElement CreateReference(IDSElement parent, string uid, string originUid, string entityType);
        void Clear();
    }

    /// <summary>
    /// A node, link or reference of a package or diagram.
    /// </summary>
    public interface IDSDiagramElement : IDSElement {
        IDSStorage Storage { get; set; }
        string getSource();
        void setSource(string uid);
        string getDestination();
        void setDestination(string uid);
        string getReferencedEntityType();
    }

    /// <summary>
    /// One value of a property; a property may hold several values (<see cref="IDSMultiProperty"/>).
    /// </summary>
    public interface IDSProperty {
        string Name { get; }
        string Value { get; set; }
        IDSMultiProperty Owner { get; }
    }

    public interface IDSMultiProperty {
        string Name { get; }
        string Value { get; set; }
        IDSProperty this[int index] { get; }
        IDSProperty Set(string value);
        IDSProperty Add(string value);
        void Remove(IDSProperty property);
        IDSElement DSElement { get; }
        IList AsList();
        bool HasValue(string value);
        bool IsMultiple { get; }
    }

    /// <summary>
    /// The elements created, changed and deleted since the last change event, as their encoded UINs.
    /// </summary>
    public interface IDSDelta {
        IEnumerable getCreatedElements();
        IEnumerable getChangedElements();
        IEnumerable getDeletedElements();
        void registerCreated(IDSElement dsElement);
        void registerChanged(IDSElement dsElement, bool onlyFile);
        void registerDeleted(IDSElement dsElement, bool ignoreFile);
    }

    public interface IDSVisitor {
        object visitPackage(IDSPackage package);
        object visitDiagram(IDSDiagram diagram);
        object visitDiagramElement(IDSDiagramElement element);
    }

    public delegate void DSChangeHandler(IDSDelta delta);

    public delegate void FolderEvent(string path, FileChangeKind kind, FileChangeInfo info);

    public enum FileChangeKind {
        Added,
        Changed,
        Deleted,
        CREATED = Added,
        CHANGED = Changed,
        DELETED = Deleted
    }

    /// <summary>
    /// The design model: the packages of the open projects and libraries, their diagrams and elements.
    /// </summary>
    public interface IDSModel {
        event DSChangeHandler Changed;
        event FolderEvent OnFolderChanged;
        void FireChangeEvent();

        IDSElement FindByUid(string uid);
        IDSElement FindById(int id);
        IEnumerable FindReferencesByOrigin(string originUid);
        IEnumerable FindDiagramsWithString(string searchString, out ICollection files);
        IEnumerable FindDiagramsReferringToEntity(string entityUin, string diagramMetaclass);
        IEnumerable GetAllDiagrams();
        IEnumerable GetRoots();
        string GetDiagramUin(string fileName);

        IDSPackage CreatePackage(IDSPackage parent, string name, string uin, string projectName, bool isLibrary);
        IDSDiagram CreateDiagram(IDSPackage parent, string uid, string fileName, string metaclass);

        void LoadDiagramBranch(string diagramUin, bool forMove);
        void ReloadDiagram(IDSDiagram diagram, bool force);
        void UnloadDiagram(IDSDiagram diagram);
        void RevertDiagram(int id);
        void RevertPackage(IDSPackage package);
        void SaveStorage(IDSStorage storage);
        void SaveStorage(int id);
        void SaveStorageFile(IDSStorage storage);
        void SaveStorageFile(int id);
        bool IsDirty(int id);
        bool IsDirty(IDSStorage storage);
        bool IsDiagramInReadonlyMode(IDSStorage storage);
        void PreparePackageForRename(int id);

        void disableNotificationListener();
        void enableNotificationListener();
        object accept(IDSVisitor visitor);
        void RenameProjectReferences(string oldProjectName, string newProjectName);
    }
}
