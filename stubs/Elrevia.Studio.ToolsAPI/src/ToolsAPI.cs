// Stand-in for the host IDE's tools API (namespace Elrevia.Studio.ToolsAPI): the interfaces,
// enums, structs, delegates and event arguments the plug-in calls or implements. Only the members
// the plug-in calls are here. The working classes behind them are in the other files of this
// folder; ElreviaIDE is the entry point.
using System;
using System.Collections;

namespace Elrevia.Studio.ToolsAPI
{
    #region Positions

    /// <summary>An editor position: 1-based column and line.</summary>
    public struct OTAEditPos
    {
        public short Col;
        public int Line;

        public OTAEditPos(short col, int line)
        {
            Col = col;
            Line = line;
        }
    }

    /// <summary>A character position: 0-based index in a 1-based line.</summary>
    public struct OTACharPos
    {
        public short CharIndex;
        public int Line;

        public OTACharPos(short charIndex, int line)
        {
            CharIndex = charIndex;
            Line = line;
        }
    }

    #endregion

    #region Constants and enums

    public static class OTAIDEPersonalities
    {
        public const string sDelphiPersonality = "Delphi.Personality";
        public const string sDelphiDotNetPersonality = "DelphiDotNet.Personality";
        public const string sCBuilderPersonality = "CPlusPlusBuilder.Personality";
        public const string sCSharpPersonality = "CSharp.Personality";
    }

    public static class OTAContainerTypes
    {
        public const string sProjectContainer = "ProjectContainer";
    }

    public static class OTAEditorFileTypes
    {
        public const string cDefEdPascal = "Elrevia.EditOptions.Pascal";
        public const string cDefEdC = "Elrevia.EditOptions.C";
    }

    public enum OTAFileNotification
    {
        ofnFileOpening,
        ofnFileOpened,
        ofnFileClosing
    }

    public enum OTAMenuItemLocation
    {
        otamlBefore,
        otamlAfter,
        otamlChild,
        After = otamlAfter
    }

    /// <summary>Find prompt result: the pattern was not found.</summary>
    public enum VSFindPrompt
    {
        vsFindPromptRetryNotFound = 0
    }

    #endregion

    #region Events

    public class FileNotificationEventArgs : EventArgs
    {
        private OTAFileNotification notifyCode;
        private string fileName;

        public FileNotificationEventArgs(OTAFileNotification notifyCode, string fileName)
        {
            this.notifyCode = notifyCode;
            this.fileName = fileName;
        }

        public OTAFileNotification NotifyCode { get { return notifyCode; } }
        public string FileName { get { return fileName; } }
    }

    public delegate void FileNotificationHandler(object sender, FileNotificationEventArgs args);

    public class RenameNotificationEventArgs : EventArgs
    {
        private string oldFileName;
        private string newFileName;

        public RenameNotificationEventArgs(string oldFileName, string newFileName)
        {
            this.oldFileName = oldFileName;
            this.newFileName = newFileName;
        }

        public string OldFileName { get { return oldFileName; } }
        public string NewFileName { get { return newFileName; } }
    }

    public delegate void RenameNotificationHandler(object sender, RenameNotificationEventArgs args);

    public class ModuleAddedRemovedEventArgs : EventArgs
    {
        private string fileName;

        public ModuleAddedRemovedEventArgs(string fileName)
        {
            this.fileName = fileName;
        }

        public string FileName { get { return fileName; } }
    }

    public delegate void ModuleAddedRemovedEventHandler(object sender, ModuleAddedRemovedEventArgs args);

    public class ModuleRenamedEventArgs : EventArgs
    {
        private string oldFileName;
        private string fileName;

        public ModuleRenamedEventArgs(string oldFileName, string fileName)
        {
            this.oldFileName = oldFileName;
            this.fileName = fileName;
        }

        public string OldFileName { get { return oldFileName; } }
        public string FileName { get { return fileName; } }
    }

    public delegate void ModuleRenamedEventHandler(object sender, ModuleRenamedEventArgs args);

    #endregion

    #region IDE services

    public interface IOTAService
    {
        event FileNotificationHandler FileNotification;
        string BinDirectory { get; }
        string TemplateDirectory { get; }
        string ApplicationDataDirectory { get; }
        string RootDirectory { get; }
        string IDEPreferredUILanguages { get; }
        string BaseRegistryKey { get; }
        IOTAOptions EnvironmentOptions { get; }
    }

