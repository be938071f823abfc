// Stand-in for the host IDE's environment services (Elrevia.Studio.ToolsAPI; classes in .StandIn): the OTA
// service (install folders, file notifications, environment options), editor options,
// personalities, help, UI, messages, palette, file history, object inspector and project file
// storage (its data kept under the project file's ProjectExtensions). Each keeps its state in memory for the running host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.IO;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Elrevia.Studio.ToolsAPI.StandIn
{
    /// <summary>Install folders, file notifications and environment options.</summary>
    internal class OTAService : IOTAService
    {
        private readonly EnvironmentOptions environmentOptions = new EnvironmentOptions();

        public event FileNotificationHandler FileNotification;

        internal void Notify(OTAFileNotification code, string fileName)
        {
            FileNotificationHandler handler = FileNotification;
            if (handler != null)
                handler(this, new FileNotificationEventArgs(code, fileName));
        }

        /// <summary>The folder of the loaded stand-in assembly: the built parts sit beside it.</summary>
        public string BinDirectory
        {
            get { return Path.GetDirectoryName(typeof(ElreviaIDE).Assembly.Location); }
        }

        public string RootDirectory
        {
            get { return Path.GetDirectoryName(BinDirectory); }
        }

        public string TemplateDirectory
        {
            get { return Path.Combine(BinDirectory, "Templates"); }
        }

        public string ApplicationDataDirectory
        {
            get
            {
                string dir = Path.Combine(BinDirectory, "AppData");
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public string IDEPreferredUILanguages
        {
            get { return "en"; }
        }

        public string BaseRegistryKey
        {
            get { return @"Software\Elrevia\Studio"; }
        }

        public IOTAOptions EnvironmentOptions
        {
            get { return environmentOptions; }
        }
    }

    /// <summary>Named option values.</summary>
    internal class Options : IOTAProjectOptions
    {
        protected readonly Hashtable values = new Hashtable();

        public virtual object GetOptionValue(string name)
        {
            return values[name];
        }

        public virtual void SetOptionValue(string name, object value)
        {
            values[name] = value;
        }
    }

    /// <summary>
    /// Environment options. The editor values (UseTabCharacter, BlockIndent, TabStops) are those
    /// of the editor options named by SourceOptionIDString.
    /// </summary>
    internal class EnvironmentOptions : Options
    {
        public EnvironmentOptions()
        {
            values["SourceOptionIDString"] = OTAEditorFileTypes.cDefEdPascal;
        }

        private EditOptions Editor
        {
            get
            {
                EditorService service = (EditorService)ElreviaIDE.GetService(typeof(IOTAEditorService));
                return (EditOptions)service.GetEditOptions((string)values["SourceOptionIDString"]);
            }
        }

        public override object GetOptionValue(string name)
        {
            switch (name)
            {
                case "UseTabCharacter": return Editor.BufferOptions.UseTabCharacter;
                case "BlockIndent": return Editor.BlockIndent;
                case "TabStops": return Editor.BufferOptions.TabStops;
            }
            return base.GetOptionValue(name);
        }

        public override void SetOptionValue(string name, object value)
        {
            switch (name)
            {
                case "UseTabCharacter": Editor.BufferOptions.UseTabCharacter = Convert.ToBoolean(value); return;
                case "BlockIndent": Editor.BlockIndent = Convert.ToInt32(value); return;
                case "TabStops": Editor.BufferOptions.TabStops = Convert.ToString(value); return;
            }
            base.SetOptionValue(name, value);
        }
    }

    internal class BufferOptions : IOTABufferOptions
    {
        private bool useTabCharacter;
        private string tabStops = "8";

        public bool UseTabCharacter { get { return useTabCharacter; } set { useTabCharacter = value; } }
        public string TabStops { get { return tabStops; } set { tabStops = value; } }
    }

    internal class EditOptions : IOTAEditOptions
    {
        private readonly BufferOptions bufferOptions = new BufferOptions();
        private int blockIndent = 2;

        public IOTABufferOptions BufferOptions { get { return bufferOptions; } }
        public int BlockIndent { get { return blockIndent; } set { blockIndent = value; } }
    }

    /// <summary>Editor options per editor file type.</summary>
    internal class EditorService : IOTAEditorService
    {
        private readonly Hashtable options = new Hashtable();

        public IOTAEditOptions GetEditOptions(string fileType)
        {
            lock (options)
            {
                EditOptions result = (EditOptions)options[fileType];
                if (result == null)
                    options[fileType] = result = new EditOptions();
                return result;
            }
        }
    }

    /// <summary>The host is a Delphi, C++Builder, Delphi for .NET and C# IDE.</summary>
    internal class PersonalityService : IOTAPersonalityService
    {
        private static readonly string[] personalities =
            { OTAIDEPersonalities.sDelphiPersonality, OTAIDEPersonalities.sCBuilderPersonality,
              OTAIDEPersonalities.sDelphiDotNetPersonality, OTAIDEPersonalities.sCSharpPersonality };

        public int PersonalityCount { get { return personalities.Length; } }

        public string GetPersonality(int index)
        {
            return personalities[index];
        }

        public bool PersonalityExists(string personality)
        {
            return Array.IndexOf(personalities, personality) >= 0;
        }
    }

    /// <summary>The host ships no help files: a help request names its topic in the output.</summary>
    internal class HelpServices : IOTAHelpServices
    {
        public void ShowContextHelp(int contextId)
        {
            Console.WriteLine("Help: no help file for topic " + contextId);
        }
    }

    /// <summary>Messages and dialogs of the host, through Windows Forms.</summary>
    internal class UIService : IUIService
    {
        private readonly IDictionary styles = new Hashtable();

        public IDictionary Styles { get { return styles; } }

        /// <summary>The host's main window: the first open form.</summary>
        public IWin32Window GetDialogOwnerWindow()
        {
            return Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
        }

        public bool CanShowComponentEditor(object component) { return false; }
        public bool ShowComponentEditor(object component, IWin32Window parent) { return false; }
        public void SetUIDirty() { }
        public bool ShowToolWindow(Guid toolWindow) { return false; }

        public DialogResult ShowDialog(Form form)
        {
            return form.ShowDialog(GetDialogOwnerWindow());
        }

        public void ShowError(string message)
        {
            ShowMessage(message, null, MessageBoxButtons.OK);
        }

        public void ShowError(Exception ex)
        {
            ShowError(ex.Message);
        }

        public void ShowError(Exception ex, string message)
        {
            ShowError(message + Environment.NewLine + ex.Message);
        }

        public void ShowMessage(string message)
        {
            ShowMessage(message, null, MessageBoxButtons.OK);
        }

        public void ShowMessage(string message, string caption)
        {
            ShowMessage(message, caption, MessageBoxButtons.OK);
        }

        public DialogResult ShowMessage(string message, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(GetDialogOwnerWindow(), message, caption ?? string.Empty, buttons);
        }
    }

    internal class MessageGroup : IOTAMessageGroup
    {
        internal readonly string Name;
        internal readonly List<IOTACustomMessage> Messages = new List<IOTACustomMessage>();
        private bool autoScroll;

        internal MessageGroup(string name)
        {
            Name = name;
        }

        public bool AutoScroll { get { return autoScroll; } set { autoScroll = value; } }
    }

    /// <summary>Message groups of the host's message view; each message is also written to the console.</summary>
    internal class MessageService : IOTAMessageService
    {
        private readonly List<MessageGroup> groups = new List<MessageGroup>();

        public IOTAMessageGroup GetGroup(string name)
        {
            lock (groups)
                return groups.Find(delegate(MessageGroup g) { return g.Name == name; });
        }

        public IOTAMessageGroup AddMessageGroup(string name)
        {
            MessageGroup group = new MessageGroup(name);
            lock (groups)
                groups.Add(group);
            return group;
        }

        public void ShowMessageView(IOTAMessageGroup group)
        {
        }

        public void AddCustomMessage(IOTACustomMessage message, IOTAMessageGroup group)
        {
            MessageGroup g = (MessageGroup)group;
            lock (groups)
                g.Messages.Add(message);
            Console.WriteLine("[" + g.Name + "] " + (message.FileName != null ? message.FileName + "(" + message.LineNumber + "): " : "") + message.LineText);
        }

        public void ClearMessageGroup(IOTAMessageGroup group)
        {
            lock (groups)
                ((MessageGroup)group).Messages.Clear();
        }
    }

    /// <summary>The tool palette's selected tool and its states (set by the host's designers).</summary>
    public class PaletteServices : IOTAPaletteServices
    {
        private readonly List<string> states = new List<string>();
        private object selectedTool;

        /// <summary>Raised when the selected tool changes (the host's palette shows it).</summary>
        public event EventHandler SelectedToolChanged;

        public object SelectedTool
        {
            get { return selectedTool; }
            set
            {
                if (selectedTool == value)
                    return;
                selectedTool = value;
                EventHandler handler = SelectedToolChanged;
                if (handler != null)
                    handler(this, EventArgs.Empty);
            }
        }

        public bool ContainsPaletteState(string state)
        {
            lock (states)
                return states.Contains(state);
        }

        public void SetPaletteState(string state, bool on)
        {
            lock (states)
            {
                states.Remove(state);
                if (on)
                    states.Add(state);
            }
        }
    }

    /// <summary>Temporary labels: the text of each file when the label was set, written back on revert.</summary>
    internal class FileHistoryManager : IOTAFileHistoryManager
    {
        private readonly Hashtable labels = new Hashtable();

        public void AddTemporaryLabel(string label, string[] fileNames)
        {
            Hashtable texts = new Hashtable(StringComparer.OrdinalIgnoreCase);
            foreach (string fileName in fileNames)
            {
                IOTAFileReader reader = ElreviaIDE.VirtualFileService.GetReader(fileName, 0);
                if (reader != null)
                    texts[fileName] = ((FileReader)reader).ReadAll();
            }
            labels[label] = texts;
        }

        public void RevertTemporaryLabel(string label)
        {
            Hashtable texts = (Hashtable)labels[label];
            if (texts == null)
                return;
            foreach (DictionaryEntry entry in texts)
            {
                byte[] bytes = (byte[])entry.Value;
                IOTAFileWriter writer = ElreviaIDE.VirtualFileService.GetWriter((string)entry.Key);
                writer.DeleteTo(int.MaxValue);
                writer.Insert(bytes, 0, bytes.Length);
                writer.Close();
            }
        }
    }

    /// <summary>The objects shown in the host's object inspector.</summary>
    internal class ObjectInspectorService : IOTADotNetObjectInspectorService
    {
        private object[] selectedObjects = new object[0];

        public void SelectObjects(object[] objects)
        {
            selectedObjects = objects ?? new object[0];
        }

        public object[] SelectedObjects { get { return selectedObjects; } }
    }

    /// <summary>
    /// Per-notifier data kept with each project: asked for on save, handed back when the project
    /// is loaded again in this session.
    /// </summary>
    internal class ProjectFileStorage : IOTAProjectFileStorage
    {
        private readonly List<IOTAProjectFileStorageNotifier> notifiers = new List<IOTAProjectFileStorageNotifier>();
        private readonly Hashtable data = new Hashtable(StringComparer.OrdinalIgnoreCase);

        public void AddNotifier(IOTAProjectFileStorageNotifier notifier)
        {
            lock (notifiers)
                notifiers.Add(notifier);
        }

        private IOTAProjectFileStorageNotifier[] Notifiers
        {
            get { lock (notifiers) return notifiers.ToArray(); }
        }

        private static string Key(IOTAModule module, IOTAProjectFileStorageNotifier notifier)
        {
            return module.FileName + "|" + notifier.GetName();
        }

        internal void Loaded(IOTAModule module)
        {
            Project project = module as Project;
            foreach (IOTAProjectFileStorageNotifier n in Notifiers)
            {
                if (project != null && !data.ContainsKey(Key(module, n)))
                    data[Key(module, n)] = project.GetExtension(n.GetName());
                n.ProjectLoaded(module, (string)data[Key(module, n)]);
            }
        }

        internal void Saving(IOTAModule module)
        {
            foreach (IOTAProjectFileStorageNotifier n in Notifiers)
            {
                string value = (string)data[Key(module, n)];
                n.ProjectSaving(module, ref value);
                data[Key(module, n)] = value;
                if (module is Project)
                    ((Project)module).SetExtension(n.GetName(), value);
            }
        }

        internal void Closing(IOTAModule module)
        {
            foreach (IOTAProjectFileStorageNotifier n in Notifiers)
                n.ProjectClosing(module);
        }
    }
}
