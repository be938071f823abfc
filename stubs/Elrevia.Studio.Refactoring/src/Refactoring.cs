// Stand-in for the host IDE's refactoring API (namespace Elrevia.Studio.Refactoring): the IDE's
// refactoring list (registrar, items), its refactoring engine and the refactoring result pane
// (user interface and its nodes). Only the members the plug-in calls or implements are here.
// The host serves the registrar (RefactoringRegistrar.cs) and the engine (RefactoringEngine.cs), not the
// pane; the plug-in's callers check for null.
using System;
using System.Xml;

namespace Elrevia.Studio.Refactoring
{
    /// <summary>Icon of a node in the refactoring result pane.</summary>
    public enum RefactoringIcon
    {
        icoNormal,
        icoInfo,
        icoBaseText,
        icoRefactoring,
        icoJava
    }

    /// <summary>Where InsertChild places a node; no caller names a value.</summary>
    public enum NodeInsertType
    {
    }

    /// <summary>One node of the refactoring result pane.</summary>
    public interface IRefactoringNode
    {
        RefactoringIcon Icon { get; }
        string Text { get; }
        string Hint { get; }
        IntPtr Data { get; set; }
    }

    /// <summary>A refactoring shown under a root node of the result pane.</summary>
    public interface IRefactoring
    {
        void DoRefactoring();
        bool CanRefactor { get; }
        void Undo();
        bool CanUndo { get; }
        void Closed();
    }

    /// <summary>The result pane's tree.</summary>
    public interface IBaseRefactoringUserInterface
    {
        void AddChild(IRefactoringNode parent, IRefactoringNode child);
        void InsertChild(IRefactoringNode parent, IRefactoringNode child, NodeInsertType attachMode);
        void RemoveChild(IRefactoringNode child);
        void ClearChildren(IRefactoringNode parent);
        void BeginUpdate();
        void EndUpdate();
        void ExpandNode(IRefactoringNode node);
        void StatusMessage(string message);
    }

    /// <summary>The result pane, with its root refactoring nodes.</summary>
    public interface IRefactoringUserInterface : IBaseRefactoringUserInterface
    {
        void AddRootRefactoringNode(IRefactoringNode node, IRefactoring refactoring);
    }

    /// <summary>An entry of the IDE's refactoring list.</summary>
    public interface IRefactoringItem
    {
        string Kind { get; }
        int HelpContextId { get; }
        string Caption { get; }
        string Shortcut { get; }
        bool Enabled { get; }
        void Invoke();
        void Update();
    }

    /// <summary>The IDE's refactoring list, per personality.</summary>
    public interface IRefactoringRegistrar
    {
        void RegisterRefactoring(IRefactoringItem item, string personality);
        void OnRefactoringListChanged();
    }

    /// <summary>The IDE's refactoring engine, told of a refactoring done outside it.</summary>
    public interface IRefactoringEngine
    {
        void OnAfterRefactoringSetup(IRefactoring refactoring, XmlNode refactoringNode, IRefactoringUserInterface ui, object module, object[] bufferInfos);
        void OnAfterRefactoring(IRefactoring refactoring, XmlNode refactoringNode, IRefactoringUserInterface ui, object module, object[] bufferInfos);
    }

    /// <summary>A text node of the result pane.</summary>
    public class RefactoringNode : IRefactoringNode
    {
        private RefactoringIcon icon;
        private string text;
        private string hint;
        private IntPtr data;

        public RefactoringNode(RefactoringIcon icon, string text, string hint)
        {
            this.icon = icon;
            this.text = text;
            this.hint = hint;
        }

        public RefactoringIcon Icon { get { return icon; } }
        public string Text { get { return text; } }
        public string Hint { get { return hint; } }
        public IntPtr Data { get { return data; } set { data = value; } }
    }

    /// <summary>A node of the result pane that points at a place in a file.</summary>
    public class FileRefactoringNode : RefactoringNode
    {
        private string fileName;
        private int line;
        private int column;

        public FileRefactoringNode(RefactoringIcon icon, string text, string hint, string fileName, int line, int column)
            : base(icon, text, hint)
        {
            this.fileName = fileName;
            this.line = line;
            this.column = column;
        }
    }

    /// <summary>The buffer a refactoring touched, handed to the engine.</summary>
    public class BufferPositions
    {
        private string fileName;
        private string description;

        public BufferPositions(string fileName, string description)
        {
            this.fileName = fileName;
            this.description = description;
        }

        /// <summary>The buffer's file, as the engine reads it.</summary>
        public string FileName { get { return fileName; } }
    }
}