    public interface IOTAOptions
    {
        object GetOptionValue(string name);
        void SetOptionValue(string name, object value);
    }

    public interface IOTAProjectOptions : IOTAOptions
    {
    }

    public interface IOTABufferOptions
    {
        bool UseTabCharacter { get; set; }
        string TabStops { get; set; }
    }

    public interface IOTAEditOptions
    {
        IOTABufferOptions BufferOptions { get; }
        int BlockIndent { get; set; }
    }

    public interface IOTAEditorService
    {
        IOTAEditOptions GetEditOptions(string fileType);
    }

    public interface IOTAPersonalityService
    {
        int PersonalityCount { get; }
        string GetPersonality(int index);
        bool PersonalityExists(string personality);
    }

    public interface IOTAHelpServices
    {
        void ShowContextHelp(int contextId);
    }

    public interface IOTAMenuItem
    {
        string Name { get; }
        string Category { get; set; }
        int HelpContext { get; set; }
        bool Visible { get; set; }
        bool Enabled { get; set; }
        event EventHandler Updated;
        event EventHandler Executed;
    }

    public interface IOTAMainMenuService
    {
        IOTAMenuItem GetMenuItem(string name);
        IOTAMenuItem AddMenuItem(string referenceItemName, OTAMenuItemLocation location, string name, string caption, IntPtr hBitmap);
        IOTAMenuItem AddMenuItem(string referenceItemName, OTAMenuItemLocation location, string name, string caption, IntPtr hBitmap, string hint);
    }

    public interface IOTAProjectMenuCreatorNotifier
    {
        void Destroyed();
        bool CanHandle(string ident);
        IOTAMenuItem AddMenu(string ident);
    }

    public interface IOTAProjectManagerMenuServices
    {
        int AddMenuCreatorNotifier(IOTAProjectMenuCreatorNotifier notifier);
        void RemoveMenuCreatorNotifier(int index);
        IOTAMenuItem CreateMenuItem(string name, string caption);
    }

    public interface IOTAProjectManager
    {
        IOTAProject CurrentSelectionProject { get; }
    }

    public interface IOTAProjectFileStorageNotifier
    {
        string GetName();
        void CreatingProject(IOTAModule projectOrGroup);
        void ProjectClosing(IOTAModule projectOrGroup);
        void ProjectLoaded(IOTAModule projectOrGroup, string data);
        void ProjectSaving(IOTAModule projectOrGroup, ref string data);
    }

    public interface IOTAProjectFileStorage
    {
        void AddNotifier(IOTAProjectFileStorageNotifier notifier);
    }

    public interface IOTACustomMessage
    {
        int ColumnNumber { get; }
        int ChildCount { get; }
        int LineNumber { get; }
        void ShowHelp();
        string FileName { get; }
        IOTACustomMessage GetChild(int index);
        string LineText { get; }
    }

    public interface IOTAMessageGroup
    {
        bool AutoScroll { get; set; }
    }

    public interface IOTAMessageService
    {
        IOTAMessageGroup GetGroup(string name);
        IOTAMessageGroup AddMessageGroup(string name);
        void ShowMessageView(IOTAMessageGroup group);
        void AddCustomMessage(IOTACustomMessage message, IOTAMessageGroup group);
        void ClearMessageGroup(IOTAMessageGroup group);
    }

    public interface IOTAPaletteServices
    {
        object SelectedTool { get; set; }
        bool ContainsPaletteState(string state);
    }

    public interface IOTAFileHistoryManager
    {
        void AddTemporaryLabel(string label, string[] fileNames);
        void RevertTemporaryLabel(string label);
    }

    public interface IOTADotNetObjectInspectorService
    {
        void SelectObjects(object[] objects);
        object[] SelectedObjects { get; }
    }

    public interface IOTAVirtualFileService
    {
        IOTAFileReader GetReader(string fileName, int position);
        IOTAFileWriter GetWriter(string fileName);
    }

    #endregion

    #region Modules and projects

    public interface IOTAModule
    {
        string FileName { get; }
        IOTAEditor CurrentEditor { get; }
        int ModuleFileCount { get; }
        IOTAEditor ModuleFileEditors(int index);
        int OwnerModuleCount { get; }
        IOTAModule GetOwnerModule(int index);
        object GetService(Type serviceType);
        bool Save(bool changeName, bool forceSave);
        bool Close(bool forceClosed);
        void MarkModified();
        void ShowFileName(string fileName);
        event EventHandler Closed;
        event EventHandler Modified;
        event RenameNotificationHandler BeforeRename;
        event RenameNotificationHandler AfterRename;
    }

