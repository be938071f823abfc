using System.Collections.Generic;
using System.IO;
using Elrevia.Together.InternalAPI.IDEInterop;
using Elrevia.Together.InternalAPI.Undo;
using Elrevia.Together.OpenAPI3.Commands;
using Elrevia.Together.OpenAPI3.ServiceProvider;
using Elrevia.Together.OpenAPI3.Undo;
using Xunit;

namespace Elrevia.Together.Core.Tests
{
    [Collection("Core")]
    public class UndoTests
    {
        private class Context : IUndoContext
        {
            public string ContextId => "test";
        }

        private class FileProxy : IFileProxy
        {
            public FileProxy(string path) { FilePath = path; }
            public string FilePath { get; }
            public string GetContent() => File.ReadAllText(FilePath);
            public void SetContent(string content) => File.WriteAllText(FilePath, content);
            public void Create() => File.WriteAllText(FilePath, "");
            public void Delete() => File.Delete(FilePath);
            public void PrepareForUndo() { }
            public bool IsDirectory => false;
        }

        private class Changes : IFileChanges
        {
            public readonly List<IFileProxy> Modified = new List<IFileProxy>();
            public IFileProxy[] GetNewFiles() => new IFileProxy[0];
            public IFileProxy[] GetDeletedFiles() => new IFileProxy[0];
            public IFileProxy[] GetModifiedFiles() => Modified.ToArray();
            public void Clear() => Modified.Clear();
        }

        // Records the files a command writes, as the program's source-file provider does.
        private class Provider : IUndoProvider
        {
            public Changes Current;
            public readonly Dictionary<string, string> Original = new Dictionary<string, string>();
            public IFileChanges StartSavingChanges() => Current = new Changes();
            public void FinishSavingChanges(IFileChanges changes) => Current = null;
            public string GetOriginalContentForFile(string filePath) => Original[filePath];
            public int Priority => 0;
        }

        private class WriteCommand : IUndoableCommand
        {
            public Provider Provider; public string Path; public string Text; public IUndoContext Context;
            public void Execute()
            {
                Provider.Original[Path] = File.ReadAllText(Path);
                File.WriteAllText(Path, Text);
                Provider.Current.Modified.Add(new FileProxy(Path));
            }
            public string Description => "write";
            public IUndoContext[] GetUndoContexts() => new[] { Context };
        }

        [Fact]
        public void AFileChangeIsUndoneAndRedone()
        {
            string path = System.IO.Path.GetTempFileName();
            File.WriteAllText(path, "old");
            IUndoService undo = (IUndoService)ServiceProvider.Instance.GetService(typeof(IUndoService));
            Provider provider = new Provider();
            undo.AddUndoProvider(provider);
            Context context = new Context();

            CommandProcessorAccess.CommandProcessor.ExecuteUndoableCommand(
                new WriteCommand { Provider = provider, Path = path, Text = "new", Context = context });
            Assert.Equal("new", File.ReadAllText(path));

            IUndoManager manager = undo.GetUndoManager(context);
            Assert.True(manager.CanUndo());
            manager.Undo();
            Assert.Equal("old", File.ReadAllText(path));
            // The file the undo wrote joins the project (as a diagram file does): Redo is kept.
            IdeClientService.Instance.ProjectItemAdded(null, "Shapes", path, path);
            Assert.True(manager.CanRedo());
            manager.Redo();
            Assert.Equal("new", File.ReadAllText(path));

            undo.RemoveUndoProvider(provider);
            File.Delete(path);
        }
    }
}