    public interface IOTAModuleInfo
    {
        string FileName { get; }
        int AdditionalFilesCount { get; }
        string AdditionalFiles(int index);
    }

    public interface IOTAProject : IOTAModule
    {
        string Personality { get; }
        int ModuleCount { get; }
        IOTAModuleInfo GetModuleInfo(int index);
        string GetModuleFileName(int index);
        void AddFile(string fileName);
        void AddFile(string fileName, bool isUnitOrForm);
        void AddFile(string fileName, string parentPath);
        void RemoveFile(string fileName);
        bool FileInProject(string fileName);
        void Rename(string oldFileName, string newFileName);
        Guid ProjectGUID { get; }
        IOTAProjectOptions ProjectOptions { get; }
        event ModuleAddedRemovedEventHandler ModuleAdded;
        event ModuleAddedRemovedEventHandler ModuleRemoved;
        event ModuleRenamedEventHandler ModuleRenamed;
    }

    /// <summary>A project that can drop a file without asking.</summary>
    public interface ISilentProjectFileRemove
    {
        void SilentRemoveFile(string fileName);
    }

    public interface IOTAReference
    {
        string Name { get; }
        string Path { get; }
        Guid ProjectGUID { get; }
        bool Replace { get; }
    }

    public interface IOTAReferences
    {
        int Count { get; }
        IOTAReference this[int index] { get; }
    }

    public interface IOTADotNetProject
    {
        IOTAReferences References { get; }
    }

    public interface IOTAProjectGroup : IOTAModule
    {
        IOTAProject ActiveProject { get; }
        int ProjectCount { get; }
    }

    public interface IOTAProjectDependenciesList
    {
        int ProjectCount { get; }
        IOTAProject this[int index] { get; }
    }

    public interface IOTAProjectGroupProjectDependencies
    {
        IOTAProjectDependenciesList GetProjectDependencies(IOTAProject project);
    }

    public interface IOTAModuleServices
    {
        IOTAModule CurrentModule { get; }
        IOTAProject ActiveProject { get; }
        IOTAProjectGroup MainProjectGroup { get; }
        int ModuleCount { get; }
        IOTAModule GetModule(int index);
        IOTAModule FindModule(string fileName);
        IOTAProject FindProjectFromFileNameEntry(string fileName);
        IOTAModule OpenModule(string fileName);
    }

    public interface IOTADotNetModule
    {
        void ShowCode(int line);
        void ShowCodeOffset(int offset);
        bool DesignerActive { get; }
    }

    #endregion

    #region Editors

    public interface IOTAEditor
    {
        string FileName { get; }
        void Show();
    }

    public interface IOTAFileReader
    {
        byte[] Read(int count, int position);
        void Close();
    }

    public interface IOTAFileWriter
    {
        void DeleteTo(int position);
        void Insert(string text);
        void Insert(byte[] bytes, int index, int count);
        void Close();
    }

    public interface IOTASourceEditor : IOTAEditor
    {
        int EditViewCount { get; }
        IOTAEditView GetEditView(int index);
        IOTAFileReader CreateReader();
        IOTAFileWriter CreateWriter();
        int SubViewCount { get; }
        int SubViewIndex { get; }
        string GetSubViewIdentifier(int index);
    }

    public interface IOTAEditBlock
    {
        bool IsValid { get; }
        int StartingColumn { get; }
        int StartingRow { get; }
        int EndingColumn { get; }
        int EndingRow { get; }
        void BeginBlock();
        void EndBlock();
    }

    public interface IOTAEditPosition
    {
        int Row { get; }
        int Column { get; }
    }

    public interface IOTAEditView
    {
        IOTAEditBlock Block { get; }
        OTAEditPos CursorPos { get; set; }
        IOTAEditPosition Position { get; }
        int CharPosToPos(OTACharPos charPos);
        OTACharPos PosToCharPos(int pos);
        void ConvertPos(bool editPosToCharPos, ref OTAEditPos editPos, ref OTACharPos charPos);
        void MoveViewToCursor();
        void Paint();
        OTACharPos GetBookmarkPos(int index);
        void BookmarkToggle(int index);
        void ClearAllBookmarks();
    }

    #endregion
}
